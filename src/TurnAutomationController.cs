/*
 * Plays turns automatically. While auto mode is on, each GlobalTurnFinished from the croupier
 * schedules the next arbiter turn after one frame plus the configured delay. StartAuto also starts
 * a turn at once when none is running. StopAuto clears the flag and cancels any pending start
 * through the shared token source.
 */
using Cysharp.Threading.Tasks;
using System.Threading;
using UnityEngine;

public class TurnAutomationController : MonoBehaviour
{
    [SerializeField] private CroupierController croupier;
    [SerializeField] private ArbiterController arbiter;

    [Header("Auto")]
    [SerializeField] private float autoTurnDelay;

    public bool IsAuto => isAuto;
    private bool isAuto;
    /// <summary>
    /// Created fresh on each StartAuto and cancelled and disposed by StopAuto, so pending starts
    /// from an earlier session are cancelled.
    /// </summary>
    private CancellationTokenSource autoCancellation;

    private void OnEnable()
    {
        croupier.GlobalTurnFinished += OnTurnFinished;
    }

    private void OnDisable()
    {
        croupier.GlobalTurnFinished -= OnTurnFinished;

        StopAuto();
    }

    public void StartAuto()
    {
        if (isAuto)
        {
            return;
        }

        isAuto = true;

        autoCancellation?.Cancel();
        autoCancellation?.Dispose();
        autoCancellation = new CancellationTokenSource();

        if (!croupier.TurnInProgress)
        {
            StartNextTurn(autoCancellation.Token).Forget();
        }
    }

    public void StopAuto()
    {
        isAuto = false;

        autoCancellation?.Cancel();
        autoCancellation?.Dispose();
        autoCancellation = null;
    }

    private void OnTurnFinished(int currentTurn)
    {
        if (!isAuto)
        {
            return;
        }

        if (autoCancellation == null)
        {
            return;
        }

        StartNextTurn(autoCancellation.Token).Forget();
    }

    private async UniTaskVoid StartNextTurn(
        CancellationToken token)
    {
        // Waiting for one Update moves the turn start out of the GlobalTurnFinished callback and
        // into a later frame.
        await UniTask.Yield(
            PlayerLoopTiming.Update,
            token);

        if (autoTurnDelay > 0.0f)
        {
            // The delay is set in seconds and converted to milliseconds, e.g. 0.75 becomes 750.
            await UniTask.Delay(
                Mathf.RoundToInt(autoTurnDelay * 1000.0f),
                cancellationToken: token);
        }

        // Checked again after the waits because auto mode may have been stopped meanwhile.
        if (token.IsCancellationRequested ||
            !isAuto)
        {
            return;
        }

        // No new turn is started while one is already running.
        if (croupier.TurnInProgress)
        {
            return;
        }

        arbiter.StartTurn();
    }
}
