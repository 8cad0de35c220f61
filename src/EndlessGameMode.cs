/*
 * Runs the endless mode: it prepares the first wave on Start and the next one each time a
 * wave-survived game event arrives. It also keeps a money total that grows when a damage event
 * shows an enemy at zero health. Event listening is tied to OnEnable and OnDisable, so an inactive
 * object neither starts waves on that event nor earns money. Every money change goes through
 * ChangeMoney, which shows the amount as a floating number and announces the new total with a game
 * event.
 */
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    /// <summary>
    /// Runs the wave loop and holds the money. Each enemy killed pays moneyPerKill.
    /// </summary>
    public class EndlessGameMode : MMSingleton<EndlessGameMode>, MMEventListener<MMGameEvent>, MMEventListener<MMDamageTakenEvent>
    {
        [field: SerializeField]
        public WaveManager WaveManager { get; private set; }

        /// <summary>
        /// The amount paid for each kill; 5 unless changed in the scene.
        /// </summary>
        [SerializeField]
        private int moneyPerKill = 5;

        /// <summary>
        /// Starts at zero in each new instance.
        /// </summary>
        public int Money { get; private set; }

        private void OnEnable()
        {
            this.MMEventStartListening<MMGameEvent>();
            this.MMEventStartListening<MMDamageTakenEvent>();
        }

        private void OnDisable()
        {
            this.MMEventStopListening<MMGameEvent>();
            this.MMEventStopListening<MMDamageTakenEvent>();
        }

        private void Start()
        {
            // Needs WaveManager set before Start runs; the map scene sets it right after creating
            // the object.
            WaveManager.PrepareWave();
        }

        /// <summary>
        /// Money equal to the price is enough: with 5 money, a price of 5 is affordable.
        /// </summary>
        public bool CanAfford(int price)
        {
            return Money >= price;
        }

        /// <summary>
        /// The amount is negated, so removing 3 shows a floating -3, and a zero amount changes
        /// nothing.
        /// </summary>
        public void RemoveMoney(Transform payer, int amount)
        {
            ChangeMoney(payer, -amount);
        }

        /// <summary>
        /// Shows the change as a floating number at the transform and raises MoneyChanged. A zero
        /// change does nothing.
        /// </summary>
        private void ChangeMoney(Transform target, int amount)
        {
            if (amount == 0)
            {
                return;
            }

            Money += amount;
            // The floating number is spawned at the target's position, which is the killed enemy
            // or the payer.
            MMPersistentSingleton<GameManager>.Instance.GameConfig.MoneyFloatingTextPrefab.Spawn(target.position, amount);
            MMGameEvent.Trigger(GameEvents.MoneyChangedEventName);
        }

        public void OnMMEvent(MMGameEvent eventType)
        {
            // Any other game event name, including MoneyChanged raised here, is ignored.
            if (eventType.EventName == GameEvents.WaveSurvivedEventName)
            {
                WaveManager.PrepareWave();
            }
        }

        public void OnMMEvent(MMDamageTakenEvent eventType)
        {
            // The same kill test as WaveManager.
            if (eventType.AffectedCharacter == null || !eventType.AffectedCharacter.CompareTag("Enemy") || eventType.CurrentHealth > 0f)
            {
                return;
            }

            // Only the hit that leaves health at zero pays: a Brute with 20 health hit for 10
            // twice pays 5 once, on the second hit.
            ChangeMoney(eventType.AffectedCharacter.transform, moneyPerKill);
        }
    }
}
