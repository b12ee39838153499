/*
 * Shows and hides the monster card by setting its transform's scale to one or zero. The object's
 * active state is not changed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MonsterCardController : MonoBehaviour
{
    [SerializeField]
    private Transform cardTransform;

    // =====================================================
    // BASIC
    // =====================================================

    public void Show()
    {
        cardTransform.localScale = Vector3.one;
    }

    public void Hide()
    {
        cardTransform.localScale = Vector3.zero;
    }
}
