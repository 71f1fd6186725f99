/*
 * Holds the chat enums. Guild grades and most message kinds use text-code numbers as their values.
 * Chat size, tab and tab animation are plain zero-based indices, and each ends with End, whose
 * value equals the number of members before it.
 */
namespace Chat
{
    /// <summary>
    /// 길드 멤버 등급 (텍스트 코드)
    /// </summary>
    public enum ChatGuildMemberGrade
    {
        /// <summary>
        /// Values run opposite to rank: Master is the lowest at 920275991 and Member the highest at
        /// 920275993, so numeric comparison orders grades backwards.
        /// </summary>
        Member = 920275993,
        SubMaster = 920275992,
        Master = 920275991,
    }

    public enum ChatSize
    {
        None = 0,
        Small,
        Large,
        End,
    }

    public enum ChatTab
    {
        WorldChat = 0,
        Secret,
        Square,
        Guild,
        End,
    }

    public enum ChatTabAnim
    {
        Enable = 0,
        Select,
        Disable,
        End,
    }

    public enum MessageType
    {
        None = 0,
        Channel = 1,
        Square = 2,
        Secret = 3,
        SquareMyChat = 4,
        SecretMyChat = 5,
        GuildChat = 6,

        // 시스템 메시지 (텍스트 코드)
        SystemMessage = 920263100,
        BlockRule = 920263101,
        NoticeMegaphone = 920263102,
        NoticeSecret = 920263103,
        NoticeSquare = 920263104,
        Filter = 920263201,
        OfflineUser = 920263202,
        InvalidUser = 920263203,
        MessageForMe = 920263204,
        InvalidSquare = 920263205,
        MaxSquare = 920263206,
        NoticeChannel = 920263401,
        InvalidChannel = 920263402,
        FullChannel = 920263403,
        /// <summary>
        /// These two come from the 920220 block, not the 92026xxxx run used by the members around
        /// them.
        /// </summary>
        SquareInputAttribute = 920220116,
        StringInputAttribute = 920220117,
        GetItem = 920263301,
        Intensify = 920263302,
        JackpotGem = 920263303,
        JackpotGold = 920263304,
        /// <summary>
        /// Block takes its value from the 920892 block rather than the 92026xxxx run.
        /// </summary>
        Block = 920892003,
        CreateGuild = 920263305,
        NotifyGuild = 920263207,
        LoginGuildUser = 920263208,
        LogoutGuildUser = 920263209,
        PermitGuild = 920263210,
        WithoutGuild = 920263211,
        KickoutGuild = 920263212,
    }
}
