/*
 * Holds one mob's ready entry: transform, portrait, background, suspicion and burnout fills, and a
 * nested MobReadyPopUpBundle with its popup references.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobReadyBundle : MonoBehaviour
{
    [SerializeField] private Transform mobTransform;
    [SerializeField] private Image portraitImg;
    [SerializeField] private Image bg;
    [SerializeField] private Image mobSuspicionFill;
    [SerializeField] private Image mobBurnoutFill;
    /// <summary>
    /// Nested bundle, so one reference reaches both the entry and its popup.
    /// </summary>
    [SerializeField] private MobReadyPopUpBundle popUpBundle;

    public Transform MobTransform => mobTransform;
    public Image PortraitImg => portraitImg;
    public Image Bg => bg;
    public Image MobSuspicionFill => mobSuspicionFill;
    public Image MobBurnoutFill => mobBurnoutFill;
    public MobReadyPopUpBundle PopUpBundle => popUpBundle;
}
