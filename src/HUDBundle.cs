/*
 * Exposes the HUD label for the turn number.
 */
using TMPro;
using UnityEngine;

public class HUDBundle : MonoBehaviour
{
    [SerializeField] private TMP_Text turnNum;

    public TMP_Text TurnNum => turnNum;
}
