/*
 * Checks the croupier's turn order and the rules that schedule monsters, vacancies, demo risks and
 * road paths. All results come from a fresh game seeded with 7.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TurnRuleTests
{
    [Fact]
    public void CroupierRunsWhiteThenColouredThenRedAndIgnoresAStartMidTurn()
    {
        TestGame game = new TestGame();
        CroupierController croupier = game.Scene.Croupier;
        game.Scene.Arbiter.enabled = false;
        List<string> order = new List<string>();
        croupier.MonsterGenerated += monster => order.Add("monster");
        croupier.WhiteTurnStarted += index => order.Add("white" + index);
        // A dice value outside 1 to 6 would be recorded in the order list and make the comparison
        // fail.
        croupier.ColoredTurnStarted += (index, dice) => order.Add("coloured" + index + (dice >= 1 && dice <= 6 ? "" : " bad dice"));
        croupier.RedTurnStarted += index => order.Add("red" + index);
        croupier.GlobalTurnFinished += turn => order.Add("end" + turn);

        // Two white participants, one coloured and one red. The second StartTurn arrives mid-turn
        // and must only log the warning.
        croupier.StartTurn(2, 1, 1);
        croupier.StartTurn(0, 0, 0);

        // Four completions cover the four participants and end turn 1.
        for (int i = 0; i < 4; i++)
            croupier.CompleteCurrentParticipant();

        Assert.Equal(new[] { "monster", "white0", "white1", "coloured0", "red0", "end1" }, order);
        Assert.Contains("предыдущий ход ещё не закончен", game.Logged);
        Assert.Equal(1, croupier.CurrentTurn);
    }

    [Fact]
    public void MonstersSpawnOnTheFirstTurnThenEveryThreeToFiveTurns()
    {
        TestGame game = new TestGame();

        game.Turn();
        Assert.Single(MonsterDatabaseService.GetAll());
        // Turns 2 and 3 add nothing. With a three-to-five-turn gap after turn 1, the second
        // monster comes by turn 6, and a third could come no earlier than turn 7.
        game.Turn(2);
        Assert.Single(MonsterDatabaseService.GetAll());
        game.Turn(3);
        Assert.Equal(2, MonsterDatabaseService.GetAll().Length);
    }

    [Fact]
    public void AtMostTwoVacanciesAreOpenEachFromItsOwnAsset()
    {
        TestGame game = new TestGame();

        game.Turn();
        Assert.Single(game.Scene.Vacancies.ActiveVacancies);
        game.Turn();
        Assert.Single(game.Scene.Vacancies.ActiveVacancies);

        // The loop covers turns 3 to 10. One or two vacancies are open, and each comes from a
        // different asset.
        for (int turn = 0; turn < 8; turn++)
        {
            game.Turn();
            var open = game.Scene.Vacancies.ActiveVacancies;
            Assert.InRange(open.Count, 1, 2);
            Assert.Equal(open.Count, open.Select(v => v.Vacancy).Distinct().Count());
        }
    }

    [Fact]
    public void DemoRisksKeepTheirScheduleAndPlayEachVacancyOnce()
    {
        TestGame game = new TestGame();
        DemoRiskController demo = game.Scene.DemoRisks;
        MonsterData monster = new MonsterData { Name = "Тест" };
        VacancyRuntime first = new VacancyRuntime { Vacancy = game.Scene.VacancyAssets[0], Monster = monster };
        VacancyRuntime second = new VacancyRuntime { Vacancy = game.Scene.VacancyAssets[1], Monster = monster };
        VacancyRuntime[] both = { first, second };

        // On turn 3 no risk fires. Turn 4 picks the only given job, with a risk from its asset's
        // list.
        Assert.False(demo.TryGetRisk(3, both, out _, out _));
        Assert.True(demo.TryGetRisk(4, new[] { first }, out VacancyRuntime picked, out WorkRiskSO risk));
        Assert.Same(first, picked);
        Assert.Contains(risk, first.Vacancy.WorkRisks);
        Assert.False(demo.TryGetRisk(6, both, out _, out _));
        // Turn 7 picks the second job although the first is listed, because the first has already
        // had its risk. Turn 20 gives nothing.
        Assert.True(demo.TryGetRisk(7, both, out picked, out _));
        Assert.Same(second, picked);
        Assert.False(demo.TryGetRisk(20, both, out _, out _));
    }

    [Fact]
    public void PathfinderFindsTheShortestRouteOrNone()
    {
        TestGame game = new TestGame();
        RoadPathfinder pathfinder = game.Scene.Pathfinder;

        var route = pathfinder.FindPath(game.Scene.Nodes["NodeInstitute"], game.Scene.Nodes["NodeD"]);
        // The shortest route from the institute to node D has five nodes.
        Assert.Equal(5, route.Count);
        Assert.Equal("NodeD", route[4].name);

        Assert.Null(pathfinder.FindPath(game.Scene.Nodes["NodeA"], game.Scene.Nodes["NodeLost"]));
        // An address on a node with no road connection makes BuildPath fail and leaves CurrentPath
        // empty.
        CityAddress lost = game.Host.Find("Base").AddComponent<CityAddress>();
        Inspector.Set(lost, "roadNode", game.Scene.Nodes["NodeLost"]);
        Assert.False(pathfinder.BuildPath(game.Scene.Addresses["Institute"], lost));
        Assert.Empty(pathfinder.CurrentPath);
    }
}
