/// <summary>
/// Input permission bits: Move 1, Skill 2, Pet 4; All sets the low eight bits.
/// </summary>
public enum AllowInputType
{
	None,
	Move,
	Skill,
	Pet = 4,
	All = 0xFF
}
