/// <summary>
/// The player's effects, by the names its states ask for: the dash, moving dust and hit flare
/// (Player.GetEffectPathKey). Assets.PrepareEffectAssets reserves them for a class whose script has
/// no Effect class of its own (archer, wizard, hammerlin): it takes the one of the script's base class.
/// </summary>
public static class PlayerEffect
{
	public static int[] GetEffectPaths()
	{
		return new int[] { 550127, 550114, 550120 };
	}
}
