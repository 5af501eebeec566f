/*
 * Runs the mission, race and parking levels (2, 3 and 4) through the same text commands a player
 * would type, then checks the scene, Time and the printed output. The checks cover pause freezing
 * the clock under the menu, stars following the time left, the clock printing minutes and seconds,
 * and level buttons reloading with fresh shared state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What the three managers share: pause and the level buttons.
/// </summary>
public class ManagerTests : Play
{
    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void Pause_stops_time_under_the_menu_until_resume(int level)
    {
        Load(level, "wait 0.5", "click Pause", "wait 0.1");
        Assert.Equal(1, Printed("ad request: ShowAdmobInterstitial"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("pauseMenu"));
        Assert.DoesNotContain(Engine.scene, g => g.name == "pwrBar1" && g.activeSelf);
        float paused = Time.timeSinceLevelLoad;
        // At timeScale 0 each frame adds no time, so a second of frames leaves the clock
        // unchanged.
        Run("wait 1");
        Assert.Equal(paused, Time.timeSinceLevelLoad);

        Run("click Resume", "wait 1");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("pauseMenu"));
        Assert.True(Time.timeSinceLevelLoad > paused);
        // Only the mission's health bars come back after resume.
        Assert.Equal(level == 2, Engine.scene.Any(g => g.name == "pwrBar1" && g.activeSelf));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    public void Pause_opens_the_menu_without_an_ads_object(int level)
    {
        Load(level);
        // Once hidden, the ads object gets no messages and is not found by name or tag, so pause
        // has to work without it.
        Obj("Ads").SetActive(false);
        Run("wait 0.5", "click Pause", "wait 0.1");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("pauseMenu"));
    }

    [Theory]
    [InlineData(2, "GameManager", 250, "missionStars3")]
    [InlineData(2, "GameManager", 150, "missionStars2")]
    [InlineData(2, "GameManager", 30, "missionStars1")]
    [InlineData(4, "GameManager_CarParking", 150, "missionStars3")]
    [InlineData(4, "GameManager_CarParking", 90, "missionStars2")]
    [InlineData(4, "GameManager_CarParking", 30, "missionStars1")]
    public void Stars_go_by_the_time_left(int level, string manager, int timeLeft, string stars)
    {
        Load(level, "wait 0.1", "set " + manager + ".missiontime " + timeLeft);
        Run(level == 2 ? "set Communicator.missioncomplete true" : "set GameManager_CarParking.CheckPointInGame 2", "wait 0.1");
        for (int i = 0; i <= 3; i++)
        {
            // Exactly one of missionStars0 to missionStars3 must be shown.
            Assert.Equal(stars == "missionStars" + i, Shown("missionStars" + i));
        }
    }

    [Theory]
    [InlineData(2, "GameManager")]
    [InlineData(4, "GameManager_CarParking")]
    public void Clock_shows_whole_seconds_below_sixty(int level, string manager)
    {
        Load(level, "set " + manager + ".timeLimit 120", "wait 0.4");
        // 0.4 s is 20 frames, so 120 s less under a second shows as 1 : 59.
        Assert.Equal("Time : 1 : 59", Text("timeElapsed"));
    }

    [Theory]
    [InlineData(2, "RestartPressed", 2)]
    [InlineData(2, "NextLevelPressed", 3)]
    [InlineData(2, "MainMenuPressed", 1)]
    [InlineData(3, "Restart", 3)]
    [InlineData(3, "MainMenu", 1)]
    [InlineData(4, "RestartPressed", 4)]
    [InlineData(4, "NextLevelPressed", 5)]
    public void Level_buttons_load_their_level_with_fresh_state(int level, string button, int loaded)
    {
        Load(level, "wait 0.5", "set Communicator.gameState 5");
        var old = Stats;
        // One 0.02 s frame is enough, since LoadLevel takes effect at the frame's end; the new
        // state must be another object, with gameState back to 0.
        Assert.Contains("level " + loaded, Run("click " + button, "wait 0.02"));
        Assert.Equal(loaded, Application.loadedLevel);
        Assert.NotSame(old, Stats);
        Assert.Equal(0, Stats.gameState);
    }
}
