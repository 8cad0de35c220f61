/*
 * Runs endless survival waves. PrepareWave generates the next wave, numbered one past the waves
 * survived, sets the enemy count, raises WavePrepared and schedules StartWave after a delay.
 * StartWave raises WaveStarted and spawns enemies at random spawners in a coroutine. EnemiesAlive
 * is the shared counter: enemy deaths reported through damage events lower it, spawns refused by a
 * spawner lower it too, and reaching zero finalizes the wave and raises WaveSurvived. This class
 * never calls PrepareWave itself.
 */
using System;
using System.Collections;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class WaveManager : MonoBehaviour, MMEventListener<MMDamageTakenEvent>
    {
        [SerializeField] private WaveGenerationSettings waveGenerationSettings = default;
        [SerializeField, Tooltip("The start delay for the initial wave.")] private float initialWaveStartDelay = 5f;
        [SerializeField, Tooltip("The start delay for the waves after the initial wave.")] private float waveStartDelay = 5f;

        private float waveStartTime;
        
        private EnemySpawner[] spawners = Array.Empty<EnemySpawner>();
        private WaveGenerator waveGenerator;

        public bool IsWaveInProgress { get; private set; } = false;
        public int EnemiesAlive { get; private set; } = 0;
        public int WavesSurvived { get; private set; } = 0;
        public Wave CurrentWave { get; private set; }
        /// <summary>
        /// Seconds left before the scheduled start, clamped at zero. With waveStartTime 10 and
        /// Time.time 7 it returns 3, and it returns 0 once the start has passed.
        /// </summary>
        public float TimeTillWaveStart => Mathf.Max(waveStartTime - Time.time, 0f);

    
        protected virtual void Awake()
        {
            waveGenerator = new WaveGenerator(waveGenerationSettings);
            spawners = FindObjectsOfType<EnemySpawner>();
        }

        protected virtual void OnEnable()
        {
            this.MMEventStartListening<MMDamageTakenEvent>();
        }

        protected virtual void OnDisable()
        {
            this.MMEventStopListening<MMDamageTakenEvent>();
        }
        
        public virtual void PrepareWave()
        {
            float startDelay = WavesSurvived == 0 ? initialWaveStartDelay : waveStartDelay;
            waveStartTime = Time.time + startDelay;
            CurrentWave = waveGenerator.GenerateWave(WavesSurvived + 1);
            // EnemiesAlive is set to the planned total before any enemy spawns, so the wave ends
            // only after every planned enemy has died or been refused.
            EnemiesAlive = CurrentWave.GetTotalAmountOfEnemies();

            MMGameEvent.Trigger(GameEvents.WavePreparedEventName);
            InitiateDelayedWaveStart(startDelay);
        }

        protected virtual void InitiateDelayedWaveStart(float delay)
        {
            Invoke(nameof(StartWave), delay);
        }

        protected virtual void StartWave()
        {
            IsWaveInProgress = true;
            StartCoroutine(SpawnEnemies());
            MMGameEvent.Trigger(GameEvents.WaveStartedEventName);
        }

        protected virtual IEnumerator SpawnEnemies()
        {
            foreach (WaveEnemySpawnData enemySpawnData in CurrentWave.EnemySpawnSequence)
            {
                for (int i = 0; i < enemySpawnData.SpawnAmount; i++)
                {
                    // The wait comes before each spawn, so even the first enemy appears one spawn
                    // delay after the wave starts.
                    yield return new WaitForSeconds(CurrentWave.GetSpawnDelay());
                    
                    EnemySpawner spawner = GetRndSpawner();
                    if (spawner.IsEnemyPermittedToSpawn(enemySpawnData.Enemy))
                    {
                        spawner.Spawn(enemySpawnData.Enemy);
                        CurrentWave.IncrementSpawnedEnemiesCount();
                    }
                    else
                    {
                        // A refused spawn still counts against the planned total. Without this
                        // decrement, EnemiesAlive could never reach zero.
                        EnemiesAlive -= 1;
                        CheckForEnemiesAlive();
                    }
                }
            }
        }

        protected virtual void FinalizeWave()
        {
            IsWaveInProgress = false;
            WavesSurvived += 1;
            EnemiesAlive = 0;
            
            MMGameEvent.Trigger(GameEvents.WaveSurvivedEventName);
        }

        protected EnemySpawner GetRndSpawner()
        {
            return spawners[UnityEngine.Random.Range(0, spawners.Length)];
        }

        protected virtual void CheckForEnemiesAlive()
        {
            if(EnemiesAlive == 0)
                FinalizeWave();
        }

        public void OnMMEvent(MMDamageTakenEvent eventType)
        {
            // Only a damage event that leaves a character tagged Enemy at zero health or below
            // counts as a death.
            if(eventType.AffectedCharacter == null || !eventType.AffectedCharacter.CompareTag("Enemy") || eventType.CurrentHealth > 0f)
                return;

            EnemiesAlive -= 1;
            MMGameEvent.Trigger(GameEvents.EnemyDiedEventName);
            
            CheckForEnemiesAlive();
        }
    }
}
