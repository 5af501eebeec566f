/*
 * Plays level 4, the parking level, and checks the car set-up, the countdown, completion by
 * parking or by checkpoints, and failure by crashes or by time. Parking is detected through two
 * trigger pairs, the car's front and rear colliders against the spot's front and rear colliders.
 * Communicator.carVelocity decides whether a trigger counts.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Car parking, level 4.
/// </summary>
public class ParkingTests : Play
{
    [Fact]
    public void Parking_starts_with_the_selected_car_and_the_countdown()
    {
        // 1.7 s after load the clock reads 2:58, which fits a countdown from three minutes, and
        // the checkpoint counter starts at 0 of 2.
        Load(4, "set GameManager_CarParking.CheckPointInGame 1", "wait 1.7");
        Assert.True(Shown("ParkingCar"));
        Assert.False(Shown("ParkingCar2"));
        Assert.True(Script<RCC_CarControllerV3>("ParkingCar").canControl);
        Assert.Equal(RCC_Settings.BehaviorType.Simulator, RCC_Settings.Instance.behaviorType);
        Assert.Equal("0", Text("CheckPointText"));
        Assert.Equal("2", Text("CheckPointTotal"));
        Assert.Equal("Time : 2 : 58", Text("timeElapsed"));
        Assert.Equal(4, PlayerPrefs.GetInt("last"));
    }

    [Fact]
    public void Parking_slowly_in_the_spot_completes_the_level_once()
    {
        Load(4);
        PlayerPrefs.SetInt("Ranks", 50);
        // A speed of 4 is slow enough. Both triggers are touched before the wait, and the
        // completion vibration appears during the following second.
        Run("wait 0.1", "set Communicator.carVelocity 4", "touch FrontCarCollider FrontCollider", "touch RearCarCollider RearCollider");
        Assert.Contains("vibrate", Run("wait 1"));
        Assert.Equal(4, Stats.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("missionCompletedText"));
        Assert.True(Shown("NextlevelButton"));
        Assert.True(Shown("missionStars3"));
        // CompletedLevels becomes 5 after level 4, and Ranks goes from 50 to 450, a single payout
        // of 400.
        Assert.Equal(5, PlayerPrefs.GetInt("CompletedLevels"));
        Assert.Equal(450, PlayerPrefs.GetInt("Ranks"));
        Assert.Equal(1, Printed("ad request: ShowAdsLevelComplete"));
    }

    [Fact]
    public void Entering_the_spot_faster_than_four_does_not_count()
    {
        // At 4.5 neither trigger counts, so the front flag stays false.
        Load(4, "wait 0.1", "set Communicator.carVelocity 4.5", "touch FrontCarCollider FrontCollider", "touch RearCarCollider RearCollider", "wait 0.1");
        Assert.False(GameManager_CarParking.isfrontTriggerCar);
        Assert.False(Shown("missionCompletedText"));

        // The car's front collider touching the spot's rear collider sets no rear flag, so the
        // front flag alone does not complete the level.
        Run("set Communicator.carVelocity 2", "touch FrontCarCollider FrontCollider", "touch FrontCarCollider RearCollider", "wait 0.1");
        Assert.True(GameManager_CarParking.isfrontTriggerCar);
        Assert.False(Shown("missionCompletedText"));

        // Running the clock out and restarting must clear the front flag, so afterwards a matching
        // rear pair alone does not complete the level.
        Run("set GameManager_CarParking.missiontime 0.1", "wait 0.5", "click RestartPressed", "wait 0.1");
        Run("set Communicator.carVelocity 2", "touch RearCarCollider RearCollider", "wait 0.1");
        Assert.False(Shown("missionCompletedText"));
    }

    [Fact]
    public void Reaching_the_checkpoints_completes_the_level()
    {
        // Reaching 2 checkpoints, the total shown at the start, completes the level without
        // parking.
        Load(4, "wait 0.1", "set GameManager_CarParking.CheckPointInGame 2", "wait 0.1");
        Assert.Equal(4, Stats.gameState);
        Assert.True(Shown("missionCompletedText"));
        Assert.Equal("2", Text("CheckPointText"));
    }

    [Fact]
    public void Each_crash_shows_a_damage_icon_and_the_third_fails_the_level()
    {
        Load(4);
        PlayerPrefs.SetInt("Ranks", 50);
        Run("wait 0.1");
        // Each wall touch vibrates and adds one damage icon.
        Assert.Contains("vibrate", Run("touch ParkingCar Wall", "wait 0.02"));
        Assert.True(Shown("damage_1"));
        Assert.False(Shown("damage_2"));
        Run("touch ParkingCar Wall", "wait 0.02");
        Assert.True(Shown("damage_2"));
        Assert.False(Shown("MissionFailedText"));

        // The third crash fails the level, and a fourth touch still counts, so crashCount reaches
        // 4. Ranks goes from 50 to 250, a single payout of 200.
        Run("touch ParkingCar Wall", "wait 0.02", "touch ParkingCar Wall", "wait 1");
        Assert.True(Shown("damage_3"));
        Assert.Equal(4, Stats.crashCount);
        Assert.Equal(5, Stats.gameState);
        Assert.True(Shown("MissionFailedText"));
        Assert.True(Shown("missionStars0"));
        Assert.Equal(250, PlayerPrefs.GetInt("Ranks"));
        Assert.Equal(1, Printed("ad request: ShowAdsGameOver"));
    }

    [Fact]
    public void Running_out_of_time_fails_the_level()
    {
        Load(4, "set GameManager_CarParking.missiontime 0.5", "wait 1");
        Assert.Equal(5, Stats.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("MissionFailedText"));
        // No Ranks is set here and Play clears the prefs, so 200 is the whole failure payout.
        Assert.Equal(200, PlayerPrefs.GetInt("Ranks"));
        Assert.Equal(1, Printed("ad request: ShowAdsGameOver"));
    }
}
