using UnityEngine;

/// <summary>
/// The knight's roll: a quick dodge forward or backward. Rolling keeps the attack combo count
/// (UserKnightAttackState checks for it) and counts as a roll in the stage record.
/// </summary>
public class KnightRollSkill : Skill, IRollSkill
{
	private bool _isForward = true;

	public bool IsForwardDirection()
	{
		return _isForward;
	}

	public void SetDirection(bool forward)
	{
		_isForward = forward;
	}
}
