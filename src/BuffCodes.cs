/// <summary>
/// Buff and effect identifiers whose values are fixed integer codes, so an int cast to this type
/// matches a named member only when it equals one of them exactly. Fake is -1, None is 0 and the
/// two clear codes are 100 and 101; every other member is a nine-digit code. Because Damage has the
/// same value as Hp_Down, the two names compare equal, and a switch cannot list them as separate
/// cases.
/// </summary>
public enum BuffCodes
{
	Fake = -1,
	None = 0,
	Hp_Up = 330110001,
	Maxhp_Up = 330110002,
	Mp_Up = 330110003,
	MaxMp_Up = 330110004,
	Attack_Up = 330110005,
	Defense_Up = 330110006,
	Critical_Up = 330110007,
	AttackSpeed_Up = 330110008,
	MovementSpeed_Up = 330110009,
	AngerTime_Up = 330110016,
	GoldReward_Up = 330110017,
	ExpReward_Up = 330110018,
	Drop_Up = 330110019,
	WaterShield = 330130021,
	InvokeShield = 330130022,
	UnholyShield = 330110023,
	ManaShield = 330130024,
	CriticalAtk_Up = 330110024,
	SkillAttack_Up = 330110025,
	Hp_Down = 330120001,
	Maxhp_Down = 330120002,
	Mp_Down = 330120003,
	MaxMp_Down = 330120004,
	Attack_Down = 330120005,
	Defense_Down = 330120006,
	Critical_Down = 330120007,
	AttackSpeed_Down = 330120008,
	MovementSpeed_Down = 330120009,
	CoolTime_Down = 330120016,
	MpCost_Down = 330120017,
	CriticalAtk_Down = 330120018,
	SkillAttack_Down = 330120019,
	Stun = 330130001,
	Poison = 330130002,
	Slow = 330130003,
	Sleep = 330130004,
	KnockBack = 330130005,
	Bleeding = 330130006,
	Fear = 330130007,
	Stone = 330130008,
	Magnet = 330130009,
	Oust = 330130010,
	Bash = 330130011,
	FireDot = 330130012,
	Magnet2 = 330130013,
	Oust2 = 330130014,
	HpDrain = 330130015,
	KnockBackWeaken = 330130016,
	Slow_Ice = 330130017,
	Slow_Tree = 330130018,
	Frozen = 330130019,
	Poison2 = 330130020,
	Shield = 330130023,
	TakeDamageUp = 330130025,
	ExpReward_Up_Fishing = 330210001,
	/// <summary>
	/// A damage hit: the HP-down buff that every damage row carries (the code GameUtil makes a
	/// DamageEvent for).
	/// </summary>
	Damage = Hp_Down,
	BossHitDebuff = 330120020,
	Silent2 = 330130026,
	BasicAtk_Stop = 330130027,
	FakeDamageSingle = 330130028,
	MovementSpeed_Clear = 100,
	MovementSpeed_Clear_Npc = 101
}
