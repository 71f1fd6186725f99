/// <summary>
/// Linked skill kinds, numbered 0 to 2 in declaration order.
/// </summary>
public enum LinkedSkillType
{
	ArcherExplosion,
	ArcherArrowRush,
	HammerlinNemesisExecution
}
