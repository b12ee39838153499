/*
 * Holds the swap puzzle's UI references: an array of tile RectTransforms, a move layer,
 * description, moves, correct and hint labels, and start and hint buttons held as Transforms.
 */
using TMPro;
using UnityEngine;

public class SwapPuzzleBundle : MonoBehaviour
{
    /// <summary>
    /// Header attributes only group fields in the Inspector and have no runtime effect; tile order
    /// in this array is whatever the Inspector assigns.
    /// </summary>
    [Header("Плитки")] [SerializeField] private RectTransform[] tiles;

    [Header("Слой перемещения")] [SerializeField]
    private RectTransform moveLayer;

    [Header("Тексты")] [SerializeField] private TMP_Text descriptionText;

    [SerializeField] private TMP_Text movesText;

    [SerializeField] private TMP_Text correctText;

    [Header("Кнопки")] [SerializeField] private Transform startButton;

    [SerializeField] private Transform hintButton;

    [SerializeField] private TMP_Text hintText;
  
    public RectTransform[] Tiles => tiles;
    public RectTransform MoveLayer => moveLayer;
    public TMP_Text DescriptionText => descriptionText;
    public TMP_Text MovesText => movesText;
    public TMP_Text CorrectText => correctText;
    public Transform StartButton => startButton;
    public Transform HintButton => hintButton;
    public TMP_Text HintText => hintText;
}
