using UnityEngine;

/// <summary>
/// Base of a raid boss's skill states: a skill may be used once its cool-down has passed since
/// its last use; the raid resets the cool-downs when a new round starts.
/// </summary>
public class RaidMonsterSkillStateBase : BaseMonsterState
{
	/// <summary>
	/// Seconds between two uses of the skill.
	/// </summary>
	protected float _skillCoolTime;

	protected float _lastUseTime = float.MinValue;

	public RaidMonsterSkillStateBase(RaidMonsterBase owner) : base(owner)
	{
	}

	public bool IsAbleUseSkill()
	{
		return Time.time - _lastUseTime >= _skillCoolTime;
	}

	public override void Enter()
	{
		_lastUseTime = Time.time;
	}

	public void ResetSkillUseTime()
	{
		_lastUseTime = float.MinValue;
	}
}
