/*
 * Holds the tuning asset for WaveGenerator. A wave's spawn-point budget is InitialSpawnPoints plus
 * SpawnPointsIncreaseAmount for every full SpawnPointsIncreaseEveryNthWave waves, and EnemyList is
 * the pool that budget is spent on.
 */
using System;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [CreateAssetMenu(menuName = "Game/Wave System/New wave generation settings", order = 0)]
    public class WaveGenerationSettings : ScriptableObject
    {
        [field: SerializeField]
        public int InitialSpawnPoints { get; private set; }

        /// <summary>
        /// Defaults to an empty array, so a new asset offers no enemies instead of a null list.
        /// </summary>
        [field: SerializeField]
        public WaveEnemyGenerationData[] EnemyList { get; private set; } = Array.Empty<WaveEnemyGenerationData>();

        [field: SerializeField]
        public int SpawnPointsIncreaseAmount { get; private set; } = 2;

        [field: SerializeField]
        public int SpawnPointsIncreaseEveryNthWave { get; private set; } = 2;

        [field: SerializeField]
        public int BossEveryNthWave { get; private set; } = 5;
    }
}
