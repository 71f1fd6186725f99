/// <summary>
/// PvP event kinds, None and Result; SpecialRankType below starts at 1.
/// </summary>
public enum PvpEventType
{
	None,
	Result,
}

public enum SpecialRankType
{
	Win = 1,
	Lose = 2,
	Winnings = 3,
	Draw = 4,
}
