/*
 * Picks at most one work incident per call for a working vacancy, limited by turn number.
 * TryGetRisk keeps only vacancies that have a vacancy and a monster, have not been used yet, and
 * hold at least one non-null risk. It then picks one of them at random, and a random non-null risk
 * from it. The chosen vacancy asset is remembered so it is never picked again until ResetDemo, and
 * the next allowed turn moves forward by the configured pause. HasPlayed reads the same set.
 */
using System.Collections.Generic;
using UnityEngine;

public class DemoRiskController : MonoBehaviour
{
    [Header("Настройки")]
    [SerializeField][InspectorName("Первый ход для ЧП")]
    private int firstRiskTurn;
    [SerializeField][InspectorName("Пауза между ЧП в ходах")]
    private int turnsBetweenRisks;

    /// <summary>
    /// Earliest turn on which TryGetRisk may succeed; set to firstRiskTurn in Awake and in
    /// ResetDemo. Example: firstRiskTurn 3 and pause 4, with a risk fired on turn 5, make turn 9
    /// the next possible one.
    /// </summary>
    private int nextAllowedTurn;
    /// <summary>
    /// Keyed by the VacancySO asset, so two runtimes that share one asset count as a single played
    /// vacancy.
    /// </summary>
    private readonly HashSet<VacancySO> playedVacancies = new HashSet<VacancySO>();

    private void Awake()
    {
        nextAllowedTurn = firstRiskTurn;
    }

    public bool TryGetRisk(int currentTurn, IReadOnlyList<VacancyRuntime> workingVacancies,
        out VacancyRuntime runtime, out WorkRiskSO risk)
    {
        // Outs are cleared first so every false return leaves both null.
        runtime = null;
        risk = null;

        // Calls before the allowed turn return false and change no state.
        if (currentTurn < nextAllowedTurn)
        {
            return false;
        }

        if (workingVacancies == null ||
            workingVacancies.Count == 0)
        {
            return false;
        }

        List<VacancyRuntime> candidates = new List<VacancyRuntime>();

        for (int i = 0; i < workingVacancies.Count; i++)
        {
            VacancyRuntime candidate = workingVacancies[i];

            if (candidate == null ||
                candidate.Vacancy == null ||
                candidate.Monster == null)
            {
                continue;
            }

            if (playedVacancies.Contains(candidate.Vacancy))
            {
                continue;
            }

            WorkRiskSO[] risks = candidate.Vacancy.WorkRisks;

            if (risks == null ||
                risks.Length == 0)
            {
                continue;
            }

            // Only vacancies with at least one non-null risk qualify, so the second pass over the
            // chosen vacancy below has something to pick.
            bool hasAnyRisk = false;

            for (int j = 0; j < risks.Length; j++)
            {
                if (risks[j] != null)
                {
                    hasAnyRisk = true;
                    break;
                }
            }

            if (!hasAnyRisk)
            {
                continue;
            }

            candidates.Add(candidate);
        }

        if (candidates.Count == 0)
        {
            return false;
        }

        // Random.Range with int arguments excludes the upper bound, giving an index from 0 to
        // Count-1.
        int runtimeIndex = Random.Range(0, candidates.Count);
        runtime = candidates[runtimeIndex];

        WorkRiskSO[] availableRisks = runtime.Vacancy.WorkRisks;

        List<WorkRiskSO> validRisks = new List<WorkRiskSO>();

        for (int i = 0; i < availableRisks.Length; i++)
        {
            WorkRiskSO candidateRisk = availableRisks[i];

            if (candidateRisk == null)
            {
                continue;
            }

            validRisks.Add(candidateRisk);
        }

        // Clears runtime too, so a failed pick never returns a vacancy without a risk.
        if (validRisks.Count == 0)
        {
            runtime = null;
            return false;
        }

        int riskIndex = Random.Range(0, validRisks.Count);
        risk = validRisks[riskIndex];

        // State changes only on success: the vacancy is marked and the pause is counted from the
        // current turn, not from the previous allowed turn.
        playedVacancies.Add(runtime.Vacancy);
        nextAllowedTurn = currentTurn + turnsBetweenRisks;

        Debug.Log(
            $"DEMO RISK → ход {currentTurn} | " +
            runtime.Monster.Name + " | " +
            runtime.Vacancy.CompanyName + " / " +
            runtime.Vacancy.PositionName + " | " +
            risk.RiskName);

        return true;
    }

    public bool HasPlayed(VacancyRuntime runtime)
    {
        if (runtime == null ||
            runtime.Vacancy == null)
        {
            return false;
        }

        return playedVacancies.Contains(runtime.Vacancy);
    }

    /// <summary>
    /// Restores the starting state without a new Awake.
    /// </summary>
    public void ResetDemo()
    {
        playedVacancies.Clear();
        nextAllowedTurn = firstRiskTurn;
    }
}
