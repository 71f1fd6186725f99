/// <summary>
/// Boss raid mode states, ordered from None at 0 through End at 11.
/// </summary>
public enum BossRaidStateType
{
	None,
	Init,
	AssetBundleLoad,
	Intro,
	Ready,
	Start,
	Progress,
	Death,
	Fail,
	Success,
	Result,
	End
}
