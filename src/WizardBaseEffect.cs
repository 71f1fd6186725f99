/// <summary>
/// The wizard's effects, by the names its hits ask for: the default attack's hit ("defaultatk",
/// NpcRootBase.BeatenEffect) besides the player's own (PlayerEffect). Assets.PrepareEffectAssets
/// reserves them for the wizard's script.
/// </summary>
public static class WizardBaseEffect
{
	public const int DefaultAtk = 550301;

	public static int[] GetEffectPaths()
	{
		return new int[] { DefaultAtk, 550127, 550114, 550120 };
	}
}
