/*
 * Match behaviour is checked by relaunching the game, feeding it player commands and then reading
 * positions, tasks, labels and printed output. Most tests start with FaceOff, which taps Start
 * from the menu and runs past the puck drop, then go on with Run, which keeps the running game.
 * Scenes.Until advances frames until a condition holds or a time limit passes, for things that
 * happen at an uncertain moment. Game state lives in statics such as AI.inst and WasherControl,
 * and the tests share it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// These are properties, not fields, so each read fetches the instances of the current launch
    /// rather than ones from an earlier test.
    /// </summary>
    static AI ai => AI.inst;
    static Humanoid keeper => WasherControl.inst.keeper;
    static Transform washer => WasherControl.washer;

    /// <summary>The referee has dropped the puck; the user's skater moves, the opponents are still stunned.</summary>
    static Humanoid FaceOff(string menu = "wait 0")
    {
        // 3.2 s lands just after the drop: the first test shows the washer still hidden at 0.1 s
        // and shown by 3.1 s. The default menu command "wait 0" lets a caller put a choice such as
        // "tap Endless" in its place.
        Scenes.Play(menu, "tap Start", "wait 3.2");
        return ai.controller.playableHuman;
    }

    /// <summary>
    /// Unlike Scenes.Play this does not relaunch, so the commands continue the current match.
    /// </summary>
    static void Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    [Fact]
    public void FaceOffPlacesTheTeamsAndTheRefereeDropsThePuck()
    {
        Scenes.Play("tap Start", "wait 0.1");
        // Right after Start, the fifth DOWN skater stands within 0.3 of start point 9 and holds
        // the washer, and the first UP skater stands at start point 0.
        Assert.True(Vector2.Distance(ai.hTeamDown[4].transCache.position, ai.trnsStartPoints[9].position) < 0.3f);
        Assert.True(Vector2.Distance(ai.hTeamUp[0].transCache.position, ai.trnsStartPoints[0].position) < 0.3f);
        Assert.Same(ai.hTeamDown[4], keeper);
        Assert.Same(ai.hTeamDown[4].circlePos, ai.circleStick.transform.parent);
        Assert.False(Scenes.Sprite("Washer").enabled);
        Assert.False(ai.game.gameGo);
        Run("wait 3");
        Assert.True(Scenes.Sprite("Washer").enabled);
        Assert.True(ai.game.gameGo);
        Assert.Null(GameObject.Find("Judge(Clone)"));
    }

    [Fact]
    public void ArrowKeyMovesDStrikesAndTheCameraFollowsThePuck()
    {
        Humanoid me = FaceOff();
        float x = me.transCache.position.x;
        Run("hold RightArrow", "wait 0.3", "release RightArrow");
        // Holding the arrow for 0.3 s must carry the skater more than 2 units to the right.
        Assert.True(me.transCache.position.x > x + 2);
        Run("press D", "wait 0.2");
        Assert.False(me.washer_stick);
        Assert.True(washer.position.x > me.transCache.position.x + 2);
        // The camera is expected to stay 1.5 units above the washer, within 0.5.
        Assert.True(Vector2.Distance(Camera.main.transform.position, washer.position + Vector3.up * 1.5f) < 0.5f);
    }

    [Fact]
    public void JoystickMovesAndTheShootButtonStrikes()
    {
        Humanoid me = FaceOff();
        float x = me.transCache.position.x;
        // The joystick pushed to -0.9 on x moves the skater left, more than 2 units in 0.3 s.
        Run("touch Joystick -0.9 0", "wait 0.3");
        Assert.True(me.transCache.position.x < x - 2);
        Run("touch Shoot 0 0", "wait 0.1", "lift");
        Assert.False(me.washer_stick);
        Assert.True(washer.position.x < me.transCache.position.x - 1);
    }

    [Fact]
    public void SPassesToATeammateWhoTakesControl()
    {
        Humanoid me = FaceOff();
        Run("press S");
        // The pass takes a moment to arrive, so the test waits up to 1 s for someone to hold the
        // washer.
        Assert.True(Scenes.Until(() => keeper != null, 1));
        Assert.NotSame(me, keeper);
        Assert.Equal(AI.TEAM_DOWN, keeper.team);
        Assert.Same(keeper, ai.controller.playableHuman);
        Assert.Equal(HumanTask.walkAround, me.task);
    }

    [Fact]
    public void LeftAloneTheOpponentsTakeThePuckAndAttackTheUsersGoal()
    {
        Humanoid me = FaceOff();
        // With no input the UP team should win the washer within 2 s and attack goals[0], the
        // user's goal.
        Assert.True(Scenes.Until(() => keeper != null && keeper.team == AI.TEAM_UP && keeper.task == HumanTask.attack, 2));
        Assert.Same(ai.goals[0], keeper.target);
        Assert.True(Scenes.Until(() => ai.controller.playableHuman != me, 2));
        Assert.Equal(HumanTask.plyable, ai.controller.playableHuman.task);
        Assert.Equal(HumanTask.walkAround, me.task);
    }

    [Fact]
    public void GoalsScoreForEachSideAndANewFaceOffFollows()
    {
        FaceOff();
        Run("press S");
        Assert.True(Scenes.Until(() => keeper != null && keeper != ai.hTeamDown[4], 1));
        // Output is captured before the goal so that the sound lines the AudioSource stub prints
        // ("Score plays", "sv plays") can be matched.
        var output = Scenes.Output();
        WasherControl.UnStick();
        // Putting the washer on goals[1] counts for the user (goal goes to 1); goals[0], used
        // further down, counts for the opponents (goalEnemy).
        washer.position = ai.goals[1].position;
        Run("wait 0.1");
        Assert.Equal(1, ai.game.goal);
        Assert.Equal("1 : 0", Scenes.Text("TextScore"));
        Assert.Equal("Goal!", Scenes.Text("TextTablo"));
        Assert.Contains("Score plays", output.ToString());
        Assert.Contains("sv plays", output.ToString());
        // Two seconds after the goal the board text is cleared and the teams stand for a new
        // face-off with the referee present again.
        Run("wait 2");
        Assert.True(ai.InGame);
        Assert.Equal("", Scenes.Text("TextTablo"));
        Assert.Same(ai.hTeamDown[4], keeper);
        Assert.Same(ai.hTeamDown[4].circlePos, ai.circleStick.transform.parent);
        Assert.NotNull(GameObject.Find("Judge(Clone)"));
        WasherControl.UnStick();
        washer.position = ai.goals[0].position;
        Run("wait 0.1");
        Assert.Equal(1, ai.game.goalEnemy);
        Assert.Contains("fail plays", output.ToString());
    }

    [Fact]
    public void GoalkeeperCatchesAShotAndPassesItOut()
    {
        FaceOff();
        Assert.True(Scenes.Until(() => ai.isVratarHoldingWasher, 5));
        Transform vratar = GameObject.Find("Vratar0").transform;
        // While the goalkeeper holds the washer, every UP skater except the attacker is expected
        // at a point index below 4.
        Assert.True(ai.hTeamUp.Where(h => h != ai.enemyAttacker).All(h => h.myPointIndex < 4));
        Run("wait 0.5");
        Assert.True(Vector2.Distance(washer.position, vratar.position) < 0.01f);
        Assert.True(Scenes.Until(() => !ai.isVratarHoldingWasher, 1));
        Vector3 pass = washer.GetComponent<Rigidbody2D>().velocity;
        Vector3 toMate = ai.GetNearestHumant(vratar, AI.TEAM_DOWN).transCache.position - vratar.position;
        // The pass leaves along the direction to the nearest DOWN skater, the two unit vectors
        // differing by less than 0.01.
        Assert.True(Vector2.Distance(pass.normalized, toMate.normalized) < 0.01f);
    }

    [Fact]
    public void ClockRunsInTheClassicGameOnlyAndEndsTheMatchAtZero()
    {
        FaceOff();
        // With 0.5 s left, 0.3 s later the label already rounds to 00:00 while play goes on; after
        // 0.6 s in total the match has ended.
        ai.game.timer = 0.5f;
        Run("wait 0.3");
        Assert.Equal("00:00", Scenes.Text("TextTimer"));
        Assert.True(ai.game.gameGo);
        Run("wait 0.3");
        Assert.False(ai.game.gameGo);
        Assert.False(ai.InGame);
        FaceOff("tap Endless");
        Run("wait 1");
        // In the endless game the clock stays at 20 * 60 = 1200 after a second of play.
        Assert.Equal(20 * 60, ai.game.timer);
        Assert.True(ai.game.gameGo);
    }
}
