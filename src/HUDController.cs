/*
 * Writes the turn number into the HUD text whenever the croupier starts a global turn, and only
 * while this component is enabled.
 */
using UnityEngine;

public class HUDController : MonoBehaviour
{
    [Header("Системы")]
    [SerializeField] private CroupierController croupier;

    [Header("HUD")]
    [SerializeField] private HUDBundle hudBundle;

    #region Unity
    
    private void OnEnable()
    {
        croupier.GlobalTurnStarted += OnGlobalTurnStarted;
    }

    private void OnDisable()
    {
        croupier.GlobalTurnStarted -= OnGlobalTurnStarted;
    }
    
    #endregion
    
    private void OnGlobalTurnStarted(int turn)
    {
        hudBundle.TurnNum.text = turn.ToString();
    }
}
