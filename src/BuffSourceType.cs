/// <summary>
/// Buff source bits: NormalAttack 1, PowerAttack 2, Skill 4 and Invoke 8, so sources combine with
/// OR.
/// </summary>
public enum BuffSourceType
{
	None,
	NormalAttack,
	PowerAttack,
	Skill = 4,
	Invoke = 8
}
