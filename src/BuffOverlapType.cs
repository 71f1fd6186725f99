/// <summary>
/// Overlap policy values for buffs: Ignore 0, Replace 1, Merge 2.
/// </summary>
public enum BuffOverlapType
{
	Ignore,
	Replace,
	Merge
}
