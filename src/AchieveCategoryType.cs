/// <summary>
/// Achievement categories: Daily is 0, Normal 2, Field 3, Item 4 and Count 5.
/// </summary>
public enum AchieveCategoryType
{
	Daily,
	Normal = 2,
	Field,
	Item,
	Count
}
