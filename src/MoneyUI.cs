/*
 * Shows the current money from EndlessGameMode in a text label. It listens for MMGameEvent only
 * while enabled and rewrites the label when a matching event arrives.
 */
using MoreMountains.Tools;
using TMPro;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class MoneyUI : MonoBehaviour, MMEventListener<MMGameEvent>
    {
        [SerializeField]
        private TMP_Text valueLabel;

        private void OnEnable()
        {
            this.MMEventStartListening<MMGameEvent>();
        }

        private void OnDisable()
        {
            this.MMEventStopListening<MMGameEvent>();
        }

        public void OnMMEvent(MMGameEvent eventType)
        {
            switch(eventType.EventName)
            {
                // MoneyChangedEventName has the value "EnemyDied", so each kill refreshes the label too.
                case GameEvents.MoneyChangedEventName:
                    // Reads the money again on each event rather than using a value carried by the
                    // event. The label keeps its authored text until the first event arrives.
                    valueLabel.text = MMSingleton<EndlessGameMode>.Instance.Money.ToString();
                    break;
            }
        }
    }
}
