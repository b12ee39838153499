/*
 * Stops auto play whenever something needs the player's attention: a new monster from the
 * croupier, a new vacancy, a triggered work risk, or a monster back at base. Each handler ignores
 * its arguments and passes a reason to StopAuto, which acts and logs only when auto mode was
 * actually on.
 */
using UnityEngine;

public class TurnEventDispatcher : MonoBehaviour
{
    [SerializeField] private CroupierController croupier;
    [SerializeField] private VacancyController vacancyController;
    [SerializeField] private WorkRiskController workRiskController;
    [SerializeField] private WorkerReturnController workerReturnController;
    [SerializeField] private TurnAutomationController turnAutomationController;

    /// <summary>
    /// Every subscription is removed in OnDisable, so a disabled dispatcher no longer stops auto
    /// play.
    /// </summary>
    private void OnEnable()
    {
        croupier.MonsterGenerated += OnMonsterGenerated;
        vacancyController.VacancyGenerated += OnVacancyGenerated;
        workRiskController.RiskTriggered += OnRiskTriggered;
        workerReturnController.MonsterArrivedAtBase += OnMonsterArrivedAtBase;
    }

    private void OnDisable()
    {
        croupier.MonsterGenerated -= OnMonsterGenerated;
        vacancyController.VacancyGenerated -= OnVacancyGenerated;
        workRiskController.RiskTriggered -= OnRiskTriggered;
        workerReturnController.MonsterArrivedAtBase -= OnMonsterArrivedAtBase;
    }

    private void OnMonsterGenerated(MonsterData monster)
    {
        StopAuto("новый моб");
    }

    private void OnVacancyGenerated(VacancyRuntime runtime)
    {
        StopAuto("новая вакансия");
    }

    private void OnRiskTriggered(VacancyRuntime runtime, WorkRiskSO workRisk)
    {
        StopAuto("ЧП");
    }

    private void OnMonsterArrivedAtBase(MonsterData monster)
    {
        StopAuto("моб вернулся на базу");
    }

    private void StopAuto(string reason)
    {
        // The guard keeps the log from printing when auto mode was already off.
        if (!turnAutomationController.IsAuto)
        {
            return;
        }

        turnAutomationController.StopAuto();

        Debug.Log("AUTO → остановлен: " + reason);
    }
}
