/*
 * Shows a popup when the work risk controller triggers a risk, and lets the player choose how to
 * answer it. The vacancy and risk are stored, and the popup is filled with their title,
 * description and optional image. Ignore hides the popup and raises RiskIgnored; Resolve hides it
 * and opens the mini-game for the same pair. Both clear the stored pair first, so each popup can
 * be answered only once.
 */
using System;
using UnityEngine;

public class WorkRiskPopupController : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private WorkRiskController workRiskController;
    [SerializeField] private WorkMiniGameController workMiniGameController;

    [Header("UI")]
    [SerializeField] private WorkRiskPopupBundle bundle;

    public event Action<VacancyRuntime, WorkRiskSO> RiskIgnored;

    private VacancyRuntime currentRuntime;
    private WorkRiskSO currentRisk;

    private void OnEnable()
    {
        workRiskController.RiskTriggered += OnRiskTriggered;
    }

    private void OnDisable()
    {
        workRiskController.RiskTriggered -= OnRiskTriggered;
    }

    private void Start()
    {
        Hide();
    }

    private void OnRiskTriggered(VacancyRuntime runtime, WorkRiskSO workRisk)
    {
        // Incomplete triggers are dropped and leave an already open popup as it was.
        if (runtime == null ||
            runtime.Monster == null ||
            workRisk == null)
        {
            return;
        }

        // A new trigger while the popup is open replaces the stored pair and the popup's content.
        currentRuntime = runtime;
        currentRisk = workRisk;

        bundle.TitleText.text = workRisk.RiskName;
        bundle.DescriptionText.text = workRisk.Description;

        if (workRisk.Image != null)
        {
            bundle.RiskImage.sprite = workRisk.Image;
            bundle.RiskImage.enabled = true;
        }
        else
        {
            bundle.RiskImage.sprite = null;
            bundle.RiskImage.enabled = false;
        }

        Show();
    }

    public void Ignore()
    {
        if (currentRuntime == null ||
            currentRisk == null)
        {
            return;
        }

        // Kept in locals because Clear runs before the event, so a handler that triggers a new
        // risk keeps its own stored pair.
        VacancyRuntime runtime = currentRuntime;
        WorkRiskSO workRisk = currentRisk;

        Hide();
        Clear();

        RiskIgnored?.Invoke(runtime, workRisk);
    }

    public void Resolve()
    {
        if (currentRuntime == null ||
            currentRisk == null)
        {
            return;
        }

        VacancyRuntime runtime = currentRuntime;
        WorkRiskSO workRisk = currentRisk;

        Hide();
        Clear();

        workMiniGameController.Open(runtime, workRisk);
    }

    /// <summary>
    /// Shown and hidden by setting the scale directly, without animation.
    /// </summary>
    private void Show()
    {
        bundle.PopupTransform.localScale = Vector3.one;
    }

    private void Hide()
    {
        bundle.PopupTransform.localScale = Vector3.zero;
    }

    private void Clear()
    {
        currentRuntime = null;
        currentRisk = null;
    }
}
