/// <summary>
/// Male is 0 and Female 1: DefaultPortraits, the gender sprites and MonsterGenerator's roll are
/// indexed by these values.
/// </summary>
public enum Gender
{
    Male,
    Female
}
