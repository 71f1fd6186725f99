/// <summary>
/// The knight's effects, by the names its states ask for: the sword trail ("default") that the
/// attack states play, and the player's dash, moving dust and hit flare (Player.GetEffectPathKey).
/// Assets.PrepareEffectAssets reserves them for the knight's script.
/// </summary>
public static class KnightBaseEffect
{
	public const int Default = 550201;

	public static int[] GetEffectPaths()
	{
		return new int[] { Default, 550127, 550114, 550120 };
	}
}
