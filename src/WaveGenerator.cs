/*
 * Builds a Wave from WaveGenerationSettings by spending a budget of spawn points. The budget is
 * the initial points plus extra points that depend only on the wave number. GenerateEnemies goes
 * over the enemy list repeatedly, adding one unit of each eligible enemy per pass and subtracting
 * its cost. It stops when the points run out or a full pass buys nothing. The chosen counts then
 * become the wave's spawn sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RenraTro.SurvivalEndlessGame
{
    public class WaveGenerator
    {
        private WaveGenerationSettings generationSettings;
        /// <summary>
        /// Recomputed on every GenerateWave call, so it carries nothing over from one wave to the
        /// next.
        /// </summary>
        private int extraSpawnPoints;

        public WaveGenerator(WaveGenerationSettings generationSettings)
        {
            this.generationSettings = generationSettings;
            extraSpawnPoints = 0;
        }

        public Wave GenerateWave(int waveNumber)
        {
            CalculateExtraSpawnPoints(waveNumber);

            Wave wave = new Wave(waveNumber);
            GenerateEnemies(wave);
            return wave;
        }

        private void GenerateEnemies(Wave wave)
        {
            int spawnPoints = generationSettings.InitialSpawnPoints + extraSpawnPoints;

            Dictionary<WaveEnemyGenerationData, int> spawnList = new();

            int countBeforeEnemySpawnCycle;

            while (spawnPoints > 0)
            {
                countBeforeEnemySpawnCycle = spawnPoints;

                foreach (WaveEnemyGenerationData genData in generationSettings.EnemyList)
                {
                    // On its introduction wave an enemy gets its fixed IntroductionSpawnAmount
                    // once. This costs no points and skips every other rule.
                    if (wave.Number == genData.IntroduceAtWave)
                    {
                        if (!spawnList.ContainsKey(genData))
                        {
                            spawnList.Add(genData, genData.IntroductionSpawnAmount);
                        }
                        continue;
                    }

                    // Because the equal case is handled above, this skips only waves before the
                    // introduction.
                    if (wave.Number <= genData.IntroduceAtWave)
                    {
                        continue;
                    }

                    // An enemy with SpawnEveryNthWave set to 3 is eligible only on waves 3, 6, 9
                    // and so on.
                    if (wave.Number % genData.SpawnEveryNthWave != 0)
                    {
                        continue;
                    }

                    if (spawnPoints < genData.SpawnCost)
                    {
                        continue;
                    }

                    // Rolls a number from 0 to 100 on each pass. A chance of 100 always passes,
                    // and a chance of 30 passes only when the roll is 30 or less.
                    if (genData.GetSpawnPoolAddChance(wave.Number) < UnityEngine.Random.Range(0f, 100f))
                    {
                        continue;
                    }

                    if (spawnList.ContainsKey(genData))
                    {
                        // An enemy at its cap is skipped, but the others can still spend the
                        // points.
                        if (spawnList[genData] >= genData.MaxSpawnAmount)
                        {
                            continue;
                        }

                        spawnList[genData]++;
                    }
                    else
                    {
                        spawnList.Add(genData, 1);
                    }

                    spawnPoints -= genData.SpawnCost;
                }

                // A pass that buys nothing ends generation, even with points left. This happens
                // when every remaining enemy is too costly, capped or failed its roll on that
                // pass.
                if (countBeforeEnemySpawnCycle == spawnPoints)
                {
                    break;
                }
            }

            foreach (KeyValuePair<WaveEnemyGenerationData, int> keyValuePair in spawnList)
            {
                wave.EnemySpawnSequence.Add(new WaveEnemySpawnData(keyValuePair.Key.Enemy, keyValuePair.Value));
            }
        }

        private void CalculateExtraSpawnPoints(int waveNumber)
        {
            // With wave 5, an increase every 2 waves and an amount of 2, this is Floor(2.5) × 2 =
            // 4 extra points.
            extraSpawnPoints = Mathf.FloorToInt(waveNumber / (float)generationSettings.SpawnPointsIncreaseEveryNthWave) * generationSettings.SpawnPointsIncreaseAmount;
        }
    }
}
