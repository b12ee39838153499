/*
 * Serializable equipment record with a name, a slot, a sprite address string and signed integer
 * modifiers for suspicion, burnout and six monster stats.
 */
using System;
using UnityEngine;

[Serializable]
public class EquipmentItem
{
    public string ItemName;
    public EquipmentSlot Slot;

    public string SpriteAddress;

    public int SuspicionModifier;
    public int BurnoutModifier;
    public int CharismaModifier;
    public int PatienceModifier;
    public int LearningModifier;
    public int EnergyModifier;
    public int CarefulnessModifier;
    public int AdaptabilityModifier;
}
