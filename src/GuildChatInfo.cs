/// <summary>
/// A guild chat line, which also carries the sender's guild grade.
/// </summary>
public class GuildChatInfo : ChatInfo
{
    public int _Grade;

    public static GuildChatInfo CreateInfo(int grade, string name, string message, Chat.MessageType type)
    {
        GuildChatInfo info = new GuildChatInfo();
        info._Grade = grade;
        info._Type = type;
        info._Name = name;
        info._Message = message;
        return info;
    }
}
