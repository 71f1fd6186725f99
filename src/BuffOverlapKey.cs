/// <summary>
/// Passive buff overlap keys: None is 0, and the four passives follow at 1 to 4.
/// </summary>
public enum BuffOverlapKey
{
	None,
	Passive_PegasusAttackSpeedUp,
	Passive_PegasusAttackUp,
	Passive_CetrifugalForceAttackSpeedUp,
	Passive_ManaShield
}
