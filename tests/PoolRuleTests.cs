/*
 * Checks what happens when pools of scene objects are full. Occupy marks slots taken by setting
 * the scale of the named objects to one. Each test then runs an invite or a job and checks where
 * the monster, its map actor and any white walker end up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PoolRuleTests
{
    private static void Occupy(TestGame game, string prefix, int count)
    {
        // Sets the scale of prefix1 through prefix plus count; a count of 0 touches nothing.
        for (int i = 1; i <= count; i++)
            game.Host.Find(prefix + i).transform.localScale = Vector3.one;
    }

    [Fact]
    public void ArrivalWithAllRoomsClosedWaitsThenLeavesForItsWorld()
    {
        TestGame game = new TestGame();
        for (int room = 1; room <= 4; room++)
            game.Host.Find("Room" + room + "Closed").transform.localScale = Vector3.one;
        game.Turn();
        MonsterData monster = game.Get<ContactBundle>("Contact1").MonsterData;
        game.Do("click Contact1");
        game.Do("call ICQ Invite");
        MonsterActor actor = game.ActorOf(monster);

        // After two turns the walker waits for a home; three turns later it heads BaseToStation.
        // When it is gone, Location is 0, the actor is freed and the monster is back in contact
        // row 1.
        game.Turn(2);
        Assert.True(game.Scene.Whites.Whites.Single().WaitingForHome);

        game.Turn(3);
        Assert.Equal(WhiteMobTask.BaseToStation, game.Scene.Whites.Whites.Single().Task);

        Assert.True(game.TurnUntil(() => game.Scene.Whites.Count == 0));
        Assert.Equal(0, monster.Location);
        Assert.Null(actor.MonsterData);
        Assert.Same(monster, game.Get<ContactBundle>("Contact1").MonsterData);
    }

    [Fact]
    public void FullDutyRoomRefusesTheAssignment()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();
        // With both ReadyMob slots taken, sending is refused: the vacancy stays Active and empty,
        // and the monster stays unemployed at home with no work history.
        Occupy(game, "ReadyMob", 2);
        VacancyRuntime runtime = game.Scene.Vacancies.ActiveVacancies.First();

        game.Do("click " + game.PinOf(runtime));
        game.Do("click HomeMob1");
        game.Do("call Recruiter SendMonsterToWork");

        Assert.Null(runtime.Monster);
        Assert.Equal(VacancyStatus.Active, runtime.Status);
        Assert.Equal((int)MonsterStatus.Unemployed, monster.StatusIndex);
        Assert.Empty(monster.WorkHistory);
        Assert.Equal(monster.Name, game.Shown("HomeMob1Name"));
    }

    [Fact]
    public void InviteWithNoFreeMapFigureFreesTheActorAgain()
    {
        TestGame game = new TestGame();
        // All four map figures are taken, so the invite is undone: no actor, Location 0 and no
        // walker.
        Occupy(game, "MapMob", 4);
        game.Turn();
        MonsterData monster = game.Get<ContactBundle>("Contact1").MonsterData;

        game.Do("click Contact1");
        game.Do("call ICQ Invite");

        Assert.Null(game.ActorOf(monster));
        Assert.Equal(0, monster.Location);
        Assert.Equal(0, game.Scene.Whites.Count);
    }

    [Fact]
    public void WorkerWithNoDutyPlaceReturnsAsAWhiteWalker()
    {
        TestGame game = new TestGame();
        VacancyRuntime runtime = game.StartWork();
        MonsterData monster = runtime.Monster;
        // ReadyMob is filled only after the job started, so the finished worker returns as a
        // WorkToBase walker; after two ready-wait turns it becomes unemployed at the base.
        Occupy(game, "ReadyMob", 2);

        Assert.True(game.TurnUntil(() => monster.StatusIndex == (int)MonsterStatus.FromWork));
        Assert.Equal(WhiteMobTask.WorkToBase, game.Scene.Whites.Whites.Single().Task);
        Assert.Equal(2, runtime.ReadyWaitTurns);

        Assert.True(game.TurnUntil(() => game.Narrated(monster.Name + " зашел на базу")));
        Assert.Equal((int)MonsterStatus.Unemployed, monster.StatusIndex);
        Assert.Equal(0, game.Scene.Whites.Count);
    }
}
