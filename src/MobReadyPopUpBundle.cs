/*
 * Holds a mob popup's transform, labels for its mob, post and status names, a species image and a
 * background image, all exposed read-only.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MobReadyPopUpBundle : MonoBehaviour
{
    [SerializeField] private Transform popUp;
    [SerializeField] private TMP_Text mobName;
    [SerializeField] private TMP_Text postName;
    [SerializeField] private TMP_Text statusName;
    [SerializeField] private Image speciesImg;
    [SerializeField] private Image bg;
    
    public Transform PopUp => popUp;
    public TMP_Text MobName => mobName;
    public TMP_Text PostName => postName;
    public TMP_Text StatusName => statusName;
    public Image SpeciesImg => speciesImg;
    public Image Bg => bg;
}
