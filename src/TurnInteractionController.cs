/*
 * Locks the turn button while a global turn runs and unlocks it afterwards. EnableTurnInteraction
 * both re-enables the button and calls Attention on it, at Start and after every finished turn.
 */
using UnityEngine;

public class TurnInteractionController : MonoBehaviour
{
    [SerializeField] private CroupierController croupier;
    [SerializeField] private MobButton turnMobButton;

    private void OnEnable()
    {
        croupier.GlobalTurnStarted += OnTurnStarted;
        croupier.GlobalTurnFinished += OnTurnFinished;
    }

    private void Start()
    {
        EnableTurnInteraction();
    }

    private void OnDisable()
    {
        croupier.GlobalTurnStarted -= OnTurnStarted;
        croupier.GlobalTurnFinished -= OnTurnFinished;
    }

    private void OnTurnStarted(int currentTurn)
    {
        turnMobButton.DisableInteraction();
    }

    private void OnTurnFinished(int currentTurn)
    {
        EnableTurnInteraction();
    }

    private void EnableTurnInteraction()
    {
        turnMobButton.EnableInteraction();
        turnMobButton.Attention();
    }
}
