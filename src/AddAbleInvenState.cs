/// <summary>
/// Three inventory capacity results, from Enough at 0 to NoMoreInven at 2.
/// </summary>
public enum AddAbleInvenState
{
	Enough,
	RequireMoreInven,
	NoMoreInven
}
