/*
 * Drives the loading screens by advancing host time with wait commands and reading the slider
 * through Bar. L1 times the splash scene, and L2 and L3 time the level and menu loaders opened
 * from scene2.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoadingTests : Game
{
    /// <summary>
    /// Bar looks up the slider again on each read. It throws if no active object named slider
    /// remains.
    /// </summary>
    static float Bar => GameObject.Find("slider").GetComponent<Slider>().value;

    [Fact]
    public void L1_TheSplashLoadsTheRideNineSecondsLater()
    {
        Start("Splash");
        Play("wait 8.9");
        Assert.Equal(0, Bar);
        Play("wait 0.15");
        float bar = Bar;
        Play("wait 0.02");
        // At 9.05 s the bar must have begun, at 0.1 or more, and still be rising: 0.02 s later it
        // is at least 0.05 higher.
        Assert.InRange(bar, 0.1f, Bar - 0.05f);
        Play("wait 0.2");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void L2_PassLoadingLevelFillsTheBarSetsTheLevelAndHides()
    {
        Start("scene2");
        Play("press loadLevel 7; wait 1.5");
        Assert.InRange(Bar, 0.4f, 0.6f);
        Play("wait 1.9");
        Assert.Equal(7, MainMenu.CurrentLevel);
        Assert.False(Shown("LoadingPanel"));

        Start("scene2");
        Play("press loadLevel 11; wait 3.5");
        // After the same kind of wait, level 11 leaves CurrentLevel at its start value of 1, while
        // level 7 set it.
        Assert.Equal(1, MainMenu.CurrentLevel);
    }

    [Fact]
    public void L3_LoadingMenuFillsTheBarThenOpensTheMenu()
    {
        Start("scene2");
        Play("press loadMenu; wait 1");
        Assert.InRange(Bar, 0.5f, 0.7f);
        Play("wait 0.8");
        Assert.Equal(0, Application.loadedLevel);
    }
}
