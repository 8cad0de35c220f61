// The start's commands: each presses a button or acts for the player, runs a frame, and prints
// what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using DamageNumbersPro;
using MoreMountains.TopDownEngine;
using RenraTro.SurvivalEndlessGame.UI;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Each command of the current scene, with the object that must be on screen to use it.
    /// </summary>
    private static readonly Dictionary<string, (GameObject Owner, Action<string> Act)> buttons = new Dictionary<string, (GameObject, Action<string>)>();
    /// <summary>
    /// Every command name either scene registers, used only to tell a command this scene lacks from
    /// one that does not exist.
    /// </summary>
    private static readonly string[] commands = { "name", "next", "back", "class", "confirm", "play", "shoot", "reload", "face", "box", "use" };

    /// <summary>
    /// Filled by Scenes.Panel; Screen names those that are active.
    /// </summary>
    internal static readonly List<GameObject> Panels = new List<GameObject>();

    /// <summary>
    /// Each scene build calls this first, so commands and panels of the previous scene don't stay
    /// behind.
    /// </summary>
    internal static void Clear()
    {
        buttons.Clear();
        Panels.Clear();
    }

    internal static void Button(string command, GameObject owner, Action<string> act)
    {
        // Registering a name twice keeps the later action.
        buttons[command] = (owner, act);
    }

    /// <summary>
    /// Loads the first scene and runs its first frame.
    /// </summary>
    public static string Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Step(0f);
        return Screen();
    }

    public static string Run(string line)
    {
        // Only the first space splits, so "name Ann Lee" gives the command "name" and the argument
        // "Ann Lee".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        if (words[0] == "wait")
        {
            // Invariant culture makes "1.5" parse the same in every locale; a missing argument
            // fails here.
            if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                return "wait takes a number of seconds";
            }
            // Time passes in eighth-second frames: "wait 1" runs 8 frames, "wait 0.3" rounds 2.4
            // down to 2 frames (0.25s), and "wait 0.05" or a negative value runs none.
            for (int i = 0; i < Math.Round(seconds * 8f); i++)
            {
                Engine.Step(0.125f);
            }
        }
        else if (buttons.TryGetValue(words[0], out var button))
        {
            // A command whose panel is hidden is refused without running a frame, such as "class"
            // before step 2 is shown.
            if (!button.Owner.activeInHierarchy)
            {
                return $"{words[0]}: that button is not on screen";
            }
            button.Act(argument);
        }
        else
        {
            // Unhandled commands return before any frame runs, so time does not move.
            return commands.Contains(words[0]) ? $"{words[0]}: this scene has no use for it" : $"unknown command: {words[0]}";
        }
        // One zero-time frame lets what the command started take effect before the screen is read.
        Engine.Step(0f);
        return Screen();
    }

    /// <summary>
    /// The live enemies, oldest first.
    /// </summary>
    public static Health[] Enemies() => UnityEngine.Object.FindObjectsOfType<Health>().Where(h => h.CompareTag("Enemy")).ToArray();

    public static string Screen()
    {
        // The header shows the game time to at most three decimals.
        StringBuilder screen = new StringBuilder($"-- {Time.time:0.###}s");
        List<GameObject> panels = Panels.Where(p => p.activeInHierarchy).ToList();
        if (panels.Count > 0)
        {
            screen.Append("\npanels: ").AppendJoin(", ", panels.Select(p => p.name));
        }
        foreach (TMP_Text label in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
        {
            screen.Append($"\n{label.gameObject.name}: {label.text}");
        }
        // Bullet images are left out here and shown as the compact row below.
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.GetComponent<AmmoBulletUI>() == null))
        {
            screen.Append($"\n{image.gameObject.name}: {image.sprite?.name}");
        }
        AmmoBulletUI[] bullets = UnityEngine.Object.FindObjectsOfType<AmmoBulletUI>();
        if (bullets.Length > 0)
        {
            // A bullet whose sprite is named "full" prints "#", any other prints "-".
            screen.Append("\nbullets: ").AppendJoin("", bullets.Select(b => b.GetComponent<Image>().sprite?.name == "full" ? "#" : "-"));
        }
        foreach (Health enemy in Enemies())
        {
            screen.Append($"\nenemy {enemy.gameObject.name} at {enemy.transform.position}, health {enemy.CurrentHealth}");
        }
        foreach (DamageNumber number in UnityEngine.Object.FindObjectsOfType<DamageNumber>())
        {
            // The format keeps the sign: 5 prints "+5" and -3 prints "-3".
            screen.Append($"\nfloating {number.number:+0;-0} at {number.transform.position}");
        }
        // Only characters that hold a weapon are listed.
        foreach (CharacterHandleWeapon handle in UnityEngine.Object.FindObjectsOfType<CharacterHandleWeapon>().Where(h => h.CurrentWeapon != null))
        {
            screen.Append($"\nweapon angle: {handle.CurrentWeapon.transform.rotation.eulerAngles.z}");
        }
        return screen.Append($"\ncursor: {Cursor.lockState}").ToString();
    }
}
