/*
 * Exposes read-only references to a mini-game result window's parts, set in the Inspector: the
 * window transform, the result text, and the reward item's image and description.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameResultBundle : MonoBehaviour
{
    [Header("Окно")]
    [SerializeField] private Transform resultTransform;

    [Header("Результат")]
    [SerializeField] private TMP_Text resultText;

    [Header("Награда")]
    [SerializeField] private Image itemImage;
    [SerializeField] private TMP_Text itemDescription;

    public Transform ResultTransform => resultTransform;
    public TMP_Text ResultText => resultText;
    public Image ItemImage => itemImage;
    public TMP_Text ItemDescription => itemDescription;
}
