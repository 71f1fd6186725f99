/// <summary>
/// None is 0; the others are the list types the server takes, League 1 to Season 4.
/// </summary>
public enum ModeListType
{
	None,
	League,
	Friend,
	Guild,
	Season
}
