/// <summary>
/// Who speaks a narrator message; TopChatController picks the name and colour by it.
/// </summary>
public enum GameNarratorAuthor
{
    System,
    Arbiter,
    Croupier,
    ICQ,
    JobExchange,
    Warehouse,
    RedPlayer
}
