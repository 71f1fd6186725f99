/// <summary>
/// Field mission kinds whose values are consecutive fixed nine-digit codes, not small indexes.
/// </summary>
public enum FieldMissionType
{
	TimeAttack = 550101001,
	Skill = 550101002,
	Potion = 550101003,
	Die = 550101004,
	Combo = 550101005,
	ObjectDestroy = 550101006,
	Trap = 550101007
}
