/// <summary>
/// One chat line: its kind (a player chat kind, or the text code of a system message), the sender's
/// name, the text and, for item notices, the item it names.
/// </summary>
public class ChatInfo
{
    public Chat.MessageType _Type;
    public string _Name;
    public string _Message;
    public ItemBase _Item;

    /// <summary>
    /// A system line: the text is shown as it is, with no sender.
    /// </summary>
    public static ChatInfo CreateInfo(string message, Chat.MessageType type)
    {
        ChatInfo info = new ChatInfo();
        info._Type = type;
        info._Name = string.Empty;
        info._Message = message;
        return info;
    }

    public static ChatInfo CreateInfo(string name, string message, Chat.MessageType type)
    {
        ChatInfo info = new ChatInfo();
        info._Type = type;
        info._Name = name;
        info._Message = message;
        return info;
    }

    /// <summary>
    /// An item notice (GetItem, Intensify): the message holds the "[NAME]" token that the chat slot
    /// replaces with the item's name.
    /// </summary>
    public static ChatInfo CreateInfo(string name, string message, ItemBase item, Chat.MessageType type)
    {
        ChatInfo info = CreateInfo(name, message, type);
        info._Item = item;
        return info;
    }
}
