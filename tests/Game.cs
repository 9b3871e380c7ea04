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
    // No saved prefs and the statics as a new process has them, then the scene opens.
    protected static void Start(string scene = null, string prefs = "")
    {
        PlayerPrefs.DeleteAll();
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
        Input.acceleration = new Vector3();
        Play(prefs);
        Host.Start(scene);
    }

    // Host commands, separated by ';'; "set key value" saves a pref first.
    protected static void Play(string commands)
    {
        foreach (var command in commands.Split(';').Select(c => c.Trim()).Where(c => c != ""))
        {
            var words = command.Split(' ');
            if (words[0] == "set")
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
            else
                Host.Run(command);
        }
    }

    // Starts a ride of the level on the bike, with the saved lives, and runs past the countdown.
    protected static void Ride(int level = 1, int bike = 0, int lives = 2)
    {
        Start("scene2");
        MainMenu.CurrentLevel = level;
        MainMenu.CurrentBike = bike;
        MainMenu.Currentlives = lives;
        Host.Start("scene2");
        Play("wait 4");
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static float X(string name) => GameObject.Find(name).transform.position.x;
}
