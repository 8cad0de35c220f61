/*
 * Drives a started map through game commands and checks waves, spawners, kill rewards, the ammo
 * box, the ammo HUD and recoil feedback against the screen text and the scene's components. Each
 * test calls Play to pass the setup menus and enter the map. It then advances time with wait, acts
 * with shoot, box, use and face, and reads the result from the screen string that Game.Run
 * returns. The class also listens for game events, so one test can record the names of the events
 * raised after it subscribes.
 */
using System.Collections.Generic;
using System.Linq;
using MoreMountains.InventoryEngine;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using RenraTro.SurvivalEndlessGame;
using TMPro;
using UnityEngine;
using Xunit;

public class MapTests : GameTest, MMEventListener<MMGameEvent>
{
    /// <summary>
    /// Names of the game events received once the test subscribes. They are compared after sorting,
    /// so the order in which they were raised does not matter.
    /// </summary>
    private readonly List<string> gameEvents = new List<string>();

    void MMEventListener<MMGameEvent>.OnMMEvent(MMGameEvent eventType)
    {
        gameEvents.Add(eventType.EventName);
    }

    [Fact]
    public void AWaveCountsDownSpawnsItsEnemiesAndTheLastKillPreparesTheNext()
    {
        Play();
        Assert.Contains("Countdown: Starts in 5\nWave: Wave 1\n", Game.Screen());
        WaveManager waveManager = Find<WaveManager>();
        // The wave counts its two enemies as alive before either has spawned.
        Assert.Equal(2, waveManager.EnemiesAlive);
        // 5.125 seconds passes the 5-second countdown but not the 1.25-second first spawn delay,
        // so no enemy exists yet.
        Assert.DoesNotContain("Countdown", Game.Run("wait 5.125"));
        Assert.Empty(Game.Enemies());
        Run("wait 1.25");
        Assert.Single(Game.Enemies());
        Run("wait 1");
        Assert.Equal(2, Game.Enemies().Length);
        // Subscribing only now keeps the spawns out of the record, leaving the events raised by
        // the two kills.
        this.MMEventStartListening<MMGameEvent>();
        Run("shoot");
        Assert.Equal(1, waveManager.EnemiesAlive);
        // The second kill leaves no enemy alive, so the next wave is prepared with a fresh
        // 5-second countdown.
        Assert.Contains("Countdown: Starts in 5\nWave: Wave 2\n", Game.Run("shoot"));
        Assert.Equal(1, waveManager.WavesSurvived);
        // Two kills and two payments: MoneyChanged shares its name with EnemyDied.
        Assert.Equal(new[] { "EnemyDied", "EnemyDied", "EnemyDied", "EnemyDied", "WavePrepared", "WaveSurvived" }, gameEvents.OrderBy(e => e));
    }

    [Fact]
    public void ASpawnerRefusesAnEnemyItDoesNotPermit()
    {
        Play();
        EnemySpawner spawner = Find<EnemySpawner>();
        EnemyData grunt = Find<WaveManager>().CurrentWave.EnemySpawnSequence[0].Enemy;
        Assert.True(spawner.IsEnemyPermittedToSpawn(grunt));
        // Engine.Set returns the spawner it changed, so the check runs on that spawner with an
        // empty permit list.
        Assert.False(Engine.Set(spawner, "permittedEnemies", new EnemyData[0]).IsEnemyPermittedToSpawn(grunt));
        // When no spawner takes the wave's enemies, the wave still ends.
        Engine.Set(UnityEngine.Object.FindObjectsOfType<EnemySpawner>().Single(s => s != spawner), "permittedEnemies", new EnemyData[0]);
        // With both spawners refusing, the wave still completes and wave 2 starts without any
        // enemy.
        Assert.Contains("Wave: Wave 2\n", Game.Run("wait 8"));
        Assert.Empty(Game.Enemies());
    }

    [Fact]
    public void KillsPayTheRewardAndChargesShowWhereThePayerStands()
    {
        Play();
        // 6.5 seconds covers the 5-second countdown plus the 1.25-second first spawn delay, so one
        // enemy is present.
        Run("wait 6.5");
        Vector3 deathPlace = Game.Enemies()[0].transform.position;
        string screen = Game.Run("shoot");
        Assert.Contains("Money: 5\n", screen);
        Assert.Contains($"floating +5 at {deathPlace}", screen);
        // A charge against the player's transform takes 3 from 5 and floats its text at the
        // player's position, the origin here.
        Find<EndlessGameMode>().RemoveMoney(Find<CharacterHandleWeapon>().transform, 3);
        Assert.Contains("Money: 2\n", Game.Screen());
        Assert.Contains("floating -3 at (0, 0, 0)", Game.Screen());
        // The floating texts are gone a second later.
        Assert.DoesNotContain("floating", Game.Run("wait 1"));
    }

    [Fact]
    public void TheAmmoBoxSellsTheMissingRoundsTheMoneyAffords()
    {
        Play();
        // A full weapon has no missing rounds, so the price is 0 and using the box changes
        // nothing.
        Assert.Contains("Prompt: (E) refill ammo $0", Game.Run("box"));
        Assert.Contains("AmmoLeft: 6\n", Game.Run("use"));
        // Two kills pay 2 × 5 = 10 and the two shots spend rounds, so the box now charges 6.
        Run("wait 8", "shoot", "shoot");
        Assert.Contains("Prompt: (E) refill ammo $6", Game.Run("box"));
        string screen = Game.Run("use");
        // Paying 6 leaves 4 and raises the rounds left from 6 to 12.
        Assert.Contains("Money: 4\nAmmoLeft: 12\nPrompt: (E) refill ammo $0", screen);
    }

    [Fact]
    public void TheRefillPriceIsCappedByTheMoneyAndZeroForOtherWeaponsOrCharacters()
    {
        Play();
        Run("wait 6.5", "shoot");
        // One kill paid only 5, so the price is capped at the money held.
        Assert.Contains("refill ammo $5", Game.Run("box"));
        CharacterHandleWeapon player = Find<CharacterHandleWeapon>();
        // A weapon without a magazine, ammo with another ID and an untagged character each bring
        // the price to 0.
        player.CurrentWeapon.MagazineBased = false;
        Assert.Contains("refill ammo $0", Game.Run("box"));
        player.CurrentWeapon.MagazineBased = true;
        player.CurrentWeapon.WeaponAmmo.AmmoID = "RifleRounds";
        Assert.Contains("refill ammo $0", Game.Run("box"));
        // Using the box at a price of 0 takes no money.
        Assert.Contains("Money: 5\n", Game.Run("use"));
        player.CurrentWeapon.WeaponAmmo.AmmoID = "ShotgunShells";
        player.gameObject.tag = "Untagged";
        Assert.Contains("refill ammo $0", Game.Run("box"));
    }

    [Fact]
    public void TheAmmoHudShowsTheWeaponItsLoadedRoundsAndTheRoundsLeft()
    {
        Play();
        // The HUD shows 6 shells left, the weapon icon and one mark per magazine slot: # for
        // loaded and - for spent.
        Assert.Contains("AmmoLeft: 6\nWeaponIcon: Shotgun\nbullets: ####", Game.Screen());
        Assert.Contains("bullets: ###-", Game.Run("shoot"));
        // Removing two shells from the inventory lowers the count from 6 to 4.
        Find<CharacterInventory>().MainInventory.RemoveItemByID("ShotgunShells", 2);
        TMP_Text roundsLeft = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Single(t => t.gameObject.name == "AmmoLeft");
        Assert.Equal("4", roundsLeft.text);
        roundsLeft.text = "unchanged";
        // A content change for another player's inventory leaves this HUD's text untouched.
        MMInventoryEvent.Trigger(MMInventoryEventType.ContentChanged, null, "MainInventory", "Player2");
        Assert.Equal("unchanged", roundsLeft.text);
    }

    [Fact]
    public void TheRecoilTurnsTheOtherWayWhileFacingLeftUnlessFlippingIsOff()
    {
        Play();
        // Recoil turns the weapon by 15 degrees, and the angle is negated while the character
        // faces left.
        Assert.Contains("weapon angle: 15", Game.Run("shoot"));
        Run("face left");
        Assert.Contains("weapon angle: -15", Game.Run("shoot"));
        Weapon weapon = Find<CharacterHandleWeapon>().CurrentWeapon;
        // Reinitializing the weapon keeps the flipped angle.
        weapon.Initialization();
        Assert.Contains("weapon angle: -15", Game.Run("shoot"));
        // With flipping turned off, facing right again leaves the angle at -15.
        Engine.Set(weapon.GetComponentsInChildren<MMFeedbackRotationFlippable>()[0], "flipRotationOnCharacterFlip", false);
        Run("face right");
        Assert.Contains("weapon angle: -15", Game.Run("shoot"));
    }
}
