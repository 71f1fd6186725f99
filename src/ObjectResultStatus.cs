/// <summary>
/// Stat kinds, numbered in order from MaxHp at 0 through NotifySight at 22.
/// </summary>
public enum ObjectResultStatus
{
	MaxHp,
	MaxMp,
	NormalAtkMin,
	NormalAtkMax,
	NormalDef,
	CriProbability,
	CriAtk,
	SkillAtk,
	SkillCriProbability,
	SkillCriAtk,
	TrueDamage,
	DamageReduction,
	AtkSpeed,
	RunSpeed,
	FeverTime,
	FeverCharge,
	SkillCoolTime,
	SkillMpCost,
	PetUseCoolTime,
	DungeonExpReward,
	DungeonGoldReward,
	WalkSpeed,
	NotifySight
}
