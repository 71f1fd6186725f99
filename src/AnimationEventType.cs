/// <summary>
/// Animation event kinds, numbered in order from Attack at 0 to StiffTimeTest at 16.
/// </summary>
public enum AnimationEventType
{
	Attack,
	MovingStart,
	MovingEnd,
	SpawnEffect,
	EndEffect,
	Other,
	EndAni,
	Spasticity,
	Buff,
	PlaySound,
	StartAni,
	SpawnParticle,
	SetShakeValue,
	SetStiffTime,
	SetShakeValueTest,
	OustTest,
	StiffTimeTest
}
