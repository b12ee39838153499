/// <summary>
/// Who wrote a chat message in a monster's ChatHistory.
/// </summary>
public enum MessageSender
{
    Monster,
    Player
}

public enum MessageType
{
    Text
}
