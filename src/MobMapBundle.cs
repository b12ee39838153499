/*
 * Holds one mob's map marker: its transform and three images for the icon, mobObod and background.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobMapBundle : MonoBehaviour
{
    [SerializeField] private Transform mobTransform;
    [SerializeField] private Image mobIcon;
    [SerializeField] private Image mobObod;
    [SerializeField] private Image mobBg;
    
    public Transform MobTransform => mobTransform;
    public Image MobIcon => mobIcon;
    public Image MobObod => mobObod;
    public Image MobBg => mobBg;
}
