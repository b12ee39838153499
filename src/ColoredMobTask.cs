/// <summary>
/// Where a coloured mob is heading: from the base to its work, or back.
/// </summary>
public enum ColoredMobTask
{
    ToWork,
    ToBase
}
