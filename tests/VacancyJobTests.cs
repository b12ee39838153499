/*
 * Checks the vacancy pins, the recruiter's comparison card, and the send-to-work flow through the
 * duty room. It also covers shift counting in the work book and the duty pop-up toggle. Most tests
 * start with BringMonsterHome, so a monster is at home in the first slot.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class VacancyJobTests
{
    [Fact]
    public void VacancyPinPulsesShowsItsPopUpOnHoverAndExpires()
    {
        TestGame game = new TestGame();
        game.Turn();
        VacancyRuntime runtime = game.Scene.Vacancies.ActiveVacancies.Single();
        string pin = game.PinOf(runtime);
        Transform icon = game.Host.Find(pin + "Icon").transform;

        // Ten frames put the pin icon's pulse above scale 1.
        PlayerLoop.RunFrames(10);
        Assert.True(icon.localScale.x > 1f);

        // Hovering moves the pop-up under PopupLayer and shows the company name. Leaving moves it
        // back under its pin and hides the name.
        game.Do("enter " + pin);
        Assert.Equal(runtime.Vacancy.CompanyName, game.Shown(pin + "Company"));
        Assert.Equal("PopupLayer", game.Host.Find(pin + "PopUp").transform.parent.name);

        game.Do("exit " + pin);
        Assert.Null(game.Shown(pin + "Company"));
        Assert.Equal(pin, game.Host.Find(pin + "PopUp").transform.parent.name);

        // An unfilled vacancy eventually expires, leaving the active list with a zero-scale icon
        // and an archive line in the narration.
        Assert.True(game.TurnUntil(() => !game.Scene.Vacancies.ActiveVacancies.Contains(runtime)));
        Assert.Equal(VacancyStatus.Expired, runtime.Status);
        Assert.Equal(Vector3.zero, icon.localScale);
        Assert.True(game.Narrated(runtime.Vacancy.CompanyName + " / " + runtime.Vacancy.PositionName + " отправлена в архив"));
    }

    [Fact]
    public void RecruiterComparesTheClickedMonsterAndRefusesATiredOne()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();
        VacancyRuntime runtime = game.Scene.Vacancies.ActiveVacancies.First();

        game.Do("click " + game.PinOf(runtime));
        // Sending with no monster picked shows the empty-form notice.
        game.Do("call Recruiter SendMonsterToWork");
        Assert.Equal("Анкета пуста", game.Shown("EmptyFormText"));
        game.Do("call Recruiter CloseEmptyForm");

        game.Do("click HomeMob1");
        Assert.Null(game.Shown("CardName"));
        Assert.Equal(monster.Name, game.Shown("VacancyMobName"));
        // The charisma match is the monster's charisma over the vacancy's, clamped to 1. For
        // example, 3 against 4 shows 75%, and 6 against 4 shows 100%.
        int percent = Mathf.RoundToInt(Mathf.Clamp01((float)monster.Charisma / runtime.Vacancy.Charisma) * 100f);
        Assert.Equal(percent + "%", game.Shown("CharismaPercent"));
        Assert.NotNull(game.Shown("CrushFill"));

        // A burnout of 80 makes the recruiter refuse. The vacancy stays empty and a statement
        // naming the monster appears.
        monster.Burnout = 80f;
        game.Do("call Recruiter SendMonsterToWork");
        Assert.Null(runtime.Monster);
        Assert.Equal(monster.Name, game.Shown("StatementName"));

        // Sending the monster home closes the statement and gives the single white walker the
        // base-to-station task.
        game.Do("call Recruiter SendCurrentMonsterHome");
        Assert.Null(game.Shown("StatementName"));
        Assert.Equal(WhiteMobTask.BaseToStation, game.Scene.Whites.Whites.Single().Task);
    }

    [Fact]
    public void SentMonsterTakesADutyPlaceRollsAndWalksToWork()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();

        VacancyRuntime runtime = game.SendToWork(monster);

        // Once sent, the monster is ToWork and coloured red. It leaves the home slot for the duty
        // pop-up, and a Working record starts on the current turn.
        Assert.Equal((int)MonsterStatus.ToWork, monster.StatusIndex);
        Assert.Null(game.Shown("HomeMob1Name"));
        Assert.Equal(monster.Name, game.Shown("ReadyMob1PopUpName"));
        Assert.Equal(Color.red, game.ActorOf(monster).CurrentColor);
        MonsterWorkData work = monster.WorkHistory.Single();
        Assert.Equal(WorkStatus.Working, work.Status);
        Assert.Equal(game.Scene.Croupier.CurrentTurn, work.StartTurn);
        Assert.Null(game.Shown("VacancyMobName"));

        // A dice roll is narrated before the monster reaches Busy and starts work, and it then
        // leaves the duty pop-up.
        Assert.True(game.TurnUntil(() => monster.StatusIndex == (int)MonsterStatus.Busy));
        Assert.True(game.Narrated(monster.Name + " — выпало:"));
        Assert.True(game.Narrated(monster.Name + " приступил к работе: " + runtime.Vacancy.PositionName));
        Assert.Null(game.Shown("ReadyMob1PopUpName"));
    }

    [Fact]
    public void ShiftsCountDownAndTheWorkBookRecordsThem()
    {
        TestGame game = new TestGame();
        VacancyRuntime runtime = game.StartWork();
        MonsterWorkData work = runtime.Monster.WorkHistory.Single();
        // One turn of work remains at the start. After one turn the count reads 2 with one shift
        // done. Two more turns complete the record with two shifts and the current turn as its
        // end.
        Assert.Equal(1, runtime.WorkTurnsRemaining);

        game.Turn();
        Assert.Equal(1, work.CompletedShifts);
        Assert.Equal(2, runtime.WorkTurnsRemaining);
        Assert.Equal(WorkStatus.Working, work.Status);

        game.Turn(2);
        Assert.Equal(2, work.CompletedShifts);
        Assert.Equal(WorkStatus.Completed, work.Status);
        Assert.Equal(game.Scene.Croupier.CurrentTurn, work.EndTurn);
    }

    [Fact]
    public void ClickingTheDutyBodyShowsTheCardAndItsPopUpToggles()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();
        game.SendToWork(monster);
        RectTransform popUp = (RectTransform)game.Host.Find("ReadyMob1PopUp").transform;

        // Clicking the pop-up puts it at x 0. Clicking the duty body moves it to x -300 and opens
        // the monster's card.
        game.Do("click ReadyMob1PopUp");
        Assert.Equal(0f, popUp.anchoredPosition.x);

        game.Do("click ReadyMob1");
        Assert.Equal(-300f, popUp.anchoredPosition.x);
        Assert.Equal(monster.Name, game.Shown("CardName"));
    }
}
