/// <summary>
/// League is 0.
/// </summary>
public enum ModeListType
{
	League,
	Friend,
	Guild,
	Season
}
