/*
 * Serializable chat message that stores a sender, its text and a message type; the constructor
 * uses plain text as the type when none is given.
 */
using System;

[Serializable]
public class ChatMessageData
{
    public MessageSender Sender;
    public MessageType Type;
    public string Text;

    public ChatMessageData(MessageSender sender, string text, MessageType type = MessageType.Text)
    {
        Sender = sender;
        Text = text;
        Type = type;
    }
}
