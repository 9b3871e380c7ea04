/*
 * Builds each scene of the build list in code: the static constructor registers three builders,
 * and SceneManager calls one of them whenever a scene loads. The builders create GameObjects with
 * Obj, attach components, and fill in the fields that the game scripts read. Every pressable
 * button is recorded in clicks together with a delegate, which Host.Press invokes with the typed
 * value. Child order and object names are part of the contract, because scripts index children and
 * Host finds objects by name or tag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build list, 0 "MainMenu", 1 "scene2" (the ride) and 2 "Splash", each built in code with the
/// objects the scripts look up or are handed, blank placeholder art, and the buttons a player
/// presses wired to the calls their scripts offer.
/// </summary>
public static class Scenes
{
    // What each button runs when pressed, handed the value typed after its name.
    public static readonly Dictionary<GameObject, Action<string>> clicks = new Dictionary<GameObject, Action<string>>();

    static Scenes()
    {
        // Registration order sets the build index: MainMenu 0, scene2 1, Splash 2. The static
        // constructor runs before Load's first use of SceneManager, so the list is filled in time.
        SceneManager.Register("MainMenu", BuildMenu);
        SceneManager.Register("scene2", BuildRide);
        SceneManager.Register("Splash", BuildSplash);
    }

    /// <summary>
    /// Passing null loads index 0. An unregistered name gives IndexOf -1, and the list indexer then
    /// throws.
    /// </summary>
    public static void Load(string scene) => SceneManager.LoadScene(scene == null ? 0 : SceneManager.IndexOf(scene));

    static GameObject Obj(string name, GameObject parent = null, bool active = true, string tag = "Untagged", float x = 0)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, 0, 0);
        // Activation is set last, after the parent is attached. Scripts are added only after Obj
        // returns, and Engine.Load wakes active scripts once the whole build is done.
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// Placeholder assets carry nothing but a name.
    /// </summary>
    static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button Btn(string name, GameObject parent, Action<string> press, bool active = true)
    {
        var o = Obj(name, parent, active);
        // The action is stored against the GameObject, not the Button. That lets the rewarded
        // video button at 352 have its action replaced after creation.
        clicks[o] = press;
        return o.AddComponent<Button>();
    }

    static void Sound(GameObject o, string clip) => o.AddComponent<AudioSource>().clip = Art<AudioClip>(clip);

    /// <summary>
    /// Both the menu and the ride scene call this, so each of them has its own AudioManager object.
    /// </summary>
    static void Audio()
    {
        var o = Obj("AudioManager");
        Sound(o, "GameplaySound");
        var sound = o.AddComponent<PlaySound>();
        sound.CrowdSound = Art<AudioClip>("CrowdSound");
        sound.GameplaySound = Art<AudioClip>("GameplaySound");
        o.AddComponent<MyAudioSettings>();
    }

    static LoadLevel_splashScript Loader()
    {
        // Creates an active root object named LoadingPanel with a slider child. The menu builds
        // its own inactive LoadingPanel separately.
        var loader = Obj("LoadingPanel").AddComponent<LoadLevel_splashScript>();
        loader.slider = Obj("slider", loader.gameObject).AddComponent<Slider>();
        return loader;
    }

    static void BuildMenu()
    {
        var menu = Obj("MainMenu").AddComponent<MainMenu>();
        // Most menu buttons send their own name to MainMenuButtons. The exceptions send something
        // else: "buy" sends "purchase", and Handle and Gravity both send "control".
        Action<string> buttons = menu.MainMenuButtons;

        // NewGamePanel's child 10 is the video-fail popup.
        var main = menu.NewGamePanel = Obj("NewGamePanel");
        // Each iteration of foreach has its own name variable, so each lambda keeps its own
        // button's name.
        foreach (var name in new[] { "career", "garage", "setting", "quit", "reward" })
            Btn(name, main, v => buttons(name));
        Btn("share", main, v => menu.shareBtnClicked());
        Btn("more", main, v => menu.moreBtnClicked());
        Btn("rateUs", main, v => buttons("rateUs"));
        menu.coinsText = Label("coins", main);
        var lives = Btn("lives", main, v => menu.SetLives()).gameObject;
        menu.LivesText = lives.AddComponent<Text>();
        // This becomes child 10 only because exactly ten children are created before it: career,
        // garage, setting, quit, reward, share, more, rateUs, coins, lives. Inserting a child
        // above it shifts that index.
        var videoFail = Obj("VideoFail", main, false);
        Label("message", videoFail, "No video to watch now");
        Btn("close", videoFail, v => buttons("close"));

        // Two pages of 15 level buttons, each with three star images; all start locked.
        var emptyStar = Art<Sprite>("emptyStar");
        // Index 0 holds the empty star sprite and index 1 the full one.
        menu.LevelStarSprite = new[] { emptyStar, Art<Sprite>("fullStar") };
        menu.LevelSelctionPanel = Obj("LevelSelctionPanel", null, false);
        menu.LevelChildSelctionPanel = new GameObject[2];
        for (int page = 0; page < 2; page++)
        {
            // Only the first page starts active.
            menu.LevelChildSelctionPanel[page] = Obj("LevelPage" + (page + 1), menu.LevelSelctionPanel, page == 0);
            for (int i = 1; i <= 15; i++)
            {
                // Example: page index 1 with i = 3 gives Level18. The buttons run from Level1 to
                // Level30.
                int level = page * 15 + i;
                // level is declared inside the loop, so each lambda captures its own number.
                var button = Btn("Level" + level, menu.LevelChildSelctionPanel[page], v => menu.LevelSelection(level));
                button.interactable = false;
                for (int star = 0; star < 3; star++)
                    Obj("star", button.gameObject).AddComponent<Image>().sprite = emptyStar;
            }
        }
        Btn("Lback", menu.LevelSelctionPanel, v => buttons("Lback"));

        // The garage is the store panel: 0 a card per bike, 3 select, 4 buy with its price, 5 the
        // coins message.
        var store = menu.StoreUpgradePanel = menu.garagePanel = Obj("garagePanel", null, false);
        // BikeCards is child 0 of the store panel, followed by nextB, prevB, select, buy and
        // NoCoins. That order gives select index 3, buy index 4 and the coins message index 5.
        var cards = Obj("BikeCards", store);
        menu.BikePaltform = Obj("BikePaltform");
        menu.Bikes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            Obj("bikeCard" + i, cards, false);
            menu.Bikes[i] = Obj("garageBike" + i, menu.BikePaltform);
        }
        Btn("nextB", store, v => buttons("nextB"));
        Btn("prevB", store, v => buttons("prevB"));
        Btn("select", store, v => buttons("select"));
        // The buy button starts hidden, and its price label is a child of the button.
        Label("price", Btn("buy", store, v => buttons("purchase"), false).gameObject);
        Label("NoCoins", store, "Not enough coins", false);
        menu.LockedText = Label("LockedText", null, "Locked", false).gameObject;

        var settings = menu.settingPanel = Obj("settingPanel", null, false);
        menu.musicButton = Btn("music", settings, v => buttons("music"));
        menu.musicButton.gameObject.AddComponent<Image>();
        menu.MusicOnOffSprite = new[] { Art<Sprite>("musicOn"), Art<Sprite>("musicOff") };
        menu.Handle = Btn("Handle", settings, v => buttons("control"));
        menu.Gravity = Btn("Gravity", settings, v => buttons("control"));
        // The two control images match the Handle and Gravity buttons.
        menu.ControlImage = new[] { Obj("ControlImage0", settings), Obj("ControlImage1", settings) };
        Btn("sound", settings, v => buttons("sound"));

        menu.QuitPanel = Obj("QuitPanel", null, false);
        Btn("quitYes", menu.QuitPanel, v => buttons("quitYes"));
        menu.LoadingPanel = Obj("LoadingPanel", null, false);
        // The back button sits at the root, so it stays active whichever panel is open.
        menu.backText = Label("backText", Btn("back", null, v => buttons("back")).gameObject);
        menu.hintsText = Label("hints", null);
        // Three hint strings, assigned to the menu's temp array.
        menu.temp = new[] { "Lean back to land on the rear wheel", "Collect all three stars", "Save nitro for the ramps" };
        Audio();
    }

    static void BuildRide()
    {
        // The object is named "scripts" and tagged "scripts", so Host's lookup can reach it either
        // way.
        var game = Obj("scripts", tag: "scripts").AddComponent<GamePlayDesign>();
        game.plane = Obj("plane");
        game.floors = new[] { Obj("floor0", active: false), Obj("floor1", active: false) };
        game.Fog = Obj("Fog");
        game.Snow = Obj("Snow");
        game.LevelsToEnable = Obj("LevelsToEnable");
        // There is one inactive placeholder per level, level1 to level30, matching the 30 level
        // buttons.
        for (int i = 1; i <= 30; i++)
            Obj("level" + i, game.LevelsToEnable, false);

        // Three bikes; GamePlayDesign enables the chosen one. One track serves every level.
        var pipeOrigMat = Art<Material>("pipeOrigMat");
        var pipeTranMat = Art<Material>("pipeTranMat");
        game.BikesToEnable = Obj("BikesToEnable");
        for (int i = 0; i < 3; i++)
        {
            // All three bikes start inactive, so name lookups for BikeBody and the wheels find
            // only the bike that has been enabled.
            var bike = Obj("bike" + i, game.BikesToEnable, false, "OurPlayer");
            var controller = bike.AddComponent<Motorcycle_Controller>();
            controller.body = bike.AddComponent<Rigidbody>();
            // The stand-in has no ground for the bike to land on.
            controller.body.useGravity = false;
            // The BodyTrigger lives on this child object, so contact commands should name BikeBody
            // or use its tag.
            Obj("BikeBody", bike, tag: "BikeBody").AddComponent<BodyTrigger>();
            foreach (var name in new[] { "front wheel", "rear wheel" })
            {
                var wheel = Obj(name, bike).AddComponent<Wheels>();
                wheel.pipeOrigMat = pipeOrigMat;
                wheel.pipeTranMat = pipeTranMat;
            }
        }
        var track = Obj("Track");
        // The track pieces sit along x, at star1 50, checkpoint 100, fan 150, star2 200, fan2 250,
        // mine 300, pipe 350, star3 400, loose ground 450, finish 600 and ground 0. The tags are
        // what the scripts compare against.
        Obj("star1", track, tag: "star1", x: 50);
        Obj("checkpoint", track, tag: "CheckPoint", x: 100);
        Obj("fan", track, tag: "fan", x: 150);
        Obj("star2", track, tag: "star2", x: 200);
        Obj("fan2", track, tag: "fan2", x: 250);
        var mine = Obj("landmine", track, x: 300);
        mine.AddComponent<landmines>();
        Obj("explosion", mine, false);
        Obj("mine", mine);
        Obj("pipe", track, tag: "pipe", x: 350).AddComponent<Renderer>().material = pipeOrigMat;
        Obj("star3", track, tag: "star3", x: 400);
        var loose = Obj("looseGround", track, tag: "Ground", x: 450).AddComponent<Rigidbody>();
        loose.drag = 10;
        // FreezeAll makes the Rigidbody step return at once, so this body never moves and its drag
        // never applies.
        loose.constraints = RigidbodyConstraints.FreezeAll;
        Obj("finish", track, tag: "Finish", x: 600);
        Obj("ground", track, tag: "Ground");
        var sources = Obj("AudioSources");
        Sound(Obj("starSound", sources), "starSound");
        Sound(Obj("mineSound", sources), "mineSound");
        Obj("CoinSmoke").AddComponent<ParticleSystem>();
        Audio();

        game.TimerText = Label("TimerText", null);
        game.FSignal = Obj("FSignal");
        game.FSignal.AddComponent<Renderer>().material = Art<Material>("SignalLightRed");
        game.SignalLightGreen = Art<Material>("SignalLightGreen");
        game.HUD = Obj("HUD", null, false);
        Btn("pause", game.HUD, v => game.LevelPause());
        // bool.Parse needs true or false after the button name. A missing value throws, and Run
        // reports the error.
        Btn("acc", game.HUD, v => game.AccButton(bool.Parse(v)));
        Btn("brake", game.HUD, v => game.BrakeingButton(bool.Parse(v)));
        Btn("left", game.HUD, v => game.LeftButton(bool.Parse(v)));
        Btn("right", game.HUD, v => game.RightButton(bool.Parse(v)));
        Btn("jump", game.HUD, v => game.JumpButton());
        Btn("nitro", game.HUD, v => game.NosButton());
        game.GameTimerText = Label("clock", game.HUD);
        game.lives = new Text[2];
        // Index 1 is the HUD label; index 0 is filled at 348 with the fail panel's label.
        game.lives[1] = Label("livesX", game.HUD);

        var map = Obj("MiniMap").AddComponent<CheckPointMap>();
        map.MPlayer = Obj("riderMarker", map.gameObject).transform;
        map.MStar1 = Obj("star1Marker", map.gameObject).transform;
        map.Mstar2 = Obj("star2Marker", map.gameObject).transform;
        map.Mstar3 = Obj("star3Marker", map.gameObject).transform;

        Action<string> buttons = game.GameButtonDesign;
        game.LevelPausePanel = Obj("LevelPausePanel", null, false);
        Btn("resume", game.LevelPausePanel, v => game.LevelResume());
        Btn("home", game.LevelPausePanel, v => buttons("home"));
        Btn("restart", game.LevelPausePanel, v => buttons("restart"));

        // LevelFailPanel's child 7 is the video-fail popup.
        var fail = game.LevelFailPanel = Obj("LevelFailPanel", null, false);
        // The fail panel's children are created in the order title, livesLeft, home, restart,
        // continue, video, videoHint, VideoFail, which puts VideoFail at index 7.
        Label("title", fail, "Level failed");
        game.lives[0] = Label("livesLeft", fail);
        Btn("home", fail, v => buttons("home"));
        Btn("restart", fail, v => buttons("restart"));
        var continueButton = Btn("continue", fail, v => buttons("continue")).gameObject;
        // The button is created with no action because the rewardedvideo component does not exist
        // yet; 354 sets the real action once it has been added.
        var video = Btn("video", fail, null).gameObject;
        var rewarded = video.AddComponent<rewardedvideo>();
        clicks[video] = v => rewarded.rewardedVideoFtn();
        // Continue comes first and the video button second, in this order.
        game.ContAndrewardVideoButton = new[] { continueButton, video };
        Label("videoHint", fail, "Watch a video for one more life");
        var videoFail = Obj("VideoFail", fail, false);
        Label("message", videoFail, "No video to watch now");
        Btn("close", videoFail, v => buttons("close"));

        game.LevelCompletePanel = Obj("LevelCompletePanel", null, false);
        Btn("home", game.LevelCompletePanel, v => buttons("home"));
        Btn("next", game.LevelCompletePanel, v => buttons("next"));
        Btn("restart", game.LevelCompletePanel, v => buttons("restart"));

        var loader = Loader();
        // The typed value is parsed as an int level number, so press loadLevel 3 passes 3.
        Btn("loadLevel", null, v => loader.pass_loading_level(int.Parse(v)));
        Btn("loadMenu", null, v => loader.loading_menu_corotine());
    }

    /// <summary>
    /// Builds only the loader panel, with the splash flag set.
    /// </summary>
    static void BuildSplash() => Loader().is_splash = true;
}
