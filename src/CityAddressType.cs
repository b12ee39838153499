/// <summary>
/// Values of MonsterData.Location. 0 is the monster's own world, where it waits in the contact
/// list; an invited monster is at the institute.
/// </summary>
public enum CityAddressType
{
    World, // свой мир
    INQ // НИИ
}
