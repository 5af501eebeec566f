using UnityEngine;
using Xunit;

/// <summary>
/// The on-foot mission, level 2.
/// </summary>
public class MissionTests : Play
{
    [Fact]
    public void Mission_starts_with_time_running_and_the_level_saved()
    {
        Load(2, "wait 1");
        Assert.Equal(0, Stats.gameState);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("last"));
        Assert.Equal(2, PlayerPrefs.GetInt("lastloadedLevel"));
        Assert.True(Shown("controlsCanvas"));
        Assert.False(Shown("SafeHouse"));
        Assert.StartsWith("Time : 4 : 5", Text("timeElapsed"));
    }
}
