/*
 * Extends the TopDownEngine GUI manager with a wave countdown. While enabled, it listens for
 * MMGameEvent. A wave-prepared event shows the countdown and starts it with the WaveManager's
 * TimeTillWaveStart, and a wave-started event hides it again.
 */
using RenraTro.SurvivalEndlessGame.UI;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class GUIManager : MoreMountains.TopDownEngine.GUIManager, MMEventListener<MMGameEvent>
    {
        [SerializeField]
        private WaveCountdownUI waveCountdown;

        private void OnEnable()
        {
            // Paired with the stop in OnDisable, so a disabled manager receives no events.
            this.MMEventStartListening<MMGameEvent>();
        }

        private void OnDisable()
        {
            this.MMEventStopListening<MMGameEvent>();
        }

        public void SetWaveCountdownVisible(bool enable)
        {
            if (waveCountdown == null)
            {
                return;
            }

            waveCountdown.gameObject.SetActive(enable);
        }

        public void OnMMEvent(MMGameEvent eventType)
        {
            switch (eventType.EventName)
            {
                // Event names other than these two pass through the switch with no effect.
                case GameEvents.WavePreparedEventName:
                    SetWaveCountdownVisible(true);
                    waveCountdown.InitiateCountdown(MMSingleton<EndlessGameMode>.Instance.WaveManager.TimeTillWaveStart);
                    break;
                case GameEvents.WaveStartedEventName:
                    SetWaveCountdownVisible(false);
                    break;
            }
        }
    }
}
