/*
 * Follows a worker back from its job. When its status turns FromWork, its name moves to the
 * duty-room pop-up and its vacancy leaves the active list. Once the arrival is narrated, it is
 * Unemployed, fills the first home slot, has left the pop-up and has no map body.
 */
using UnityEngine;
using Xunit;

public class ReturnJobTests
{
    [Fact]
    public void FinishedWorkerComesBackThroughTheDutyRoomToAHomeRoom()
    {
        TestGame game = new TestGame();
        VacancyRuntime runtime = game.StartWork();
        MonsterData monster = runtime.Monster;

        Assert.True(game.TurnUntil(() => monster.StatusIndex == (int)MonsterStatus.FromWork));
        Assert.Equal(monster.Name, game.Shown("ReadyMob1PopUpName"));
        Assert.DoesNotContain(runtime, game.Scene.Vacancies.ActiveVacancies);

        Assert.True(game.TurnUntil(() => game.Narrated(monster.Name + " зашел на базу")));
        Assert.Equal((int)MonsterStatus.Unemployed, monster.StatusIndex);
        Assert.Equal(monster.Name, game.Shown("HomeMob1Name"));
        Assert.Null(game.Shown("ReadyMob1PopUpName"));
        Assert.Null(game.ActorOf(monster).MapBody);
    }
}
