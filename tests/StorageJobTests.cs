/*
 * Moves an item between storage and a monster's card and checks that the stat modifiers are
 * applied and then reverted. It also queries the item catalogue by name, slot and modifiers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StorageJobTests
{
    [Fact]
    public void StoredItemIsPutOnTheOpenCardAndTakenBackOff()
    {
        TestGame game = new TestGame();
        MonsterData monster = game.BringMonsterHome();
        game.Do("call Showcase GiveRandomItem");
        Image slot = game.Get<Image>("Slot1");
        EquipmentItemSO item = WorldWarehouse.AllItems.Single(i => i.Sprite == slot.sprite);
        int charisma = monster.Charisma;
        float suspicion = monster.Suspicion;

        // With no card open, clicking the slot leaves the item in storage.
        game.Do("click Slot1");
        Assert.Same(item.Sprite, slot.sprite);

        game.Do("click HomeMob1");
        // With the card open, the same click equips the item. Its slot image turns on, the storage
        // slot empties, and the item's charisma and suspicion modifiers are added.
        game.Do("click Slot1");

        Image worn = game.Get<Image>("Equip" + item.Slot + "Image");
        Assert.True(worn.enabled);
        Assert.False(slot.enabled);
        Assert.Equal(charisma + item.CharismaModifier, monster.Charisma);
        Assert.Equal(suspicion + item.SuspicionModifier, monster.Suspicion);
        Assert.Equal(item.ItemName, monster.Equipments.Single().ItemName);

        // Clicking the worn slot returns the sprite to storage and removes the modifiers again.
        game.Do("click Equip" + item.Slot);

        Assert.False(worn.enabled);
        Assert.Same(item.Sprite, slot.sprite);
        Assert.Equal(charisma, monster.Charisma);
        Assert.Equal(suspicion, monster.Suspicion);
        Assert.Empty(monster.Equipments);
    }

    [Fact]
    public void CatalogueAnswersByNameSlotAndModifiers()
    {
        new TestGame();

        Assert.Equal(EquipmentSlot.Hat, WorldWarehouse.GetItem("Панама").Slot);
        Assert.Null(WorldWarehouse.GetItem("Корона"));
        Assert.Equal(2, WorldWarehouse.GetItemsBySlot(EquipmentSlot.Hat).Count);
        Assert.Equal("Цилиндр", WorldWarehouse.GetItemsByModifier(EquipmentSlot.Hat, 1, 0, 0, 0, 0, 0).Single().ItemName);
    }
}
