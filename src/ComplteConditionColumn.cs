/// <summary>
/// Completion condition columns numbered from 1: First 1, Second 2, Third 3.
/// </summary>
public enum ComplteConditionColumn
{
	First = 1,
	Second,
	Third
}
