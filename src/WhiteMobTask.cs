/// <summary>
/// What a white walker is doing on the map.
/// </summary>
public enum WhiteMobTask
{
    StationToBase, // из НИИ на базу
    BaseToStation, // с базы в НИИ
    WorkToBase, // с работы на базу
    Homeless, // ждёт места
    Delivery // доставка
}
