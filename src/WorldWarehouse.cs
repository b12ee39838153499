/*
 * Serves one Inspector-assigned list of equipment assets through static lookups. Awake stores the
 * component in a static field, so every static member reads whichever instance woke last and needs
 * that Awake to have run.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldWarehouse : MonoBehaviour
{
    [SerializeField] private List<EquipmentItemSO> allItems = new();

    private static WorldWarehouse instance;

    public static IReadOnlyList<EquipmentItemSO> AllItems => instance.allItems;

    private void Awake()
    {
        instance = this;
    }

    public static List<EquipmentItemSO> GetItemsBySlot(EquipmentSlot slot)
    {
        var result = new List<EquipmentItemSO>();

        foreach (var item in instance.allItems)
        {
            if (item.Slot == slot)
                result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// Filters by slot and by minimum modifiers: an item passes only if each of its six modifiers
    /// is at least the given value. For example, charisma 2 rejects an item with CharismaModifier
    /// 1, and a 0 rejects any negative modifier in that stat.
    /// </summary>
    public static List<EquipmentItemSO> GetItemsByModifier(
        EquipmentSlot slot,
        int charisma,
        int patience,
        int learning,
        int energy,
        int carefulness,
        int adaptability)
    {
        var result = new List<EquipmentItemSO>();

        foreach (var item in instance.allItems)
        {
            if (item.Slot != slot)
                continue;

            if (item.CharismaModifier < charisma)
                continue;

            if (item.PatienceModifier < patience)
                continue;

            if (item.LearningModifier < learning)
                continue;

            if (item.EnergyModifier < energy)
                continue;

            if (item.CarefulnessModifier < carefulness)
                continue;

            if (item.AdaptabilityModifier < adaptability)
                continue;

            result.Add(item);
        }

        return result;
    }

    /// <summary>
    /// Exact, case-sensitive name match; with duplicate names the first in list order wins, and
    /// null means no match.
    /// </summary>
    public static EquipmentItemSO GetItem(string itemName)
    {
        foreach (var item in instance.allItems)
        {
            if (item.ItemName == itemName)
                return item;
        }

        return null;
    }
}
