/*
 * Equips and unequips items on the monster whose card is open, changing both its stats and the
 * card's slot views. ShowcaseController hands an item to ShowItem, which stores an EquipmentItem
 * record on the monster, adds its modifiers to the stats and draws the slot. Clicking a filled
 * slot returns the item to the showcase through AddItem, and only then subtracts the same
 * modifiers. A window counts as open when its localScale is not zero, and the per-slot pop-ups are
 * hidden by scaling them to zero. ShowEquipment redraws all slots from a monster's stored list.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ParamData
{
    public TMP_Text Value;
}

public class DresserController : MonoBehaviour
{
    [SerializeField] private MonsterCardMainBundle bundle;
    [SerializeField] private Transform showcaseTransform;
    [SerializeField] private ShowcaseController showcaseController;
    /// <summary>
    /// Slot views found under the bundle in Awake, including inactive ones. This stays null when no
    /// bundle is assigned, and every slot lookup then finds nothing.
    /// </summary>
    private EquipmentSlotView[] slots;

    private void Awake()
    {
        if (bundle == null)
            return;

        slots = bundle.GetComponentsInChildren<EquipmentSlotView>(true);

        foreach (var slot in slots)
        {
            if (slot == null || slot.MobButton == null)
                continue;

            var currentSlot = slot;
            // Each release handler is bound to its own slot view, so a click unequips whatever
            // item occupies that slot type.
            slot.MobButton.Released += _ => OnEquipmentClick(currentSlot);
        }

        // Every pop-up starts scaled to zero, and this class never scales one back up.
        HideAllPopUps();
    }

    public bool IsCardOpen()
    {
        if (bundle == null)
            return false;

        // Any scale other than exactly zero counts as open, so a partly scaled card is treated as
        // open.
        return bundle.transform.localScale != Vector3.zero;
    }

    private bool IsShowcaseOpen()
    {
        if (showcaseTransform == null)
            return false;

        return showcaseTransform.localScale != Vector3.zero;
    }
    
    /// <summary>
    /// Returns true only when the item was put on the monster. On false, the monster is left
    /// unchanged and ShowcaseController keeps the item in its slot.
    /// </summary>
    public bool ShowItem(EquipmentItemSO item)
    {
        if (item == null)
            return false;

        if (!IsCardOpen())
            return false;

        var monster = MonsterCardPresenter.CurrentMonster;

        if (monster == null)
            return false;

        // One item per slot type: a second item for an occupied slot is refused, so the first must
        // be unequipped through OnEquipmentClick.
        if (HasItemInSlot(monster, item.Slot))
        {
            Debug.Log($"DRESSER → слот {item.Slot} " + "у " + monster.Name + " уже занят");
            return false;
        }

        var slot = GetSlot(item.Slot);

        if (slot == null)
        {
            Debug.LogWarning($"DRESSER → слот {item.Slot} не найден");
            return false;
        }

        if (slot.ImageSlot == null)
        {
            Debug.LogWarning($"DRESSER → у слота {item.Slot} " + "нет ImageSlot");
            return false;
        }

        // The monster keeps its own record of the item's name, slot and modifiers, not the asset
        // itself. The asset is looked up again by name when it is needed.
        var equipment = CreateEquipmentItem(item);

        if (monster.Equipments == null)
            monster.Equipments = new List<EquipmentItem>();

        monster.Equipments.Add(equipment);
        // Stats change by exactly the record's modifiers, which RemoveModifiers later subtracts.
        // With CharismaModifier 2, a Charisma of 5 becomes 7 and returns to 5 on unequip.
        ApplyModifiers(monster, equipment);

        slot.ImageSlot.sprite = item.Sprite;
        slot.ImageSlot.enabled = item.Sprite != null;

        // The pop-up text is filled now, but the pop-up stays hidden.
        FillPopUp(slot, equipment);
        HidePopUp(slot);

        MonsterCardPresenter.Show(monster);

        Debug.Log("DRESSER → " + item.ItemName + " надет на " + monster.Name + ". " + $"Слот: {item.Slot}");

        return true;
    }
    
    /// <summary>
    /// Unequipping needs both the card and the showcase open, and the item must fit back into the
    /// showcase. If AddItem fails, for example when no showcase slot is free, the monster keeps the
    /// item and its stats.
    /// </summary>
    private void OnEquipmentClick(EquipmentSlotView slot)
    {
        if (slot == null)
            return;

        if (!IsCardOpen())
            return;

        if (!IsShowcaseOpen())
        {
            Debug.Log("DRESSER → хранилище закрыто. Снять предмет нельзя.");
            return;
        }

        if (showcaseController == null)
        {
            Debug.LogWarning("DRESSER → ShowcaseController не назначен");
            return;
        }

        var monster = MonsterCardPresenter.CurrentMonster;

        if (monster == null || monster.Equipments == null)
            return;

        var equipment = GetEquipment(monster, slot.Slot);

        if (equipment == null)
            return;

        // The stored record holds only the name, so the asset to return is found in
        // WorldWarehouse. An item whose name is not there cannot be removed this way.
        var itemSO = WorldWarehouse.GetItem(equipment.ItemName);

        if (itemSO == null)
            return;

        if (!showcaseController.AddItem(itemSO))
        {
            Debug.Log("DRESSER → " + equipment.ItemName + " не удалось вернуть в хранилище");
            return;
        }

        // Stats are restored only after the showcase has accepted the item.
        RemoveModifiers(monster, equipment);

        monster.Equipments.Remove(equipment);

        HidePopUp(slot);

        if (slot.ImageSlot != null)
        {
            slot.ImageSlot.sprite = null;
            slot.ImageSlot.enabled = false;
        }

        MonsterCardPresenter.Show(monster);

        Debug.Log("DRESSER → " + equipment.ItemName + " снят с " + monster.Name + " и возвращён в хранилище");
    }

    /// <summary>
    /// Only the six personality modifiers get a pop-up line; suspicion and burnout changes are
    /// applied but not shown.
    /// </summary>
    private void FillPopUp(EquipmentSlotView slot, EquipmentItem item)
    {
        if (slot == null || slot.PopUp == null)
            return;

        FillMod(slot.PopUp.ModCharisma, item.CharismaModifier);
        FillMod(slot.PopUp.ModPatience, item.PatienceModifier);
        FillMod(slot.PopUp.ModLearning, item.LearningModifier);
        FillMod(slot.PopUp.ModEnergy, item.EnergyModifier);
        FillMod(slot.PopUp.ModCarefulness, item.CarefulnessModifier);
        FillMod(slot.PopUp.ModAdaptability, item.AdaptabilityModifier);
    }

    /// <summary>
    /// Shows one modifier line: 3 gives "+3", -2 gives "-2" through ToString, and 0 hides the line
    /// and blanks its text.
    /// </summary>
    private void FillMod(ModBundle mod, int value)
    {
        if (mod == null)
            return;

        if (mod.ModGO == null || mod.modTmpTxt == null)
            return;

        bool active = value != 0;

        mod.ModGO.SetActive(active);

        if (!active)
        {
            mod.modTmpTxt.text = string.Empty;
            return;
        }

        mod.modTmpTxt.text = value > 0
            ? "+" + value
            : value.ToString();
    }
    
    private void HidePopUp(EquipmentSlotView slot)
    {
        if (slot == null || slot.PopUp == null || slot.PopUp.PopUpTransform == null)
            return;

        slot.PopUp.PopUpTransform.localScale = Vector3.zero;
    }

    private void HideAllPopUps()
    {
        if (slots == null)
            return;

        foreach (var slot in slots)
            HidePopUp(slot);
    }

    private EquipmentItem CreateEquipmentItem(EquipmentItemSO item)
    {
        return new EquipmentItem
        {
            ItemName = item.ItemName,
            Slot = item.Slot,

            SuspicionModifier = item.SuspicionModifier,
            BurnoutModifier = item.BurnoutModifier,

            CharismaModifier = item.CharismaModifier,
            PatienceModifier = item.PatienceModifier,
            LearningModifier = item.LearningModifier,
            EnergyModifier = item.EnergyModifier,
            CarefulnessModifier = item.CarefulnessModifier,
            AdaptabilityModifier = item.AdaptabilityModifier
        };
    }

    /// <summary>
    /// Adds each modifier to the matching stat with no clamping, so a negative modifier can take a
    /// stat below zero.
    /// </summary>
    private void ApplyModifiers(MonsterData monster, EquipmentItem item)
    {
        monster.Charisma += item.CharismaModifier;
        monster.Patience += item.PatienceModifier;
        monster.Learning += item.LearningModifier;
        monster.Energy += item.EnergyModifier;
        monster.Carefulness += item.CarefulnessModifier;
        monster.Adaptability += item.AdaptabilityModifier;

        monster.Suspicion += item.SuspicionModifier;
        monster.Burnout += item.BurnoutModifier;
    }

    /// <summary>
    /// Inverse of ApplyModifiers. It must get the same record that was applied so the stats return
    /// to their values from before equipping.
    /// </summary>
    private void RemoveModifiers(MonsterData monster, EquipmentItem item)
    {
        monster.Charisma -= item.CharismaModifier;
        monster.Patience -= item.PatienceModifier;
        monster.Learning -= item.LearningModifier;
        monster.Energy -= item.EnergyModifier;
        monster.Carefulness -= item.CarefulnessModifier;
        monster.Adaptability -= item.AdaptabilityModifier;

        monster.Suspicion -= item.SuspicionModifier;
        monster.Burnout -= item.BurnoutModifier;
    }
    
    /// <summary>
    /// Returns the first record whose slot matches, skipping null entries. Returns null when the
    /// monster or its list is null or nothing matches.
    /// </summary>
    private EquipmentItem GetEquipment(MonsterData monster, EquipmentSlot slotType)
    {
        if (monster == null || monster.Equipments == null)
            return null;

        foreach (var equipment in monster.Equipments)
        {
            if (equipment == null)
                continue;

            if (equipment.Slot == slotType)
                return equipment;
        }

        return null;
    }

    private bool HasItemInSlot(MonsterData monster, EquipmentSlot slotType)
    {
        return GetEquipment(monster, slotType) != null;
    }

    /// <summary>
    /// If two views share a slot type, the first one in the cached array wins.
    /// </summary>
    private EquipmentSlotView GetSlot(EquipmentSlot slotType)
    {
        if (slots == null)
            return null;

        foreach (var slot in slots)
        {
            if (slot == null)
                continue;

            if (slot.Slot == slotType)
                return slot;
        }

        return null;
    }
    
    /// <summary>
    /// Redraws the slot views from a monster's stored records; stats are not touched here.
    /// </summary>
    public void ShowEquipment(MonsterData monster)
    {
        // Clearing first means slots the new monster leaves empty do not keep the previous
        // monster's sprites.
        ClearEquipmentView();

        if (monster == null || monster.Equipments == null)
            return;

        foreach (var equipment in monster.Equipments)
        {
            if (equipment == null)
                continue;

            var slot = GetSlot(equipment.Slot);

            if (slot == null)
                continue;

            if (slot.ImageSlot == null)
                continue;

            // Records whose name is missing from WorldWarehouse stay on the monster but leave
            // their slot blank.
            var itemSO = WorldWarehouse.GetItem(equipment.ItemName);

            if (itemSO == null)
                continue;

            slot.ImageSlot.sprite = itemSO.Sprite;
            slot.ImageSlot.enabled = itemSO.Sprite != null;
            
            FillPopUp(slot, equipment);
            HidePopUp(slot);
        }
    }

    private void ClearEquipmentView()
    {
        if (slots == null)
            return;

        foreach (var slot in slots)
        {
            if (slot == null)
                continue;

            if (slot.ImageSlot != null)
            {
                slot.ImageSlot.sprite = null;
                slot.ImageSlot.enabled = false;
            }

            HidePopUp(slot);
        }
    }
}
