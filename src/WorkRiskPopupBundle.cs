/*
 * Holds a work risk popup's transform, title and description labels, and risk image, each exposed
 * through a read-only property.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorkRiskPopupBundle : MonoBehaviour
{
    [SerializeField] private Transform popupTransform;
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text descriptionText;
    [SerializeField] private Image riskImage;

    public Transform PopupTransform => popupTransform;
    public TMP_Text TitleText => titleText;
    public TMP_Text DescriptionText => descriptionText;
    public Image RiskImage => riskImage;
}
