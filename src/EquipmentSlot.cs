/// <summary>
/// The ten equipment slots of the monster card.
/// </summary>
public enum EquipmentSlot
{
    Hat,
    Glasses,
    Scarf,
    Belt,
    Gloves,
    Headphones,
    Mustache,
    Shirt,
    Pants,
    Boots
}
