using System.IO;
using MoreMountains.Tools;
using RenraTro.SurvivalEndlessGame;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins from an empty engine with a profile folder of its own, in the start's
/// MainMenu scene.
/// </summary>
public abstract class GameTest : System.IDisposable
{
    protected GameTest()
    {
        Engine.Reset();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Game.Start();
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(Application.persistentDataPath, true);
    }

    protected static PlayerProfile Profile => MMPersistentSingleton<GameManager>.Instance.PlayerProfile;

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Run(command);
        }
    }

    protected static void Play()
    {
        Run("name Ada", "next", "class 1", "confirm", "play");
    }

    protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
