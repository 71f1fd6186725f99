using UnityEngine;

/// <summary>
/// Base of the auto-battle states of a player (the hero in auto play, fake party heroes and AI
/// puppets). Holds the shared steps of the fight loop: find an enemy, use a ready skill, and check
/// whether the target is in attack range.
/// </summary>
public class AutoBattlePlayerStateBase : State<object>
{
	protected Player _owner;

	public AutoBattlePlayerStateBase(Player owner)
	{
		_owner = owner;
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return false;
	}

	/// <summary>
	/// The living enemy to fight: the current target while it lives, else the nearest in sight.
	/// </summary>
	protected ObjectBase FindTarget()
	{
		ObjectBase target = _owner._TargetObject;
		if (target == null || target._IsDie)
		{
			target = GameUtil.SearchEnemy(_owner, _owner._NotifySight, 360f, true);
			_owner.ChangeTarget(target);
		}
		return target;
	}

	protected bool IsInAttackRange(ObjectBase target)
	{
		if (target == null)
		{
			return false;
		}
		Vector3 offset = target.transform.position - _owner.transform.position;
		offset.y = 0f;
		return offset.magnitude <= _owner._DetectAttackRange;
	}

	/// <summary>
	/// Once the owner's auto-skill roll has succeeded, uses the first ready skill on the target.
	/// </summary>
	protected bool TryUseSkill(ObjectBase target)
	{
		if (target == null || !_owner._isAbleSkillAction || _owner._MySkills == null)
		{
			return false;
		}
		foreach (int skillCode in new System.Collections.Generic.List<int>(_owner._MySkills.Keys))
		{
			Skill skill = _owner.GetSkill(skillCode);
			if (skill == null || !skill.IsUseAble())
			{
				continue;
			}
			if (_owner.SetUsingSkill(skillCode))
			{
				_owner.ResetAutoUseSkillRate();
				_owner.RotateTarget(target);
				_owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The next step of the fight: a skill, an attack in range, a walk to the target, or idling.
	/// </summary>
	protected void ThinkNextAction()
	{
		ObjectBase target = FindTarget();
		if (target == null)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
			return;
		}
		if (TryUseSkill(target))
		{
			return;
		}
		if (IsInAttackRange(target))
		{
			_owner.RotateTarget(target);
			_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack);
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerMoveToTarget);
		}
	}
}
