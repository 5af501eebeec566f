/*
 * Plays level 2 through the Play helpers and checks what a player sees: the countdown clock, the
 * kill and score counters, the safe-house hint once the kill goal is met, payouts and stars at the
 * end, player health lost to enemy touches, and enemies chasing the player. Each test starts from
 * the state Play resets, loads the level, drives it with timed commands and reads object
 * visibility, text and stored prefs. Ranks is set right after Load, so each payout can be read as
 * a difference from a known amount.
 */
using UnityEngine;
using UnityEngine.AI;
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
        // StartsWith leaves the last seconds digit open, because one second in the clock reads
        // 4:5x; the clock counts down from there.
        Assert.StartsWith("Time : 4 : 5", Text("timeElapsed"));
    }

    [Fact]
    public void Instruction_screen_holds_time_until_instruct()
    {
        // The instruction flag is set before the first wait, so the level opens paused in
        // gameState 1 with the clock frozen, and the clock text is captured then for comparison.
        Load(2, "set Communicator.InstructionScrn true", "wait 1");
        string clock = Text("timeElapsed");
        Run("wait 1");
        Assert.Equal(1, Stats.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("InstructionScreen"));
        Assert.Equal(clock, Text("timeElapsed"));

        // Clicking instruct resumes play, and the clock moves on from the captured text.
        Run("click instruct", "wait 1");
        Assert.Equal(0, Stats.gameState);
        Assert.False(Shown("InstructionScreen"));
        Assert.NotEqual(clock, Text("timeElapsed"));
    }

    [Fact]
    public void Clock_kills_and_score_are_shown()
    {
        Load(2);
        PlayerPrefs.SetInt("Ranks", 100);
        // The kill count is set 0.1 s in, after the level has started; 61.7 s after load the clock
        // reads 3:58.
        Run("wait 0.1", "set EnemySpawner.EnemyKilled 2", "wait 61.6");
        Assert.Equal("Time : 3 : 58", Text("timeElapsed"));
        Assert.Equal("2", Text("killedEnemy_stats"));
        Assert.Equal("3", Text("totalEnemy"));
        // With Ranks at 100 and two kills the shown score is 140, so the score text is not simply
        // the stored Ranks.
        Assert.Equal("140", Text("ScoreinGame"));
    }

    [Fact]
    public void Kill_goal_shows_the_safe_house_a_blinking_hint_and_turns_the_arrow()
    {
        Load(2, "wait 0.1");
        Assert.Equal(new Quaternion(0, 0, 0, 1), Obj("Arrow").transform.rotation);
        // Three kills meet the goal shown in totalEnemy.
        Run("set EnemySpawner.EnemyKilled 3", "wait 0.1");
        Assert.True(Shown("SafeHouse"));
        Assert.True(Shown("DirectionText"));
        // The hint blinks: it is empty 0.6 s after the goal, back at 0.8 s and empty again at 1.4
        // s.
        Run("wait 0.5");
        Assert.Equal("", Text("DirectionText"));
        Run("wait 0.2");
        Assert.Equal("go to safehouse", Text("DirectionText"));
        Run("wait 0.6");
        Assert.Equal("", Text("DirectionText"));

        Run("wait 5");
        var rotation = Obj("Arrow").transform.rotation;
        // (0, 0.7071, 0, 0.7071) is a 90-degree turn about the y axis, reached within five seconds
        // of the goal.
        Assert.Equal(0.7071f, rotation.y, 0.001f);
        Assert.Equal(0.7071f, rotation.w, 0.001f);

        // Restarting clears the kill count and hides the safe house again.
        Run("click RestartPressed", "wait 0.1");
        Assert.False(Shown("SafeHouse"));
        Assert.Equal("0", Text("killedEnemy_stats"));
    }

    [Fact]
    public void Mission_complete_pays_once_and_stops_time()
    {
        Load(2);
        PlayerPrefs.SetInt("Ranks", 100);
        // The kills are set before missioncomplete, the order in which a player reaches them.
        Run("wait 0.1", "set EnemySpawner.EnemyKilled 3", "wait 0.9", "set Communicator.missioncomplete true", "wait 1");
        Assert.Equal(4, Stats.gameState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("missionCompletedText"));
        Assert.True(Shown("NextlevelButton"));
        Assert.True(Shown("missionStars3"));
        Assert.False(Shown("pwrBar1"));
        Assert.False(Shown("DirectionText"));
        Assert.Equal(3, PlayerPrefs.GetInt("CompletedLevelsSniper"));
        // Ranks goes from 100 to 560, a single payout of 460 even after another second of frames,
        // and the single ad request shows that the end screen ran once.
        Assert.Equal(560, PlayerPrefs.GetInt("Ranks"));
        Assert.Equal(1, Printed("ad request: ShowAdsLevelComplete"));
    }

    /// <summary>
    /// Both a clock run down to 0.5 s and a direct switch to gameState 5 must lead to the same
    /// failure screen.
    /// </summary>
    [Theory]
    [InlineData("set GameManager.missiontime 0.5")]
    [InlineData("set Communicator.gameState 5")]
    public void Mission_failed_pays_once_with_no_stars(string failure)
    {
        Load(2);
        PlayerPrefs.SetInt("Ranks", 100);
        Run("wait 0.1", failure, "wait 1");
        Assert.True(Shown("MissionFailedText"));
        Assert.True(Shown("missionStars0"));
        Assert.False(Shown("missionStars1"));
        Assert.False(Shown("pwrBar1"));
        // Failure pays 200, so Ranks goes from 100 to 300.
        Assert.Equal(300, PlayerPrefs.GetInt("Ranks"));
        Assert.Equal(1, Printed("ad request: ShowAdsGameOver"));
    }

    [Fact]
    public void Enemy_touches_take_health_until_the_mission_fails()
    {
        Load(2, "wait 0.1");
        // Run returns only what these commands printed, so the vibrate check sees this hit alone.
        string hit = Run("touch Player Enemy1", "wait 0.1");
        Assert.Contains("vibrate", hit);
        Assert.True(Shown("bloodScr"));
        // One touch moves the power bar from pwrBar1 to pwrBar2, and the blood overlay clears
        // within 1.5 s.
        Assert.True(Shown("pwrBar2"));
        Assert.False(Shown("pwrBar1"));
        Run("wait 1.5");
        Assert.False(Shown("bloodScr"));

        // Five touches in all bring health to 0 and show pwrBar6, but the failure screen is
        // delayed: it is not shown at 1.9 s and is shown by 2.1 s, when the blood overlay object
        // has been removed from the scene.
        Run("touch Player Enemy1", "touch Player Enemy1", "touch Player Enemy1", "touch Player Enemy1", "wait 1.9");
        Assert.Equal(0, Script<DeathScript>("Player").currentHealth);
        Assert.True(Shown("pwrBar6"));
        Assert.True(Shown("bloodPar"));
        Assert.False(Shown("MissionFailedText"));
        Run("wait 0.2");
        Assert.DoesNotContain(Engine.scene, g => g.name == "bloodScr");
        Assert.Equal(5, Stats.gameState);
        Assert.True(Shown("MissionFailedText"));
    }

    [Fact]
    public void No_touch_takes_health_below_zero()
    {
        // Four touches here and two more below make six, one past the five that reach zero, and
        // health must stay at 0.
        Load(2, "wait 0.1", "touch Player Enemy1", "touch Player Enemy1", "touch Player Enemy1", "touch Player Enemy1", "wait 0.1");
        Run("touch Player Enemy1", "touch Player Enemy1", "wait 2.2");
        Assert.Equal(0, Script<DeathScript>("Player").currentHealth);
        Assert.True(Shown("MissionFailedText"));
    }

    [Fact]
    public void Enemy_walks_to_the_player_in_range_and_attacks_close()
    {
        // The player stands at x 10. Enemy1 is in range and heads for exactly that point, while
        // Enemy2 is not in range and stays stopped.
        Load(2, "move Player 10 0 0", "wait 0.1");
        var near = Script<Animator>("Enemy1").bools;
        Assert.True(near["iswalking"]);
        Assert.False(near["attack"]);
        Assert.Equal(new Vector3(10, 0, 0), Script<NavMeshAgent>("Enemy1").destination);
        Assert.False(Script<Animator>("Enemy2").bools["iswalking"]);
        Assert.True(Script<NavMeshAgent>("Enemy2").isStopped);

        // At 4 units from the player Enemy1 walks and attacks. At 1 unit it stops walking and its
        // agent halts while it keeps attacking.
        Run("move Enemy1 14 0 0", "wait 0.02");
        Assert.True(near["iswalking"]);
        Assert.True(near["attack"]);
        Run("move Enemy1 11 0 0", "wait 0.02");
        Assert.False(near["iswalking"]);
        Assert.True(near["attack"]);
        Assert.True(Script<NavMeshAgent>("Enemy1").isStopped);

        // ChangeDirection pushes Enemy1 toward negative x.
        Run("set Enemy1.ChangeDirection true", "wait 0.1");
        Assert.True(Script<Rigidbody>("Enemy1").velocity.x < 0);
    }
}
