/*
 * Checks that the turn button locks input while a turn runs, and that auto mode keeps turning
 * until it stops itself.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnJobTests
{
    [Fact]
    public void TurnButtonRunsATurnWhileInputIsLocked()
    {
        TestGame game = new TestGame();
        game.Turn();
        game.Do("click Contact1");
        game.Do("call ICQ Invite");

        game.Host.Click("TurnButton");
        // Five frames are not enough to finish the turn, so the blocker text is still up.
        PlayerLoop.RunFrames(5);

        Assert.True(game.Scene.Croupier.TurnInProgress);
        Assert.Equal("Ход идёт", game.Shown("InputBlockerText"));
        // A second click during the turn must not start a turn or log the unfinished-turn warning,
        // so the turn counter only reaches 2.
        game.Host.Click("TurnButton");
        game.Host.RunToRest();

        Assert.Equal("2", game.Shown("TurnNumber"));
        Assert.Null(game.Shown("InputBlockerText"));
        Assert.DoesNotContain("предыдущий ход ещё не закончен", game.Logged);
        Assert.Equal(2, game.Scene.Croupier.CurrentTurn);
    }

    [Fact]
    public void AutoTurnsRunUntilSomethingHappens()
    {
        TestGame game = new TestGame();
        game.Turn();

        game.Do("call Auto StartAuto");

        // Auto mode switches itself off after running past turn 2, and the log records the stop.
        Assert.False(game.Scene.Automation.IsAuto);
        Assert.True(game.Scene.Croupier.CurrentTurn > 2);
        Assert.Contains("AUTO → остановлен", game.Logged);
    }
}
