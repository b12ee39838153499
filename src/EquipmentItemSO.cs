/*
 * Editor-created asset for one equipment item, made from the MonsterHR asset menu; it mirrors the
 * equipment record but holds a direct Sprite reference and a description instead of a sprite
 * address.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MonsterHR/Equipment Item")]
public class EquipmentItemSO : ScriptableObject
{
    public string ItemName;
    public EquipmentSlot Slot;

    public Sprite Sprite;

    public string Description;

    [Header("Влияние")]
    public int SuspicionModifier;
    public int BurnoutModifier;

    [Header("Модификаторы параметров")]
    public int CharismaModifier;
    public int PatienceModifier;
    public int LearningModifier;
    public int EnergyModifier;
    public int CarefulnessModifier;
    public int AdaptabilityModifier;
}
