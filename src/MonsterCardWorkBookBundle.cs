/*
 * Holds one workbook entry on a monster card: its transform and seven labels for name, vacancy,
 * money, contract, completion, result and status.
 */
using TMPro;
using UnityEngine;

public class MonsterCardWorkBookBundle : MonoBehaviour
{
    /// <summary>
    /// The entry's root transform, kept apart from its seven labels.
    /// </summary>
    [SerializeField] private Transform workBookTransform;
    [SerializeField] private TMP_Text workBookNameText;
    [SerializeField] private TMP_Text workBookVacancyText;
    [SerializeField] private TMP_Text workBookMoneyText;
    [SerializeField] private TMP_Text workBookContractText;
    [SerializeField] private TMP_Text workBookCompleteText;
    [SerializeField] private TMP_Text workBookResultText;
    [SerializeField] private TMP_Text workBookStatusText;

    public Transform WorkBookTransform => workBookTransform;
    public TMP_Text WorkBookNameText => workBookNameText;
    public TMP_Text WorkBookVacancyText => workBookVacancyText;
    public TMP_Text WorkBookMoneyText => workBookMoneyText;
    public TMP_Text WorkBookContractText => workBookContractText;
    public TMP_Text WorkBookCompleteText => workBookCompleteText;
    public TMP_Text WorkBookResultText => workBookResultText;
    public TMP_Text WorkBookStatusText => workBookStatusText;
}
