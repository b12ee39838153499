/*
 * Holds inspector links to the four text labels of the find-and-click panel and exposes them
 * read-only. FindAndClick writes into them the description, the clicks left, the targets left and
 * the result percent.
 */
using TMPro;
using UnityEngine;

public class FindAndClickBundle : MonoBehaviour
{
    [Header("Тексты")]
    [SerializeField][InspectorName("Описание")]
    private TMP_Text descriptionText;
    [SerializeField][InspectorName("Попытки")]
    private TMP_Text clicksText;
    [SerializeField][InspectorName("Осталось")]
    private TMP_Text remainingText;
    [SerializeField][InspectorName("Результат")]
    private TMP_Text resultText;

    public TMP_Text DescriptionText => descriptionText;
    public TMP_Text ClicksText => clicksText;
    public TMP_Text RemainingText => remainingText;
    public TMP_Text ResultText => resultText;
}
