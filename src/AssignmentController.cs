using UnityEngine;

/// <summary>
/// Sends a monster from the base to a vacancy: it takes a duty-room place and colour, gives up its
/// home room, and gets coloured turns on its way to work.
/// </summary>
public class AssignmentController : MonoBehaviour
{
    [SerializeField] private CroupierController croupier;
    [SerializeField] private VacancyController vacancyController;
    [SerializeField] private MonsterActorsController monsterActorsController;
    [SerializeField] private WorkBookWriter workBookWriter;

    /// <summary>
    /// Returns false and changes nothing when the monster has no actor, the duty room is full or
    /// the vacancy refuses it.
    /// </summary>
    public bool AssignMonster(VacancyRuntime runtime, MonsterData monster)
    {
        MonsterActor actor = monsterActorsController.GetActor(monster);

        if (actor == null)
        {
            Debug.LogWarning("ASSIGNMENT → Actor для " + monster.Name + " не найден");
            return false;
        }

        if (!actor.TakeReadyBody())
        {
            Debug.LogWarning("ASSIGNMENT → в дежурке нет места для " + monster.Name);
            return false;
        }

        if (!vacancyController.ReceiveMonster(runtime, monster))
        {
            actor.ReturnReadyBody();
            return false;
        }

        // The home room is freed, so a worker coming back has to wait for a place like anyone else.
        actor.ReturnHomeBody();

        monster.StatusIndex = (int)MonsterStatus.ToWork;

        workBookWriter.CreateWorkData(monster, runtime, croupier.CurrentTurn);
        MonsterDatabaseService.Save();

        Debug.Log("ASSIGNMENT → " + monster.Name + " отправлен: " + runtime.Vacancy.CompanyName + " / " + runtime.Vacancy.PositionName);
        GameNarrator.Job(monster.Name + " отправлен на работу: " + runtime.Vacancy.CompanyName + " / " + runtime.Vacancy.PositionName);
        return true;
    }
}
