/// <summary>
/// Infinity mode states, from None at 0 through GameOver at 11.
/// </summary>
public enum ModeInfinityStateType
{
	None,
	Init,
	WaitAssetBundleLoaded,
	Ready,
	Start,
	Play,
	NextStageThink,
	NextStageSetup,
	Result,
	TimeOver,
	Death,
	GameOver
}
