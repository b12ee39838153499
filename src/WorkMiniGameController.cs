/*
 * Hosts one work mini-game at a time for a vacancy and its risk. Open instantiates the risk's
 * prefab into the arcade container, finds its IWorkMiniGame, subscribes to Completed and starts
 * it. On completion the result is clamped, a random showcase item is picked as the reward, and the
 * result card appears after a delay. ConfirmResult adds the reward, hides the card, raises
 * MiniGameCompleted and closes; Skip closes without a result. CloseGame unsubscribes, destroys the
 * instance and clears the session, and later callbacks test currentGame to see whether a game is
 * still open.
 */
using System;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

public class WorkMiniGameController : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private ArcadeMachineBundle bundle;
    [SerializeField] private MiniGameResultController resultController;
    [SerializeField] private ShowcaseController showcaseController;

    [Header("Анимация")]
    [SerializeField] private float animationDuration;

    [Header("Завершение")]
    [SerializeField] private float resultDelay;

    public event Action<VacancyRuntime, WorkRiskSO, float>
        MiniGameCompleted;

    /// <summary>
    /// Session state, all set by Open and reset together by Clear; currentGame null means no game
    /// is open.
    /// </summary>
    private VacancyRuntime currentRuntime;
    private WorkRiskSO currentRisk;

    private GameObject currentGameObject;
    private IWorkMiniGame currentGame;

    private float currentResult;
    private EquipmentItemSO currentReward;

    private void Start()
    {
        Hide();
    }

    public void Open(VacancyRuntime runtime, WorkRiskSO workRisk)
    {
        if (runtime == null ||
            runtime.Monster == null ||
            workRisk == null)
        {
            return;
        }

        // A risk without a prefab is refused before any state changes.
        if (workRisk.MiniGamePrefab == null)
        {
            Debug.LogWarning(
                "WORK MINI GAME → у риска " +
                workRisk.RiskName +
                " не назначен prefab");

            return;
        }

        currentRuntime = runtime;
        currentRisk = workRisk;
        currentResult = 0f;
        currentReward = null;

        bundle.NameGame.text = workRisk.RiskName;

        // Parented to the bundle container, so the game appears inside the arcade machine.
        currentGameObject = Instantiate(
            workRisk.MiniGamePrefab,
            bundle.Container);

        currentGame = FindMiniGame(currentGameObject);

        if (currentGame == null)
        {
            Debug.LogError(
                "WORK MINI GAME → на prefab " +
                workRisk.MiniGamePrefab.name +
                " нет IWorkMiniGame");

            // Without an IWorkMiniGame the instance is destroyed and the state cleared, and the
            // machine is never shown.
            Destroy(currentGameObject);
            Clear();
            return;
        }

        // Subscribed before StartGame so a completion raised during start is still received.
        currentGame.Completed += OnGameCompleted;

        Show();
        currentGame.StartGame();
    }

    private async void OnGameCompleted(float result)
    {
        if (currentGame == null)
        {
            return;
        }

        currentResult = Mathf.Clamp01(result);
        // The reward is chosen when the game ends, so the card shows the same item that
        // ConfirmResult later adds.
        currentReward = showcaseController.GetRandomItem();

        // Called at once so the game ignores further input during the result delay.
        currentGame.FinishGame();

        await UniTask.Delay(
            TimeSpan.FromSeconds(resultDelay));

        // Checked again after the delay because Skip or ConfirmResult may have closed the game
        // meanwhile; in that case no card is shown.
        if (currentGame == null)
        {
            return;
        }

        resultController.Show(currentResult, currentReward);
    }

    public void ConfirmResult()
    {
        if (currentRuntime == null ||
            currentRisk == null ||
            currentGame == null)
        {
            return;
        }

        // Copied to locals up front; CloseGame at the end clears these fields.
        VacancyRuntime runtime = currentRuntime;
        WorkRiskSO workRisk = currentRisk;
        float result = currentResult;

        // A failed AddItem is only logged; the result is still reported.
        if (currentReward != null &&
            !showcaseController.AddItem(currentReward))
        {
            Debug.LogWarning(
                "WORK MINI GAME → не удалось добавить награду: " +
                currentReward.ItemName);
        }

        resultController.Hide();

        MiniGameCompleted?.Invoke(
            runtime,
            workRisk,
            result);

        Debug.Log(
            "WORK MINI GAME → " +
            runtime.Monster.Name +
            " | " +
            workRisk.RiskName +
            " | " +
            $"результат: {result * 100f:0}%");

        CloseGame();
    }

    public void Skip()
    {
        if (currentGame == null)
        {
            return;
        }

        // Skip ends the game without raising MiniGameCompleted and without showing a result card.
        currentGame.FinishGame();

        CloseGame();
    }

    private void CloseGame()
    {
        if (currentGame != null)
        {
            currentGame.Completed -= OnGameCompleted;
        }

        if (currentGameObject != null)
        {
            Destroy(currentGameObject);
        }

        Hide();
        Clear();
    }

    private IWorkMiniGame FindMiniGame(GameObject gameObject)
    {
        // Inactive children are included, and the first behaviour found that implements
        // IWorkMiniGame is used.
        MonoBehaviour[] behaviours = gameObject.GetComponentsInChildren<MonoBehaviour>(true);

        for (int i = 0; i < behaviours.Length; i++)
        {
            if (behaviours[i] is IWorkMiniGame miniGame)
            {
                return miniGame;
            }
        }

        return null;
    }

    private void Show()
    {
        bundle.ArcadeMachineTransform.DOKill();

        bundle.ArcadeMachineTransform.localScale = Vector3.zero;

        bundle.ArcadeMachineTransform
            .DOScale(Vector3.one, animationDuration)
            .SetEase(Ease.OutBack);
    }

    private void Hide()
    {
        bundle.ArcadeMachineTransform.DOKill();

        bundle.ArcadeMachineTransform
            .DOScale(Vector3.zero, animationDuration)
            .SetEase(Ease.InBack);
    }

    private void Clear()
    {
        currentRuntime = null;
        currentRisk = null;
        currentGameObject = null;
        currentGame = null;
        currentResult = 0f;
        currentReward = null;
    }
}
