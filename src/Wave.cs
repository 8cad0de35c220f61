/*
 * Holds one wave's spawn plan: its number, an ordered list of enemy-and-amount entries, and a
 * curve for the delay between spawns. The spawner calls IncrementSpawnedEnemiesCount after each
 * spawn. That count, compared with the sum of all SpawnAmount values, decides IsSpawnSequenceDone
 * and where on the curve GetSpawnDelay reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [Serializable]
    public class Wave
    {
        /// <summary>
        /// Not serialized, so a wave loaded from data starts counting from 0.
        /// </summary>
        private int spawnedEnemiesCount;

        [field: SerializeField]
        public int Number { get; private set; }

        [field: SerializeField]
        public List<WaveEnemySpawnData> EnemySpawnSequence { get; private set; }

        [field: SerializeField]
        public AnimationCurve SpawnDelayCurve { get; set; }

        /// <summary>
        /// Uses an exact equality check, so the wave is done only when the count reaches the total
        /// exactly.
        /// </summary>
        public bool IsSpawnSequenceDone => spawnedEnemiesCount == GetTotalAmountOfEnemies();

        public Wave()
            : this(1)
        { }

        public Wave(int number)
        {
            EnemySpawnSequence = new List<WaveEnemySpawnData>();
            Number = number;
            // The default curve eases from 1.25 at the start of the wave to 0.5 at its end, so
            // spawns speed up as the wave goes on.
            SpawnDelayCurve = AnimationCurve.EaseInOut(0, 1.25f, 1, 0.5f);
            spawnedEnemiesCount = 0;
        }

        public int GetTotalAmountOfEnemies()
        {
            int count = 0;

            foreach (WaveEnemySpawnData enemySpawnDataEntry in EnemySpawnSequence)
            {
                count += enemySpawnDataEntry.SpawnAmount;
            }

            return count;
        }

        public float GetSpawnDelay()
        {
            // Reads the curve at the fraction of enemies spawned so far. For example, 5 of 10
            // spawned evaluates the curve at 0.5.
            return SpawnDelayCurve.Evaluate(spawnedEnemiesCount / (float)GetTotalAmountOfEnemies());
        }

        public void IncrementSpawnedEnemiesCount()
        {
            spawnedEnemiesCount++;
        }
    }
}
