/*
 * Shows an input blocker while a global turn runs. Turn start activates it, turn finish hides it,
 * and Start hides it when the scene launches.
 */
using UnityEngine;

public class TurnInputController : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private CroupierController croupier;

    [Header("Блокировка")]
    [SerializeField] private GameObject inputBlocker;

    private void OnEnable()
    {
        croupier.GlobalTurnStarted += OnTurnStarted;
        croupier.GlobalTurnFinished += OnTurnFinished;
    }

    private void OnDisable()
    {
        croupier.GlobalTurnStarted -= OnTurnStarted;
        croupier.GlobalTurnFinished -= OnTurnFinished;
    }

    private void Start()
    {
        inputBlocker.SetActive(false);
    }

    private void OnTurnStarted(int currentTurn)
    {
        inputBlocker.SetActive(true);
    }

    private void OnTurnFinished(int currentTurn)
    {
        inputBlocker.SetActive(false);
    }
}
