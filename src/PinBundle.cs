/*
 * Holds a map pin's references: parent, pin and popup transforms, logo and background images, and
 * pin and vacancy name labels.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PinBundle : MonoBehaviour
{
    [SerializeField] private Transform pinTransformParent;
    [SerializeField] private Transform pinTransform;
    [SerializeField] private Transform popUpTransform;
    [SerializeField] private Image logo;
    [SerializeField] private Image background;
    [SerializeField] private TMP_Text pinName;
    [SerializeField] private TMP_Text vacancyName;

    /// <summary>
    /// Not serialized, so it is always 0.3 on each axis and cannot be changed in the Inspector;
    /// Vector3 is a struct, so the property hands callers a copy.
    /// </summary>
    private Vector3 normalSizePopUp = new Vector3(0.3f, 0.3f, 0.3f);

    public Transform PinTransformParent => pinTransformParent;
    public Transform PinTransform => pinTransform;
    public Transform PopUpTransform => popUpTransform;
    public Image Logo => logo;
    public Image Background => background;
    public TMP_Text PinName => pinName;
    public TMP_Text VacancyName => vacancyName;
    public Vector3 NormalSizePopUp => normalSizePopUp;
}
