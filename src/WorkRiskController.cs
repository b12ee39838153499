/*
 * Decides each turn whether a work incident (an "ЧП") happens on one of the staffed vacancies.
 * CheckRisks first keeps only the vacancies that can have an incident, then asks the demo
 * controller for a scripted incident if demo mode is on. Otherwise, on turns that match the check
 * interval, it rolls each vacancy's CrushChance from highest to lowest. At most one incident is
 * triggered per call: TriggerRisk raises RiskTriggered and posts the message to the log and the
 * narrator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorkRiskController : MonoBehaviour
{
    [Header("Демо")]
    [SerializeField, InspectorName("Использовать демо-ЧП")] private bool useDemoRisks;
    [SerializeField] private DemoRiskController demoRiskController;

    [Header("Частота проверки")]
    [Min(1)]
    [SerializeField, InspectorName("Проверять ЧП каждые N ходов")] private int checkEveryTurns;

    /// <summary>
    /// Raised with the affected vacancy and the chosen risk asset, at most once per CheckRisks
    /// call.
    /// </summary>
    public event Action<VacancyRuntime, WorkRiskSO> RiskTriggered;

    public bool CheckRisks(IReadOnlyList<VacancyRuntime> vacancies, int currentTurn)
    {
        if (vacancies == null || vacancies.Count == 0)
        {
            return false;
        }

        List<VacancyRuntime> validVacancies = new List<VacancyRuntime>();

        foreach (VacancyRuntime runtime in vacancies)
        {
            if (!CanCheckRisk(runtime))
            {
                continue;
            }

            validVacancies.Add(runtime);
        }

        if (validVacancies.Count == 0)
        {
            return false;
        }

        // ----------------------------------------------------
        // ДЕМО-РЕЖИМ
        // ----------------------------------------------------

        if (useDemoRisks &&
            demoRiskController != null &&
            demoRiskController.TryGetRisk(
                currentTurn,
                validVacancies,
                out VacancyRuntime demoRuntime,
                out WorkRiskSO demoRisk))
        {
            // If the demo controller reports success but returns a null vacancy or risk, the check
            // falls through to normal mode instead of triggering anything.
            if (demoRuntime != null && demoRisk != null)
            {
                TriggerRisk(demoRuntime, demoRisk);
                return true;
            }
        }

        // ----------------------------------------------------
        // ОБЫЧНЫЙ РЕЖИМ
        // ----------------------------------------------------

        if (checkEveryTurns <= 0)
        {
            return false;
        }

        // Turn 0 also passes this check. With checkEveryTurns = 3, rolls happen on turns 0, 3, 6
        // and so on.
        if (currentTurn % checkEveryTurns != 0)
        {
            return false;
        }

        // Vacancies are sorted by descending chance, so the riskiest one rolls first and wins when
        // several would succeed. List.Sort is not stable, so the order among equal chances is not
        // fixed.
        validVacancies.Sort((a, b) =>
            b.CrushChance.CompareTo(a.CrushChance)
        );

        foreach (VacancyRuntime runtime in validVacancies)
        {
            if (!RollRisk(runtime.CrushChance))
            {
                continue;
            }

            WorkRiskSO workRisk = GetRandomWorkRisk(
                runtime.Vacancy.WorkRisks
            );

            // If a vacancy's risk list holds only nulls, that vacancy is skipped and the next one
            // rolls.
            if (workRisk == null)
            {
                continue;
            }

            TriggerRisk(runtime, workRisk);
            return true;
        }

        return false;
    }

    /// <summary>
    /// A vacancy qualifies only if it is Assigned, its monster is Busy, its CrushChance is positive
    /// and it has at least one risk asset in the array.
    /// </summary>
    private bool CanCheckRisk(VacancyRuntime runtime)
    {
        if (runtime == null)
        {
            return false;
        }

        if (runtime.Vacancy == null)
        {
            return false;
        }

        if (runtime.Monster == null)
        {
            return false;
        }

        if (runtime.Status != VacancyStatus.Assigned)
        {
            return false;
        }

        // Only Busy monsters are eligible.
        if (runtime.Monster.StatusIndex != (int)MonsterStatus.Busy)
        {
            return false;
        }

        if (runtime.CrushChance <= 0f)
        {
            return false;
        }

        WorkRiskSO[] workRisks = runtime.Vacancy.WorkRisks;

        if (workRisks == null || workRisks.Length == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// CrushChance is on a 0 to 100 scale. For example, a chance of 25 passes on roughly a quarter
    /// of the rolls, and values above 100 are capped at 100.
    /// </summary>
    private bool RollRisk(float chance)
    {
        chance = Mathf.Clamp(chance, 0f, 100f);

        return UnityEngine.Random.Range(0f, 100f) < chance;
    }

    /// <summary>
    /// Picks uniformly among the entries that are not null, and returns null if there are none.
    /// </summary>
    private WorkRiskSO GetRandomWorkRisk(WorkRiskSO[] workRisks)
    {
        if (workRisks == null || workRisks.Length == 0)
        {
            return null;
        }

        List<WorkRiskSO> validRisks = new List<WorkRiskSO>();

        foreach (WorkRiskSO workRisk in workRisks)
        {
            if (workRisk == null)
            {
                continue;
            }

            validRisks.Add(workRisk);
        }

        if (validRisks.Count == 0)
        {
            return null;
        }

        int index = UnityEngine.Random.Range(0, validRisks.Count);
        return validRisks[index];
    }

    /// <summary>
    /// Listeners are notified before the message is logged and sent to the narrator.
    /// </summary>
    private void TriggerRisk(VacancyRuntime runtime, WorkRiskSO workRisk)
    {
        RiskTriggered?.Invoke(runtime, workRisk);

        Debug.Log(
            $"WORK RISK → " +
            $"{runtime.Monster.Name} | " +
            $"{runtime.Vacancy.CompanyName} / {runtime.Vacancy.PositionName} | " +
            $"{workRisk.RiskName} | " +
            $"шанс ЧП: {runtime.CrushChance:F1}%"
        );

        GameNarrator.System("Проишествие! " + runtime.Monster.Name + " | " + runtime.Vacancy.CompanyName + " / " + runtime.Vacancy.PositionName + " | " + workRisk.RiskName + " | ");
    }
}
