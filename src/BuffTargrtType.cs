/// <summary>
/// Buff target choices, from Friend_Enemy at 0 to All at 7.
/// </summary>
public enum BuffTargrtType
{
	Friend_Enemy,
	Friend,
	Enemy,
	Target,
	MySelf,
	MySelf_Friend,
	MySelf_Enemy,
	All
}
