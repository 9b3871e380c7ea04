/*
 * Checks the main menu scene. Each test starts a fresh game with chosen prefs, presses buttons by
 * object name through Play, and reads the outcome from prefs, the menu's statics and the ads lines
 * that Play returns. Shown, TextOf and Interactable find only active objects, so a hidden panel
 * reads as absent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    /// <summary>
    /// This is read on each use, so after Host.Start it refers to the newly loaded menu.
    /// </summary>
    static MainMenu Menu => MainMenu.Instance;

    /// <summary>
    /// Walks the level button's children in order. It records each active star's sprite name, or
    /// "hidden" for an inactive one; activeSelf still sees an inactive star that Find would miss.
    /// </summary>
    static string[] Stars(int level)
    {
        var button = GameObject.Find("Level" + level).transform;
        var stars = new List<string>();
        foreach (Transform star in button)
            stars.Add(star.gameObject.activeSelf ? star.GetComponent<Image>().sprite.name : "hidden");
        return stars.ToArray();
    }

    [Fact]
    public void M1_MenuShowsTheSavedProgress()
    {
        // Start stores values that parse as integers as ints and others, such as true, as strings.
        Start(null, "coins 500; lives 3; bikes 2; bike2 1; levels 15; star0 3; star1 1; star15 2; control true; music 1");
        Assert.Equal("500", TextOf("coins"));
        Assert.Equal("3 Lives", TextOf("lives"));
        Assert.True(Shown("garageBike2"));
        Assert.False(Shown("garageBike0"));
        // "control true" selects the second control image and the tilt flag. "music 1" means
        // muted, so the button shows musicOff and the listener is paused.
        Assert.True(Menu.ControlImage[1].activeSelf);
        Assert.True(MainMenu.isAcceleormeter);
        Assert.Equal("musicOff", Menu.musicButton.image.sprite.name);
        Assert.True(AudioListener.pause);
        Assert.Contains(TextOf("hints"), Menu.temp);

        Play("press career");
        // The star key is the level number minus one. star0 3 fills all three stars of Level1,
        // star1 1 fills one of Level2, and star15 2 fills two of Level16.
        Assert.Equal(new[] { "fullStar", "fullStar", "fullStar" }, Stars(1));
        Assert.Equal(new[] { "fullStar", "emptyStar", "emptyStar" }, Stars(2));
        Play("press Lback");
        Assert.Equal(new[] { "fullStar", "fullStar", "emptyStar" }, Stars(16));
        // "levels 15" unlocks up to Level16, so Level17 stays locked with every star hidden.
        Assert.False(Interactable("Level17"));
        Assert.Equal(new[] { "hidden", "hidden", "hidden" }, Stars(17));
    }

    [Fact]
    public void M1_EveryHintShowsInTurn()
    {
        Start();
        var seen = new HashSet<string>();
        // Forty 3-second waits cover 120 s. The set comparison needs every string in temp to
        // appear at least once and ignores order and repeats.
        for (int i = 0; i < 40; i++)
        {
            Play("wait 3");
            seen.Add(TextOf("hints"));
        }
        Assert.Equal(new HashSet<string>(Menu.temp), seen);
    }

    [Fact]
    public void M2_CareerOpensTheLevelListWithABanner()
    {
        Start();
        Assert.Contains("[ads] showBanner", Play("press career"));
        Assert.True(Shown("LevelSelctionPanel"));
        Assert.False(Shown("NewGamePanel"));
        Assert.Equal("LEVELS", TextOf("backText"));
    }

    [Fact]
    public void M3_LbackSwitchesBetweenTheTwoPages()
    {
        Start();
        Play("press career; press Lback");
        Assert.True(Shown("LevelPage2"));
        Assert.False(Shown("LevelPage1"));
        Play("press Lback");
        Assert.True(Shown("LevelPage1"));
        Assert.False(Shown("LevelPage2"));
    }

    [Fact]
    public void M4_AnUnlockedLevelStartsWithTheSavedBikesLives()
    {
        // "levels 2" unlocks up to Level3, so pressing Level4 is refused and no loading panel
        // opens.
        Start(null, "lives 3; bikes 1; bike1 1; levels 2");
        Assert.Contains("Level4 is not interactable", Play("press career; press Level4"));
        Assert.False(Shown("LoadingPanel"));

        Assert.Contains("[ads] ShowInterstitail", Play("press Level3"));
        Assert.True(Shown("LoadingPanel"));
        Assert.Equal(3, MainMenu.CurrentLevel);
        // bike1 starts from 4 lives, and the 3 saved lives are added to that.
        Assert.Equal(4 + 3, MainMenu.Currentlives);
        Play("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Shown("level3"));
        Assert.True(Shown("bike1"));
    }

    [Fact]
    public void M4_TheMenuInterstitialShowsOnceUnlessALevelWasCompleted()
    {
        Start();
        // The first Level1 press shows the interstitial. After going home from the paused level, a
        // second press does not, until isAdmobinMenu is set.
        Play("press career; press Level1; wait 0.2; key Escape; press home");
        Assert.DoesNotContain("ShowInterstitail", Play("press Level1"));
        GamePlayDesign.isAdmobinMenu = true;
        Assert.Contains("ShowInterstitail", Play("press Level1"));
    }

    [Fact]
    public void M5_GarageBrowsesBuysAndSelects()
    {
        Start(null, "coins 6000");
        // From the first bike, prevB wraps to bike2, priced at 10000, which the 6000 coins cannot
        // cover.
        Play("press garage; press prevB");
        Assert.True(Shown("garageBike2"));
        Assert.Equal("10000", TextOf("price"));
        Assert.False(Interactable("select"));

        // The failed buy shows NoCoins and LockedText for under a second and spends nothing.
        Play("press buy");
        Assert.True(Shown("NoCoins"));
        Assert.True(Shown("LockedText"));
        Assert.Equal(6000, PlayerPrefs.GetInt("coins"));
        Play("wait 1");
        Assert.False(Shown("NoCoins"));
        Assert.False(Shown("LockedText"));

        // bike1 costs 5000, so 6000 coins drop to 1000; the bike is saved as owned and the buy
        // button hides.
        Play("press prevB; press buy");
        Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("bike1"));
        Assert.False(Shown("buy"));
        Play("press select");
        Assert.Equal(1, PlayerPrefs.GetInt("bikes"));
        Assert.Equal(1, MainMenu.CurrentBike);
        // With no saved lives, selecting bike1 gives its base of 4.
        Assert.Equal(4, MainMenu.Currentlives);
        Assert.True(Shown("NewGamePanel"));
    }

    [Fact]
    public void M5_NextWrapsFromTheLastBikeAndTheOtherBikesGetEightLives()
    {
        // From bike1, nextB reaches bike2, which is already owned, so select is enabled and buy is
        // hidden. Selecting it gives 8 plus the 1 saved life.
        Start(null, "bikes 1; bike1 1; bike2 1; lives 1");
        Play("press garage; press nextB");
        Assert.True(Interactable("select"));
        Assert.False(Shown("buy"));
        Play("press select");
        Assert.Equal(8 + 1, MainMenu.Currentlives);
        // The garage reopens on bike2, so nextB wraps to bike0.
        Play("press garage; press nextB");
        Assert.True(Shown("garageBike0"));
        Assert.True(Shown("bikeCard0"));
    }

    [Fact]
    public void M6_SettingsToggleTheMusicAndTheControl()
    {
        Start();
        var output = Play("press setting");
        Assert.Contains("[ads] showBanner", output);
        Assert.Contains("[ads] showNativeAds large", output);
        // Music starts unmuted, so one press pauses the listener and saves 1.
        Play("press music");
        Assert.True(AudioListener.pause);
        Assert.Equal(1, PlayerPrefs.GetInt("music"));
        Play("press Gravity");
        Assert.Equal("true", PlayerPrefs.GetString("control"));
        Assert.True(MainMenu.isAcceleormeter);
        Assert.True(Menu.ControlImage[1].activeSelf);
        Assert.False(Interactable("Gravity"));

        // After a restart the first press flips the saved mode.
        Host.Start("MainMenu");
        // With 1 saved, the music press unpauses. Handle saves "false" and shows the first control
        // image.
        Play("press setting; press music; press Handle");
        Assert.False(AudioListener.pause);
        Assert.Equal("false", PlayerPrefs.GetString("control"));
        Assert.False(MainMenu.isAcceleormeter);
        Assert.True(Menu.ControlImage[0].activeSelf);
    }

    [Fact]
    public void M7_BackFromTheMainPanelOpensTheQuitPanelAndItsAd()
    {
        Start();
        // The quit ad is not printed on the key press itself but 0.2 s later.
        Assert.DoesNotContain("QuitAD", Play("key Escape"));
        Assert.True(Shown("QuitPanel"));
        Assert.Contains("[ads] QuitAD", Play("wait 0.2"));
    }

    [Fact]
    public void M7_EachPanelGoesBackToTheMainPanel()
    {
        Start();
        // Each back press returns to NewGamePanel and clears backText, which career had set to
        // LEVELS.
        foreach (var panel in new[] { "garage", "career", "setting", "quit" })
        {
            Play("press " + panel + "; press back");
            Assert.True(Shown("NewGamePanel"), panel);
            Assert.Equal("", TextOf("backText"));
        }
        Assert.False(Shown("QuitPanel"));
    }

    [Fact]
    public void M8_QuitOpensTheQuitPanelAndQuitYesEndsTheProgram()
    {
        Start();
        Play("press quit");
        Assert.True(Shown("QuitPanel"));
        Assert.False(Shown("NewGamePanel"));
        // quitYes is seen only through Application.quitRequested, which Start clears before every
        // test.
        Play("press quitYes");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void M9_ARewardedVideoGivesCoinsASecondLater()
    {
        Start(null, "coins 50");
        // The reward is delayed: the coin text stays at 50, then 100 is added after a second and
        // GetReward is saved as "false".
        Play("press reward");
        Assert.Equal("50", TextOf("coins"));
        Play("wait 1");
        Assert.Equal("150", TextOf("coins"));
        Assert.Equal("false", PlayerPrefs.GetString("GetReward"));

        // With no video loaded, the press shows VideoFail, and closing it leaves the coins at 150.
        AdsManager.videoLoaded = false;
        Play("press reward");
        Assert.True(Shown("VideoFail"));
        Play("wait 1; press close");
        Assert.False(Shown("VideoFail"));
        Assert.Equal(150, PlayerPrefs.GetInt("coins"));
    }

    [Fact]
    public void M10_ShareMoreGamesAndRateUsOpenTheirAddresses()
    {
        Start();
        Assert.Contains("[share] ", Play("press share"));
        // Each button is recognised by the store address prefix it prints.
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=", Play("press more"));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Play("press rateUs"));
    }

    [Fact]
    public void M11_SetLivesRefreshesTheLivesFromThePrefs()
    {
        Start();
        // The pref is changed outside the menu, so only pressing lives brings the text and
        // ReusableLives up to 5.
        PlayerPrefs.SetInt("lives", 5);
        Play("press lives");
        Assert.Equal("5 Lives", TextOf("lives"));
        Assert.Equal(5, MainMenu.ReusableLives);
    }
}
