/*
 * Walks the first-run setup menus by command and checks the saved player profile: its name, setup
 * flag, unlocked classes and selected class. It also checks class lookups in the game config and
 * in the profile. One test resets the engine but keeps its profile folder, so the game starts
 * again as a returning player.
 */
using System.IO;
using System.Linq;
using MoreMountains.Tools;
using RenraTro.SurvivalEndlessGame;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void SetupUnlocksAndSelectsTheChosenClassSavesAndShowsTheMainMenu()
    {
        Run("name Ada", "next");
        // Going back from the class step returns to the first setup step, and next then reenters
        // the class step.
        Assert.Contains("panels: SetupMenu, Step1\n", Game.Run("back"));
        Run("next", "class 2");
        Assert.Contains("panels: MainMenu\n", Game.Run("confirm"));
        Assert.Equal(("Ada", true, 2), (Profile.Name, Profile.IsInitialSetupComplete, Profile.SelectedClassId));
        // Only the chosen class, the second in the list, is unlocked.
        Assert.Equal(new[] { false, true, false }, Profile.Classes.Select(c => c.IsUnlocked));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerProfile.json")));
    }

    [Fact]
    public void ConfirmingWithNoClassUnlocksAndSelectsNone()
    {
        // Confirming without choosing a class still completes setup, but the selection stays at 0
        // and every class stays locked.
        Run("name Ada", "next", "confirm");
        Assert.True(Profile.IsInitialSetupComplete);
        Assert.Equal(0, Profile.SelectedClassId);
        Assert.DoesNotContain(Profile.Classes, c => c.IsUnlocked);
    }

    [Fact]
    public void FinalizeSetupSelectsTheFirstUnlockedClassInListOrder()
    {
        Profile.TryGetClass(3, out ClassSaveData scout);
        Profile.TryGetClass(2, out ClassSaveData medic);
        // Scout is unlocked before medic, yet medic is chosen because it comes first in the class
        // list.
        scout.Unlock();
        medic.Unlock();
        Profile.FinalizeSetup();
        Assert.Equal(2, Profile.SelectedClassId);
    }

    [Fact]
    public void ANewProfileHasALockedEntryPerClassAndAReturningPlayerSkipsSetup()
    {
        Assert.Equal(new[] { 1, 2, 3 }, Profile.Classes.Select(c => c.DataId));
        Assert.DoesNotContain(Profile.Classes, c => c.IsUnlocked);
        Run("name Ada", "next", "class 3", "confirm");
        // The profile folder survives this reset, so starting again loads the saved profile and
        // opens the main menu directly.
        Engine.Reset();
        Assert.Contains("panels: MainMenu\n", Game.Start());
        Assert.Equal(("Ada", 3, true), (Profile.Name, Profile.SelectedClassId, Profile.Classes[2].IsUnlocked));
    }

    [Fact]
    public void TheMainMenuConfinesTheCursorAndStartsMap1()
    {
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Run("name Ada", "next", "confirm");
        // Reaching the main menu confines the cursor.
        Assert.Equal(CursorLockMode.Confined, Cursor.lockState);
        Run("play");
        Assert.NotNull(Find<EndlessGameMode>());
        Assert.Equal(0, Find<GameManager>().PlayerProfile.SelectedClassId);
    }

    [Fact]
    public void ClassLookupsFindByIdAndALockedClassCannotBeSelected()
    {
        GameConfig config = MMPersistentSingleton<GameManager>.Instance.GameConfig;
        Assert.True(config.TryGetClass(2, out Class medic));
        Assert.Equal("Medic", medic.DisplayName);
        // A failed config lookup returns false and sets the class to null.
        Assert.False(config.TryGetClass(9, out Class missing));
        Assert.Null(missing);
        Assert.True(Profile.TryGetClass(2, out ClassSaveData medicData));
        Assert.False(Profile.TryGetClass(9, out _));
        // A class must be unlocked before it can be selected.
        Assert.False(Profile.TrySelectClass(2));
        medicData.Unlock();
        Assert.True(Profile.TrySelectClass(2));
        Assert.Equal(2, Profile.SelectedClassId);
    }
}
