/// <summary>
/// League tiers, from None at 0 through Master at 5.
/// </summary>
public enum LeagueType
{
	None,
	Junior,
	Veteran,
	Hero,
	Grand,
	Master
}
