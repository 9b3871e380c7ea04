using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one static world, as in Unity.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a fresh game from the host's own scenes and drives it with the host's commands.
/// </summary>
public abstract class Game
{
    // Saved prefs as given ("key value; ..."), the statics as a new process has them, then the scene.
    protected static void Start(string scene = null, string prefs = "")
    {
        PlayerPrefs.DeleteAll();
        foreach (var pref in prefs.Split(';').Select(p => p.Trim().Split(' ')).Where(p => p.Length == 2))
        {
            if (int.TryParse(pref[1], out int value))
                PlayerPrefs.SetInt(pref[0], value);
            else
                PlayerPrefs.SetString(pref[0], pref[1]);
        }
        MainMenu.MenuBool = true;
        MainMenu.CurrentLevel = 1;
        MainMenu.CurrentBike = 0;
        MainMenu.Currentlives = 0;
        GamePlayDesign.LevelPanel = GamePlayDesign.isLevelComplete = GamePlayDesign.isCheckPointCollected = false;
        GamePlayDesign.isStar = new bool[3];
        BodyTrigger.Star = 0;
        MyAudioSettings.background = MyAudioSettings.soundEffects = 1;
        AdsManager.videoLoaded = true;
        Application.quitRequested = false;
        Host.Start(scene);
    }

    // From the menu into the level, past the countdown.
    protected static void Ride(int level = 1, string prefs = "")
    {
        Start(null, "levels " + (level - 1) + ";" + prefs);
        Play("press career;" + (level > 15 ? "press Lback;" : "") + "press Level" + level + "; wait 4");
    }

    // Host commands separated by ';'; returns what they printed.
    protected static string Play(string commands) => Output(() =>
    {
        foreach (var command in commands.Split(';'))
            Host.Run(command);
    });

    protected static string Output(Action act)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static bool Interactable(string name) => GameObject.Find(name).GetComponent<Button>().interactable;
    protected static Rigidbody Bike => GameObject.FindGameObjectWithTag("OurPlayer").GetComponent<Rigidbody>();
}
