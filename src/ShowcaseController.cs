/*
 * Holds equipment assets in a fixed row of image slots and hands them to DresserController when
 * clicked. Awake gives currentItems one null entry per slot, so both lists share indices from then
 * on. AddItem fills the first empty slot, showing the sprite and enabling its button. A click
 * passes the item to ShowItem and empties the slot only if equipping succeeded. DresserController
 * also calls AddItem to take unequipped items back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShowcaseController : MonoBehaviour
{
    [SerializeField] private List<Image> slots;

    [SerializeField] private DresserController dresserController;

    private readonly List<EquipmentItemSO> currentItems = new();

    public IReadOnlyList<Image> Slots => slots;

    private void Awake()
    {
        currentItems.Clear();

        if (slots == null)
            return;

        for (int i = 0; i < slots.Count; i++)
        {
            // An entry is added even for a null slot, so index i in currentItems always matches
            // index i in slots.
            currentItems.Add(null);

            var slot = slots[i];

            if (slot == null)
                continue;

            var button = slot.GetComponent<MobButton>();

            if (button == null)
                continue;

            // Buttons start disabled because every slot starts empty.
            button.enabled = false;

            // A copy of i for the handler, because a lambda capturing the for-loop variable itself
            // would see its final value.
            int slotIndex = i;
            button.Released += _ => OnSlotClick(slotIndex);
        }
    }

    public EquipmentItemSO GetRandomItem()
    {
        var items = WorldWarehouse.AllItems;

        if (items == null || items.Count == 0)
        {
            Debug.LogWarning("SHOWCASE → в WorldWarehouse нет предметов");
            return null;
        }

        // Unity's integer Random.Range excludes the upper bound, so with 5 items the index is 0 to
        // 4.
        int index = Random.Range(0, items.Count);

        return items[index];
    }

    public void GiveRandomItem()
    {
        var item = GetRandomItem();

        if (item == null)
            return;

        // The result is ignored: with no free slot, the item is simply not added.
        AddItem(item);
    }

    public bool AddItem(EquipmentItemSO item)
    {
        if (item == null)
            return false;

        int freeIndex = GetFreeSlotIndex();

        if (freeIndex < 0)
        {
            Debug.LogWarning("SHOWCASE → нет свободных слотов");
            return false;
        }

        var slot = slots[freeIndex];

        if (slot == null)
            return false;

        currentItems[freeIndex] = item;

        slot.sprite = item.Sprite;
        slot.enabled = item.Sprite != null;

        var button = slot.GetComponent<MobButton>();

        if (button != null)
            button.enabled = true;

        Debug.Log("SHOWCASE → добавлен предмет: " + item.ItemName);

        GameNarrator.Warehouse("На складе появился предмет \"" + item.ItemName + "\"");
        return true;
    }

    /// <summary>
    /// Scans in slot order and skips null images. With slot 0 filled and slot 1 having no image,
    /// the result is 2; it is -1 when no slot is free.
    /// </summary>
    private int GetFreeSlotIndex()
    {
        for (int i = 0; i < currentItems.Count; i++)
        {
            if (currentItems[i] == null && slots[i] != null)
                return i;
        }

        return -1;
    }

    private void OnSlotClick(int index)
    {
        if (index < 0 || index >= currentItems.Count)
            return;

        var item = currentItems[index];

        if (item == null)
            return;

        if (dresserController == null)
        {
            Debug.LogWarning("SHOWCASE → DresserController не назначен");
            return;
        }

        if (!dresserController.IsCardOpen())
        {
            Debug.Log("SHOWCASE → карточка моба закрыта. " + item.ItemName + " пока не надеваем.");
            return;
        }

        bool shown = dresserController.ShowItem(item);

        if (!shown)
        {
            Debug.LogWarning("SHOWCASE → не удалось показать " + item.ItemName + " на мобе");
            return;
        }

        // The slot is emptied only after ShowItem succeeded, so a refused item stays available
        // here.
        ClearSlot(index);

        Debug.Log("SHOWCASE → " + item.ItemName + " передан Дрессеру");
    }

    private void ClearSlot(int index)
    {
        if (index < 0 || index >= currentItems.Count)
            return;

        if (index >= slots.Count)
            return;

        currentItems[index] = null;

        var slot = slots[index];

        if (slot == null)
            return;

        slot.sprite = null;
        slot.enabled = false;

        var button = slot.GetComponent<MobButton>();

        if (button != null)
            button.enabled = false;
    }

    /// <summary>
    /// Empties every slot without handing the items anywhere else. The index check covers calls
    /// made before Awake has filled currentItems.
    /// </summary>
    public void Clear()
    {
        if (slots == null)
            return;

        for (int i = 0; i < slots.Count; i++)
        {
            if (i < currentItems.Count)
                currentItems[i] = null;

            var slot = slots[i];

            if (slot == null)
                continue;

            slot.sprite = null;
            slot.enabled = false;

            var button = slot.GetComponent<MobButton>();

            if (button != null)
                button.enabled = false;
        }
    }
}
