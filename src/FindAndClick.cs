/*
 * Runs a click mini-game with a limited number of turns. StartGame resets the counters and the
 * target scales. Each Hit or Miss spends one turn, and Hit also raises the found count, capped at
 * the number of targets. After every click the labels are refreshed. The game ends once all
 * targets are found or maxTurns is reached, and Completed is raised once with the found share from
 * 0 to 1. FinishGame marks the game finished without raising Completed, and any later click is
 * then ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FindAndClick : MonoBehaviour,
    IWorkMiniGame
{
    [Header("UI")]
    [SerializeField] private FindAndClickBundle bundle;

    [Header("Задание")]
    [TextArea(2, 4)]
    [SerializeField] private string description;

    [Header("Цели")]
    [SerializeField] private List<Transform> targets;

    [Header("Ходы")]
    [SerializeField] private int maxTurns;

    /// <summary>
    /// Clicks spent so far; compared against maxTurns to end the game.
    /// </summary>
    private int currentTurn;
    private int foundCount;
    private bool isFinished;

    public event Action<float> Completed;

    public void StartGame()
    {
        Debug.Log(
            "FIND AND CLICK → StartGame | " +
            $"Целей: {TargetCount()} | " +
            $"Попыток: {maxTurns}");

        currentTurn = 0;
        foundCount = 0;
        isFinished = false;

        if (targets != null)
        {
            foreach (Transform target in targets)
            {
                if (target == null)
                {
                    continue;
                }

                target.localScale = Vector3.one;
            }
        }

        UpdateUI();
    }

    public void Hit()
    {
        Debug.Log("FIND AND CLICK → Hit");

        if (isFinished)
        {
            return;
        }

        currentTurn++;
        // Capped so extra hits beyond the target count can't push the found share above one.
        foundCount = Mathf.Min(foundCount + 1, TargetCount());

        Debug.Log(
            "FIND AND CLICK → ПОПАДАНИЕ | " +
            $"Попытка: {currentTurn}/{maxTurns} | " +
            $"Найдено: {foundCount}/{TargetCount()}");

        UpdateUI();
        CheckFinish();
    }

    public void Miss()
    {
        Debug.Log("FIND AND CLICK → Miss");

        if (isFinished)
        {
            return;
        }

        currentTurn++;

        Debug.Log(
            "FIND AND CLICK → ПРОМАХ | " +
            $"Попытка: {currentTurn}/{maxTurns}");

        UpdateUI();
        CheckFinish();
    }

    private void UpdateUI()
    {
        if (bundle == null)
        {
            return;
        }

        bundle.DescriptionText.text = description;

        // Shown counts are floored at zero, so a negative remainder never appears on the labels.
        int clicks = Mathf.Max(
            0,
            maxTurns - currentTurn);

        bundle.ClicksText.text = clicks.ToString();

        int remaining = Mathf.Max(
            0,
            TargetCount() - foundCount);

        bundle.RemainingText.text = remaining.ToString();

        float result = GetResult();

        // The :0 format rounds the percent to a whole number, e.g. 2 of 3 found gives 67%.
        bundle.ResultText.text =
            $"{result * 100f:0}%";

        Debug.Log(
            "FIND AND CLICK → UI | " +
            $"Попыток: {clicks} | " +
            $"Осталось: {remaining} | " +
            $"Результат: {result * 100f:0}%");
    }

    private int TargetCount()
    {
        if (targets == null)
        {
            return 0;
        }

        return targets.Count;
    }

    private float GetResult()
    {
        int total = TargetCount();

        // With no targets the result is 0, and CheckFinish counts every target as found, since 0
        // >= 0.
        if (total <= 0)
        {
            return 0f;
        }

        return Mathf.Clamp01(
            (float)foundCount / total);
    }

    private void CheckFinish()
    {
        // Either condition ends the game; a last click that finds the final target and also uses
        // the final turn still completes once.
        bool allFound =
            foundCount >= TargetCount();

        bool outOfTurns =
            currentTurn >= maxTurns;

        if (!allFound && !outOfTurns)
        {
            return;
        }

        Complete();
    }

    private void Complete()
    {
        // The isFinished check makes Complete fire Completed at most once per StartGame.
        if (isFinished)
        {
            return;
        }

        isFinished = true;

        float result = GetResult();

        Debug.Log(
            "FIND AND CLICK → COMPLETE | " +
            $"Результат: {result * 100f:0}%");

        Completed?.Invoke(result);
    }

    /// <summary>
    /// Only sets the flag, so any later Hit or Miss returns early and no Completed is raised.
    /// </summary>
    public void FinishGame()
    {
        Debug.Log("FIND AND CLICK → FinishGame");

        if (isFinished)
        {
            return;
        }

        isFinished = true;
    }
}
