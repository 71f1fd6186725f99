/// <summary>
/// Async PvP mode states, ordered from None at 0 through End at 8.
/// </summary>
public enum AsyncPvpStateType
{
	None,
	Init,
	WaitAssetBundleLoaded,
	Ready,
	Start,
	NextRoundThink,
	NextRoundSetup,
	Result,
	End
}
