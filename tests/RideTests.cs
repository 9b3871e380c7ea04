/*
 * Checks a level in play. Most tests enter through Ride, which saves the previous level as
 * completed, presses career, switches page past level 15, presses the level button and waits 4 s
 * for the countdown. Commands then advance time, press buttons, tilt, and fire enter, exit and hit
 * events between named objects. Results are read from world x positions, the tagged bike's
 * Rigidbody, texts, materials, prefs, the level's statics and the printed ads and sound lines.
 */
using UnityEngine;
using Xunit;

public class RideTests : Game
{
    /// <summary>
    /// This is read on each use, so after a reload it refers to the new level.
    /// </summary>
    static GamePlayDesign Level => GamePlayDesign.Instance;
    /// <summary>
    /// Transform adds each parent's offset, so this returns the world x.
    /// </summary>
    static float X(string name) => GameObject.Find(name).transform.position.x;

    [Fact]
    public void G1_LevelStartSetsUpTrackBikeLivesAndRider()
    {
        // bike2 gives 8 lives plus the 1 saved, which shows as 9 both in "x 9" and in the lives
        // text.
        Ride(9, "lives 1; bikes 2; bike2 1");
        Assert.True(Shown("floor0"));
        Assert.False(Shown("Fog"));
        Assert.False(Shown("Snow"));
        Assert.True(Shown("level9"));
        // The bike has no parent and stands at the start, x -47.
        Assert.Null(GameObject.Find("bike2").transform.parent);
        Assert.Equal(-47, X("bike2"));
        Assert.Equal("x 9", TextOf("livesX"));
        Assert.Equal("9", Level.lives[0].text);
        // With lives left, the first button of the pair is active and the second is not.
        Assert.True(Level.ContAndrewardVideoButton[0].activeSelf);
        Assert.False(Level.ContAndrewardVideoButton[1].activeSelf);
    }

    [Fact]
    public void G1_OddLevelsKeepTheSnowyFloor()
    {
        // Level 3 shows floor1 and Snow, whereas level 9 above showed floor0 with neither Fog nor
        // Snow.
        Ride(3);
        Assert.True(Shown("floor1"));
        Assert.False(Shown("floor0"));
        Assert.True(Shown("Snow"));
    }

    [Fact]
    public void G2_CountdownThenTheRaceClockRunsUntilTheFinish()
    {
        Start();
        // The countdown reads 3, 2 and 1 at 0.2, 1.2 and 2.2 s. It shows GO! at 2.8 s with the HUD
        // still hidden. By 3.4 s the text is gone, the signal is green and the HUD is up.
        Play("press career; press Level1; wait 0.2");
        Assert.Equal("3", TextOf("TimerText"));
        Play("wait 1");
        Assert.Equal("2", TextOf("TimerText"));
        Play("wait 1");
        Assert.Equal("1", TextOf("TimerText"));
        Play("wait 0.6");
        Assert.Equal("GO!", TextOf("TimerText"));
        Assert.False(Shown("HUD"));
        Play("wait 0.6");
        Assert.False(Shown("TimerText"));
        Assert.Equal("SignalLightGreen", GameObject.Find("FSignal").GetComponent<Renderer>().material.name);
        Assert.True(Shown("HUD"));

        // 65.5 s later the clock reads 01:05 and timeS holds the 65 whole seconds. After the
        // finish trigger, timeS stays 65 through 3 more seconds.
        Play("wait 65.5");
        Assert.Equal("01:05", TextOf("clock"));
        Assert.Equal(65, GamePlayDesign.timeS);
        Play("enter finish BikeBody; wait 3");
        Assert.Equal(65, GamePlayDesign.timeS);
    }

    [Fact]
    public void G3_PauseFreezesTimeAndResumeUndoesIt()
    {
        Ride();
        var output = Play("press pause");
        Assert.Contains("[ads] showBanner", output);
        Assert.False(Shown("HUD"));
        Assert.True(Shown("LevelPausePanel"));
        Assert.Contains("[ads] PauseAD", Play("wait 0.2"));
        // Scaled time is checked after the delayed pause ad; Escape then toggles the pause off
        // again.
        Assert.Equal(0, Time.timeScale);

        Play("key Escape");
        Assert.True(Shown("HUD"));
        Assert.False(Shown("LevelPausePanel"));
        Assert.Equal(1, Time.timeScale);
        Play("key Escape; wait 0.2; press resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("LevelPausePanel"));
        // A second Escape 0.05 s later resumes before the 0.2 s delay, so the pause ad never
        // prints.
        var quick = Play("key Escape; wait 0.05; key Escape; wait 0.5");
        Assert.Equal(1, Time.timeScale);
        Assert.DoesNotContain("PauseAD", quick);
    }

    [Fact]
    public void G4_TheButtonsAndTheTiltDriveTheBike()
    {
        Ride();
        // One second of acceleration passes 15 speed and carries the body past -40 from its -47
        // start. Half a second of braking then more than halves the speed.
        Play("press acc true; wait 1");
        Assert.True(Bike.velocity.x > 15);
        Assert.True(X("BikeBody") > -40);
        float speed = Bike.velocity.x;
        Play("press acc false; press brake true; wait 0.5");
        Assert.True(Bike.velocity.x < speed / 2);
        Play("press brake false; press jump; press nitro");
        // jump sets the upward speed to 8, compared to one decimal place, and nitro keeps the
        // forward speed above 14.
        Assert.Equal(8, Bike.velocity.y, 1);
        Assert.True(Bike.velocity.x > 14);
        speed = Bike.velocity.x;
        Play("press left true; wait 0.5");
        Assert.True(Bike.velocity.x < speed);

        Play("press left false");
        // With the tilt flag set directly, a tilt of 1 speeds the bike up instead of the buttons.
        MainMenu.isAcceleormeter = true;
        speed = Bike.velocity.x;
        Play("tilt 1; wait 0.5");
        Assert.True(Bike.velocity.x > speed);

        // After a landmine, holding acc leaves the forward speed at 0.
        Play("enter landmine OurPlayer; press acc true; wait 0.5");
        Assert.Equal(0, Bike.velocity.x);
    }

    [Fact]
    public void G5_FansPipesLooseGroundAndStars()
    {
        Ride();
        Play("enter fan \"front wheel\"; wait 0.5");
        Assert.True(Bike.velocity.y > 25);
        Play("press acc true; exit fan \"front wheel\"");
        float speed = Bike.velocity.x;
        // fan2 on the rear wheel cuts the forward speed by more than 9 at once.
        Play("enter fan2 \"rear wheel\"");
        Assert.True(Bike.velocity.x < speed - 9);

        // The front wheel's exit leaves pipeTranMat; only the rear wheel's exit restores
        // pipeOrigMat.
        Play("enter pipe \"front wheel\"; exit pipe \"front wheel\"");
        Assert.Equal("pipeTranMat", GameObject.Find("pipe").GetComponent<Renderer>().material.name);
        Play("exit pipe \"rear wheel\"");
        Assert.Equal("pipeOrigMat", GameObject.Find("pipe").GetComponent<Renderer>().material.name);

        var ground = GameObject.Find("looseGround").GetComponent<Rigidbody>();
        // The loose ground stays frozen 0.3 s after the hit and is freed with no drag by 0.4 s. It
        // drops below y -1 within a second and is gone after another.
        Play("hit \"rear wheel\" looseGround; wait 0.3");
        Assert.Equal(RigidbodyConstraints.FreezeAll, ground.constraints);
        Play("wait 0.1");
        Assert.Equal(RigidbodyConstraints.None, ground.constraints);
        Assert.Equal(0, ground.drag);
        Play("wait 1");
        Assert.True(ground.transform.position.y < -1);
        Play("wait 1");
        Assert.False(Shown("looseGround"));

        // star2 sets isStar[1], since the index is the star number minus one. It also raises the
        // count to 1 and hides the star.
        var output = Play("enter star2 \"rear wheel\"");
        Assert.Contains("play starSound", output);
        Assert.Contains("[particles] play CoinSmoke", output);
        Assert.True(GamePlayDesign.isStar[1]);
        Assert.Equal(1, BodyTrigger.Star);
        Assert.False(Shown("star2"));
    }

    [Fact]
    public void G6_TheMiniMapFollowsTheRiderAndHidesCollectedStars()
    {
        Ride();
        // The star markers start at x 50 and x 400.
        Assert.Equal(50, X("star1Marker"));
        Assert.Equal(400, X("star3Marker"));
        Play("press acc true; wait 1");
        Assert.Equal(X("BikeBody"), X("riderMarker"));
        // Collecting star1 hides only its own marker.
        Play("enter star1 \"rear wheel\"; wait 0.1");
        Assert.False(Shown("star1Marker"));
        Assert.True(Shown("star2Marker"));
    }

    [Fact]
    public void G7_ContinueRestartsAtTheCheckpointWithTheStarsKept()
    {
        Ride();
        Play("enter star1 \"front wheel\"; enter checkpoint BikeBody");
        Assert.True(GamePlayDesign.isCheckPointCollected);
        // The crash is followed by a 0.5 s wait for the fail panel. Continue then puts the body at
        // the checkpoint's x of 100 and keeps the star.
        Play("hit BikeBody ground; wait 0.5; press continue; wait 0.1");
        Assert.Equal(100, X("BikeBody"));
        Assert.Equal(1, BodyTrigger.Star);
        Assert.False(Shown("star1"));
        Assert.False(Shown("star1Marker"));
        Assert.True(Shown("star2Marker"));
    }

    [Fact]
    public void G7_WithoutACheckpointContinueStartsOverAndClearsTheStars()
    {
        Ride();
        // With no checkpoint, continue returns to -47, resets the star count and shows the marker
        // again.
        Play("enter star1 \"front wheel\"; hit BikeBody ground; wait 0.5; press continue");
        Assert.Equal(-47, X("BikeBody"));
        Assert.Equal(0, BodyTrigger.Star);
        Assert.True(Shown("star1Marker"));
    }

    [Fact]
    public void G8_ALandmineCrashesTheBikeAndTheFailPanelFollows()
    {
        Ride();
        var output = Play("enter landmine OurPlayer; enter landmine OurPlayer");
        Assert.True(Motorcycle_Controller.crash);
        Assert.True(Shown("explosion"));
        // The mine sound must appear once, so exactly one piece after the first.
        Assert.Single(output.Split("play mineSound"), s => s != output.Split("play mineSound")[0]);
        Assert.False(Shown("HUD"));
        // The mine is gone by 0.25 s, but the fail panel and its ad come only by 0.65 s.
        Play("wait 0.25");
        Assert.False(Shown("mine"));
        Assert.False(Shown("LevelFailPanel"));
        Assert.Contains("[ads] LevelFailAd", Play("wait 0.4"));
        Assert.True(Shown("LevelFailPanel"));
    }

    [Fact]
    public void G8_TheBodyHittingTheGroundCrashesOnce()
    {
        Ride();
        var output = Play("hit BikeBody ground; hit BikeBody ground");
        Assert.True(Motorcycle_Controller.crash);
        // Two ground hits print CrowdSound only once.
        Assert.Single(output.Split("CrowdSound"), s => s != output.Split("CrowdSound")[0]);
        // After a crash, the finish still leads to the fail panel and not the complete panel.
        Play("enter finish BikeBody; wait 2.5");
        Assert.True(Shown("LevelFailPanel"));
        Assert.False(Shown("LevelCompletePanel"));
    }

    [Fact]
    public void G9_FinishSavesTheStarsUnlocksTheNextLevelAndShowsTheCompletePanel()
    {
        // Ride(2) saves levels 1. Stars 1 and 3 are saved as 2 under star1, level 2's key, and
        // levels rises to 2, unlocking Level3 only.
        Ride(2);
        Play("enter star1 \"rear wheel\"; enter star3 \"rear wheel\"");
        Assert.Contains("play at point CrowdSound", Play("enter finish BikeBody"));
        Assert.True(BodyTrigger.finish);
        Assert.Equal(2, PlayerPrefs.GetInt("star1"));
        Assert.Equal(2, PlayerPrefs.GetInt("levels"));
        // The complete panel and its ad appear between 1.9 and 2.1 s after the finish.
        Play("wait 1.9");
        Assert.False(Shown("LevelCompletePanel"));
        Assert.Contains("[ads] LevelCompleteAD", Play("wait 0.2"));
        Assert.True(Shown("LevelCompletePanel"));

        Play("press next");
        Assert.True(Shown("LevelSelctionPanel"));
        Assert.True(Interactable("Level3"));
        Assert.False(Interactable("Level4"));
    }

    [Fact]
    public void G9_BestStarsAndUnlockedLevelsAreNeverLowered()
    {
        // One star does not overwrite a saved 3, and levels stays at 5.
        Ride(2, "levels 5; star1 3");
        Play("enter star1 \"rear wheel\"; enter finish BikeBody");
        Assert.Equal(3, PlayerPrefs.GetInt("star1"));
        Assert.Equal(5, PlayerPrefs.GetInt("levels"));
    }

    [Fact]
    public void G9_TheLastLevelUnlocksNothingPastIt()
    {
        // Ride(30) saves levels 29. Finishing level 2 raised levels to 2, but finishing level 30
        // leaves it at 29.
        Ride(30);
        Play("enter finish BikeBody");
        Assert.Equal(29, PlayerPrefs.GetInt("levels"));
        Play("wait 2.2; press next; press Lback");
        Assert.True(Interactable("Level30"));
    }

    [Fact]
    public void G10_ContinueRestartHomeAndClose()
    {
        Ride(1, "lives 1");
        // This level starts with 3 lives here, so one continue at the checkpoint leaves 2.
        Play("enter star1 \"rear wheel\"; enter checkpoint BikeBody; hit BikeBody ground; wait 0.5; press continue");
        Assert.Equal(2, MainMenu.Currentlives);
        Assert.Equal("2", Level.lives[0].text);

        // Restart after a crash costs no life, clears the star count and flags, and returns to
        // -47.
        Play("wait 4; hit BikeBody ground; wait 0.5; press restart");
        Assert.Equal(2, MainMenu.Currentlives);
        Assert.Equal(0, BodyTrigger.Star);
        Assert.False(GamePlayDesign.isStar[0]);
        Assert.Equal(-47, X("BikeBody"));

        // Home from the pause panel loads scene 0, resets the time scale to 1 and opens the level
        // list.
        Play("wait 4; key Escape; wait 0.2; press home");
        Assert.Equal(0, Application.loadedLevel);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("LevelSelctionPanel"));
    }

    [Fact]
    public void G11_OutOfLivesAVideoGivesALifeOrThePopupShows()
    {
        Ride(1, "lives 1");
        // Three crash-and-continue rounds use up all 3 lives, and the 0 is saved too.
        for (int lives = 3; lives > 0; lives--)
            Play("wait 4; hit BikeBody ground; wait 0.5; press continue");
        Assert.Equal(0, MainMenu.Currentlives);
        Assert.Equal(0, PlayerPrefs.GetInt("lives"));
        Assert.Equal("0", Level.lives[0].text);
        Assert.Equal("x 1", Level.lives[1].text);
        // A crash with no lives left hides continue.
        Play("wait 4; hit BikeBody ground; wait 0.5");
        Assert.False(Shown("continue"));

        AdsManager.videoLoaded = false;
        Play("press video");
        Assert.True(Shown("VideoFail"));
        Play("press close");
        Assert.False(Shown("VideoFail"));

        AdsManager.videoLoaded = true;
        // With a video loaded, the press grants one saved life and swaps the video button for
        // continue within 0.1 s.
        Play("press video; wait 0.1");
        Assert.Equal(1, MainMenu.Currentlives);
        Assert.Equal(1, PlayerPrefs.GetInt("lives"));
        Assert.True(Shown("continue"));
        Assert.False(Shown("video"));
    }

    [Fact]
    public void G12_InappRewardSavesTenLivesAndReloadsTheLevel()
    {
        Ride();
        // InappReward saves 10 lives at once. 0.1 s later the reloaded level shows them and its
        // countdown is back at 3.
        Level.InappReward();
        Assert.Equal(10, PlayerPrefs.GetInt("lives"));
        Play("wait 0.1");
        Assert.Equal("10", Level.lives[0].text);
        Assert.Equal("3", TextOf("TimerText"));
    }

    [Fact]
    public void G13_HoldingBHidesTheHud()
    {
        Ride();
        // The B key hides the HUD.
        Play("key B");
        Assert.False(Shown("HUD"));
    }
}
