/*
 * Holds one mob's UI references in the home view: transform, name label, portrait, species and
 * estate images, and two fill images for burnout and suspicion.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MobHomeBundle : MonoBehaviour
{
    [SerializeField] private Transform mobTransform;
    [SerializeField] private TMP_Text mobName;
    [SerializeField] private Image mobPortrait;
    /// <summary>
    /// Both fills are plain Image references; nothing here sets their fill amount.
    /// </summary>
    [SerializeField] private Image mobBurnoutFill;
    [SerializeField] private Image mobSuspicionFill;
    [SerializeField] private Image mobSpecies;
    [SerializeField] private Image mobEstate;

    public Transform MobTransform => mobTransform;
    public TMP_Text MobName => mobName;
    public Image MobPortrait => mobPortrait;
    public Image MobBurnoutFill => mobBurnoutFill;
    public Image MobSuspicionFill => mobSuspicionFill;
    public Image MobSpecies => mobSpecies;
    public Image MobEstate => mobEstate;
}
