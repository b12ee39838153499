/// <summary>
/// Values of MonsterData.StatusIndex, in the order of ClientType.Status.
/// </summary>
public enum MonsterStatus
{
    Unemployed, // безработный
    ToWork, // идёт на работу
    FromWork, // идёт с работы
    Busy, // работает
    Resting, // отдыхает
    Disclosed // раскрыт
}
