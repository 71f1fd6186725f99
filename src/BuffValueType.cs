/// <summary>
/// Kinds of buff value: None 0, Constant 1, Percent 2, and two HP percent kinds at 3 and 4.
/// </summary>
public enum BuffValueType
{
	None,
	Constant,
	Percent,
	MaxHpPercent,
	CurHpPercent
}
