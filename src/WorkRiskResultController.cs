/*
 * Applies the effects of a work incident to the vacancy and its monster, in one of two ways: the
 * fixed deltas for an ignored incident, or one of three banded delta sets chosen by the mini-game
 * score. Both event handlers end in ApplyResult.
 */
using UnityEngine;

public class WorkRiskResultController : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private WorkRiskPopupController workRiskPopupController;
    [SerializeField] private WorkMiniGameController workMiniGameController;

    /// <summary>
    /// The subscriptions are tied to the enabled state, and OnDisable removes the same handlers, so
    /// they are never added twice.
    /// </summary>
    private void OnEnable()
    {
        workRiskPopupController.RiskIgnored += OnRiskIgnored;
        workMiniGameController.MiniGameCompleted += OnMiniGameCompleted;
    }

    private void OnDisable()
    {
        workRiskPopupController.RiskIgnored -= OnRiskIgnored;
        workMiniGameController.MiniGameCompleted -= OnMiniGameCompleted;
    }

    private void OnRiskIgnored(VacancyRuntime runtime, WorkRiskSO workRisk)
    {
        if (workRisk == null)
        {
            return;
        }

        ApplyResult
        (
            runtime,
            workRisk.IgnoreBurnout,
            workRisk.IgnoreSuspicion,
            workRisk.IgnoreEfficiency
        );
    }

    private void OnMiniGameCompleted(
        VacancyRuntime runtime,
        WorkRiskSO workRisk,
        float result
    )
    {
        if (workRisk == null)
        {
            return;
        }

        // The score is clamped to 0 to 1 before the bands are chosen. For example, 0.625 falls
        // into the middle band and applies the Result60 values.
        result = Mathf.Clamp01(result);

        // 0–44%
        if (result < 0.45f)
        {
            ApplyResult
            (
                runtime,
                workRisk.Result30Burnout,
                workRisk.Result30Suspicion,
                workRisk.Result30Efficiency
            );

            return;
        }

        // 45–74%
        if (result < 0.75f)
        {
            ApplyResult
            (
                runtime,
                workRisk.Result60Burnout,
                workRisk.Result60Suspicion,
                workRisk.Result60Efficiency
            );

            return;
        }

        // 75–100%
        ApplyResult
        (
            runtime,
            workRisk.Result90Burnout,
            workRisk.Result90Suspicion,
            workRisk.Result90Efficiency
        );
    }

    /// <summary>
    /// Adds signed deltas to the monster's Burnout and Suspicion and to the vacancy's Efficiency,
    /// with no clamping here. In the log, the format string writes a leading sign for positive and
    /// negative values.
    /// </summary>
    private void ApplyResult
    (
        VacancyRuntime runtime,
        int burnout,
        int suspicion,
        int efficiency
    )
    {
        if (runtime == null || runtime.Monster == null)
        {
            return;
        }

        runtime.Monster.Burnout += burnout;
        runtime.Monster.Suspicion += suspicion;
        runtime.Efficiency += efficiency;

        Debug.Log(
            $"WORK RESULT → {runtime.Monster.Name} | " +
            $"Burnout {burnout:+#;-#;0} | " +
            $"Suspicion {suspicion:+#;-#;0} | " +
            $"Efficiency {efficiency:+#;-#;0}"
        );
    }
}
