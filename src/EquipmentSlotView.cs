using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One equipment slot on the card's main bundle: the item image, its modifier pop-up and the button
/// that takes the item off.
/// </summary>
public class EquipmentSlotView : MonoBehaviour
{
    [SerializeField] private EquipmentSlot slot;
    [SerializeField] private Image imageSlot;
    [SerializeField] private EquipPopUpBundle popUp;
    [SerializeField] private MobButton mobButton;

    public EquipmentSlot Slot => slot;
    public Image ImageSlot => imageSlot;
    public EquipPopUpBundle PopUp => popUp;
    public MobButton MobButton => mobButton;
}
