using UnityEngine;

/// <summary>
/// Runs to the target; in attack range it attacks, and a lost target sends it back to idle.
/// </summary>
public class AutoBattlePlayerMoveToTargetState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerMoveToTargetState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.ToString(), WrapMode.Loop);
		ObjectBase target = FindTarget();
		if (target != null)
		{
			_owner._MoveController.MoveToTargetObject(target, _owner._DetectAttackRange);
		}
	}

	public override void Update()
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
			_owner.ChangeState(Constants.ObjectState.AutoPlayerMoveToAttack);
		}
	}

	public override void Leave()
	{
		_owner._MoveController.Stop();
	}
}
