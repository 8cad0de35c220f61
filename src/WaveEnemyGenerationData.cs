/*
 * Holds the per-enemy rules that WaveGenerator reads: the point cost of one unit, the chance
 * brackets, the wave where the enemy is introduced and how many come then, how often it can
 * appear, and a cap per wave. GetSpawnPoolAddChance returns the value of the first bracket that
 * contains the wave number, with both ends inclusive, or 0 if no bracket does.
 */
using System;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    [Serializable]
    public class WaveEnemyGenerationData
    {
        [field: SerializeField]
        public EnemyData Enemy { get; private set; }

        [field: SerializeField]
        [field: Tooltip("This value is used by the wave generator.")]
        public int SpawnCost { get; private set; }

        [field: SerializeField]
        public WaveBracket<float>[] SpawnPoolAddChances { get; private set; }

        [field: SerializeField]
        public int IntroduceAtWave { get; private set; }

        [field: SerializeField]
        public int IntroductionSpawnAmount { get; private set; }

        [field: SerializeField]
        public int SpawnEveryNthWave { get; private set; }

        [field: SerializeField]
        public int MaxSpawnAmount { get; private set; }

        public WaveEnemyGenerationData()
        {
            Enemy = null;
            SpawnCost = 0;
            // With these defaults the chance is 100 for waves 1 to 5 and 0 from wave 6 on, so the
            // enemy stops being added after wave 5.
            SpawnPoolAddChances = new WaveBracket<float>[] { new WaveBracket<float>(1, 5, 100) };
            IntroduceAtWave = 1;
            IntroductionSpawnAmount = 2;
            SpawnEveryNthWave = 1;
            MaxSpawnAmount = 20;
        }

        public float GetSpawnPoolAddChance(int waveNumber)
        {
            // When brackets overlap, the first one listed wins. With (1,5,100) and (4,10,50), wave
            // 4 gives 100.
            foreach (WaveBracket<float> waveBracket in SpawnPoolAddChances)
            {
                if (waveNumber >= waveBracket.StartWave && waveNumber <= waveBracket.EndWave)
                {
                    return waveBracket.Value;
                }
            }

            return 0;
        }
    }
}
