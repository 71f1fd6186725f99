/*
 * Gives every friend command its number; the values run from 30001 to 30022 without gaps, one per
 * member, so every number in that span casts to a named command.
 */
namespace Constants.Networks.Protocols
{
    /// <summary>
    /// Friend commands (group 3, the login address range 30000 to 39999).
    /// </summary>
    public enum Friend
    {
        InformFriends = 30001,
        InformFriend = 30002,
        InformWait = 30003,
        InformInvite = 30004,
        SendFriendship = 30005,
        CheckFriend = 30006,
        CancelRequestFriendship = 30007,
        CreateFriend = 30008,
        OnlineFriend = 30009,
        DelFriendship = 30010,
        RandomFriend = 30011,
        RandomPlayer = 30012,
        RefusalFriendship = 30013,
        SendStamina = 30014,
        GiveStamina = 30015,
        GetFriendList = 30016,
        CheckChange = 30017,
        FindFriend = 30018,
        /// <summary>
        /// Invite, Create, Refuse and Delete have numbers of their own, separate from
        /// SendFriendship, CreateFriend, RefusalFriendship and DelFriendship.
        /// </summary>
        Invite = 30019,
        Create = 30020,
        Refuse = 30021,
        Delete = 30022,
    }
}
