/*
 * Pairs an enemy with how many of it a wave spawns. WaveGenerator builds one per chosen enemy, and
 * Wave sums SpawnAmount to get its total.
 */
using System;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [Serializable]
    public class WaveEnemySpawnData
    {
        [field: SerializeField]
        public EnemyData Enemy { get; private set; }

        [field: SerializeField]
        public int SpawnAmount { get; private set; }

        public WaveEnemySpawnData(EnemyData enemy, int spawnAmount)
        {
            Enemy = enemy;
            SpawnAmount = spawnAmount;
        }
    }

}
