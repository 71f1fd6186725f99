/// <summary>
/// Two daily mission pages: DailyFirstPage is 0 and DailySecodPage is 1.
/// </summary>
public enum DailyMissionPage
{
	DailyFirstPage,
	DailySecodPage
}
