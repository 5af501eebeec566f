/*
 * Plays level 3, the race, and checks the three-second start, lap counting at the finish line, the
 * result screen by position, car health, the dead zone and the destruction of the enemy car. Lap
 * counting depends on the finish line and a checkpoint taking turns. A player crossing hides the
 * line and shows the checkpoint, and about a second later the line returns. TwoLaps starts after
 * the countdown and crosses twice, with a gap long enough for the line to come back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The race, level 3.
/// </summary>
public class RaceTests : Play
{
    static readonly string[] TwoLaps = { "wait 3.1", "touch PlayerCar FinishLine", "wait 1.1", "touch PlayerCar FinishLine", "wait 1" };

    [Fact]
    public void Race_starts_after_three_seconds_and_shows_its_counters()
    {
        Load(3);
        PlayerPrefs.SetInt("Ranks", 250);
        // Values set before the start must already appear in the counters at 2.9 s, while the cars
        // are still held.
        Run("set GameManagerRacing.Zposition 1", "set GameManagerRacing.missileLimitInManager 4", "wait 2.9");
        Assert.True(Shown("PlayerCar"));
        Assert.False(Script<RCC_CarControllerV3>("PlayerCar").canControl);
        Assert.Equal(RCC_Settings.BehaviorType.Racing, RCC_Settings.Instance.behaviorType);
        Assert.Equal("2", Text("NumberOfCarText"));
        Assert.Equal("250", Text("PointsText"));
        Assert.Equal("4", Text("MissileLimitInM"));
        Assert.Equal("1", Text("ZPositionText"));

        Run("wait 0.2");
        Assert.True(Script<RCC_CarControllerV3>("PlayerCar").canControl);
        Assert.True(Script<RCC_CarControllerV3>("AICar").canControl);
        Assert.Equal(3.02f, Stats.startTime, 0.01f);
    }

    [Fact]
    public void Player_crossings_count_laps_and_ai_crossings_do_not()
    {
        // The first player crossing counts a lap and moves currentLaps to 2. An immediate second
        // crossing is ignored while the line is hidden.
        Load(3, "wait 3.1", "touch PlayerCar FinishLine");
        var line = Script<FinishLineTriggerAtivation>("FinishLine");
        Assert.Equal(2, line.currentLaps);
        Assert.False(Shown("FinishLine"));
        Assert.True(Shown("Checkpoint"));
        Run("touch PlayerCar FinishLine");
        Assert.Equal(2, line.currentLaps);

        Run("wait 1.1");
        Assert.True(Shown("FinishLine"));
        Assert.False(Shown("Checkpoint"));
        // An AI crossing shows the checkpoint again but counts no lap and does not end the race.
        // The next player crossing then sets gameState 3.
        Run("touch AICar FinishLine");
        Assert.True(Shown("Checkpoint"));
        Assert.True(Shown("FinishLine"));
        Assert.Equal(2, line.currentLaps);
        Assert.Equal(0, Stats.gameState);

        Run("touch PlayerCar FinishLine");
        Assert.Equal(3, Stats.gameState);
    }

    /// <summary>
    /// Position 1 pays 600 (100 to 700), counts the level and shows the next-level button. Position
    /// 2 pays 300 (100 to 400) and requests the game-over ad.
    /// </summary>
    [Theory]
    [InlineData(1, 700, "ShowAdsLevelComplete", 4)]
    [InlineData(2, 400, "ShowAdsGameOver", 0)]
    public void Race_result_pays_once_by_position(int position, int ranks, string ad, int completed)
    {
        Load(3);
        PlayerPrefs.SetInt("Ranks", 100);
        Run("set GameManagerRacing.Zposition " + position);
        Run(TwoLaps);
        Assert.Equal(ranks, PlayerPrefs.GetInt("Ranks"));
        Assert.Equal(1, Printed("ad request: " + ad));
        Assert.Equal(completed, PlayerPrefs.GetInt("CompletedLevelsRacingGame"));
        Assert.Equal(position < 2, Shown("NextlevelButton"));
        Assert.True(Shown("secondaryCanvas"));
        Assert.False(Shown("laps"));
        Assert.False(Script<RCC_CarControllerV3>("PlayerCar").canControl);
        Assert.Equal(0, Time.timeScale);
        // The last field is the fractional part in hundredths, so a race of 1.25 s gives 0.25 *
        // 100, shown as Time : 0 : 1 : 25.
        float race = Time.timeSinceLevelLoad - Stats.startTime;
        Assert.Equal("Time : 0 : 1 : " + Mathf.FloorToInt(race % 1 * 100), Text("timeTaken"));
    }

    [Fact]
    public void Bullets_and_missiles_take_car_health_down_to_the_minimum()
    {
        Load(3, "wait 0.1", "touch PlayerCar Bullet", "wait 0.02");
        var health = Script<DeathScriptRacing>("PlayerCar");
        // A bullet takes 20 and a missile takes 40, and the health bar's width follows curHealth
        // one to one.
        Assert.Equal(80, health.curHealth);
        Assert.Equal(new Vector2(80, 20), Script<RectTransform>("HealthrectImage").sizeDelta);
        Assert.Contains("vibrate", Run("touch PlayerCar Missile", "wait 0.02"));
        Assert.Equal(40, health.curHealth);
        Assert.Equal(0, Stats.gameState);

        // From 40, a bullet and a missile would reach -20, but health stops at 0 and the race ends
        // with gameState 3.
        Run("touch PlayerCar Bullet", "touch PlayerCar Missile", "wait 0.04");
        Assert.Equal(0, health.curHealth);
        Assert.Equal(new Vector2(0, 20), Script<RectTransform>("HealthrectImage").sizeDelta);
        Assert.Equal(3, Stats.gameState);
    }

    [Fact]
    public void Dead_zone_ends_the_race()
    {
        Load(3, "wait 0.1", "touch PlayerCar DeadZone", "wait 0.02");
        Assert.Equal(3, Stats.gameState);
        Assert.True(Shown("secondaryCanvas"));
    }

    [Fact]
    public void Enemy_car_is_destroyed_at_twenty_hits()
    {
        // totalEnemy starts at 2, so the destroyed car can be seen taking it down to 1.
        Load(3, "set Communicator.totalEnemy 2", "set EnemyCar.canControl true", "wait 0.1");
        float full = Obj("greenBar").transform.localScale.x;
        Run("touch EnemyCar Bullet", "wait 0.04");
        var enemy = Script<EnemyHealthBar>("EnemyCar");
        Assert.Equal(1, enemy.PlayerHit);
        Assert.True(Obj("greenBar").transform.localScale.x < full);
        // A player missile counts as two hits, so PlayerHit goes from 1 to 3.
        Run("touch EnemyCar PMissile");
        Assert.Equal(3, enemy.PlayerHit);

        // Nine more missiles bring the hits to 21, past 20, which destroys the car, and the
        // destroy sound is printed only once.
        Run(Enumerable.Repeat("touch EnemyCar PMissile", 9).Append("wait 0.1").ToArray());
        Assert.True(Shown("DestroyExplosion"));
        Assert.True(Shown("FireExplosion"));
        Assert.False(Shown("guns"));
        Assert.False(Shown("greenBar"));
        Assert.Equal(1, Printed("sound DestroyVoice"));
        Assert.DoesNotContain(Engine.scene, g => g.name == "targetMark");
        Assert.False(Script<RCC_CarControllerV3>("EnemyCar").canControl);
        Assert.Equal(1, Stats.totalEnemy);
    }
}
