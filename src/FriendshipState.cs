/// <summary>
/// Friendship states, from None at 0 through TodayDelFriend at 4.
/// </summary>
public enum FriendshipState
{
	None,
	WaitFriendship,
	RequestedFriendship,
	MyFriend,
	TodayDelFriend
}
