/*
 * Builds wave generation rules in memory and checks how waves are generated from them. It also
 * checks how a wave spaces its spawns and when its sequence ends, and how a rule picks its chance
 * from wave brackets. Rule sets the private fields through Engine.Set, and Generate turns a
 * generated wave into one enemy count per rule.
 */
using RenraTro.SurvivalEndlessGame;
using UnityEngine;
using Xunit;

public class WaveGenerationTests
{
    private static WaveEnemyGenerationData Rule(int cost, int introduceAt, int introductionAmount, int everyNthWave, int maxAmount, float chance = 100f)
    {
        // Every rule's chance bracket covers waves 1 to 99. Each rule gets its own EnemyData, so
        // Generate can tell the rules apart.
        WaveEnemyGenerationData rule = Engine.Set(Engine.Set(new WaveEnemyGenerationData(), "SpawnCost", cost), "IntroduceAtWave", introduceAt);
        Engine.Set(Engine.Set(rule, "IntroductionSpawnAmount", introductionAmount), "SpawnEveryNthWave", everyNthWave);
        Engine.Set(rule, "SpawnPoolAddChances", new[] { new WaveBracket<float>(1, 99, chance) });
        return Engine.Set(Engine.Set(rule, "MaxSpawnAmount", maxAmount), "Enemy", ScriptableObject.CreateInstance<EnemyData>());
    }

    /// <summary>
    /// The count of each rule's enemy in the wave, from a budget of 4 growing by 2 every 2nd wave.
    /// </summary>
    private static int[] Generate(int waveNumber, params WaveEnemyGenerationData[] rules)
    {
        WaveGenerationSettings settings = Engine.Set(ScriptableObject.CreateInstance<WaveGenerationSettings>(), "InitialSpawnPoints", 4);
        Wave wave = new WaveGenerator(Engine.Set(settings, "EnemyList", rules)).GenerateWave(waveNumber);
        // A rule whose enemy is absent from the sequence counts as 0.
        return System.Array.ConvertAll(rules, r => wave.EnemySpawnSequence.Find(s => s.Enemy == r.Enemy)?.SpawnAmount ?? 0);
    }

    [Fact]
    public void TheIntroductionWaveIgnoresCostChanceAndCapAndLaterEnemiesWait()
    {
        // The first rule spawns 5 at its introduction wave despite a cost of 100, a chance of 0
        // and a cap of 1; the second rule waits for wave 3.
        Assert.Equal(new[] { 5, 0 }, Generate(1, Rule(100, 1, 5, 1, 1, chance: 0f), Rule(1, 3, 2, 1, 10)));
    }

    [Fact]
    public void TheBudgetGrowsEveryNthWaveAndIsSpentWithinTheRules()
    {
        // At wave 2 the budget is 4 + 2 = 6, which buys six enemies at cost 1. By wave 7 it is 4 +
        // 3 × 2 = 10, which buys 3 at cost 3.
        Assert.Equal(new[] { 6 }, Generate(2, Rule(1, 1, 1, 1, 100)));
        Assert.Equal(new[] { 10 }, Generate(7, Rule(1, 1, 1, 1, 100)));
        Assert.Equal(new[] { 3 }, Generate(7, Rule(3, 1, 1, 1, 100)));
        // A rule that spawns every 2nd wave skips wave 3 and spends wave 4's budget of 8. A cap of
        // 3 or a chance of 0 limits the count.
        Assert.Equal(new[] { 0 }, Generate(3, Rule(1, 1, 1, 2, 100)));
        Assert.Equal(new[] { 8 }, Generate(4, Rule(1, 1, 1, 2, 100)));
        Assert.Equal(new[] { 3 }, Generate(4, Rule(1, 1, 1, 1, 3)));
        Assert.Equal(new[] { 0 }, Generate(4, Rule(1, 1, 1, 1, 100, chance: 0f)));
    }

    [Fact]
    public void TheSpawnDelayEasesAlongTheSequenceUntilItIsDone()
    {
        Wave wave = new Wave(1);
        wave.EnemySpawnSequence.Add(new WaveEnemySpawnData(null, 4));
        // The first enemy waits 1.25 seconds and the next about 1.133.
        Assert.Equal(1.25f, wave.GetSpawnDelay());
        wave.IncrementSpawnedEnemiesCount();
        Assert.Equal(1.1328125f, wave.GetSpawnDelay(), 5);
        Assert.False(wave.IsSpawnSequenceDone);
        for (int i = 0; i < 3; i++)
        {
            wave.IncrementSpawnedEnemiesCount();
        }
        Assert.True(wave.IsSpawnSequenceDone);
        // A wave with an empty sequence is done at once.
        Assert.True(new Wave(2).IsSpawnSequenceDone);
    }

    [Fact]
    public void TheFirstMatchingBracketGivesTheChanceAndNoneGivesZero()
    {
        // The brackets overlap at waves 3 to 5, so wave 4 takes 30 from the first one listed; wave
        // 9 matches neither.
        WaveEnemyGenerationData rule = Engine.Set(new WaveEnemyGenerationData(), "SpawnPoolAddChances", new[] { new WaveBracket<float>(1, 5, 30f), new WaveBracket<float>(3, 8, 70f) });
        Assert.Equal(30f, rule.GetSpawnPoolAddChance(4));
        Assert.Equal(70f, rule.GetSpawnPoolAddChance(6));
        Assert.Equal(0f, rule.GetSpawnPoolAddChance(9));
    }
}
