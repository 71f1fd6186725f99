using UnityEngine;

/// <summary>
/// The last step before an attack: stops and turns to the target, then attacks while it is still
/// in range, or follows it again when it moved away.
/// </summary>
public class AutoBattlePlayerMoveToAttackState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerMoveToAttackState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
	}

	public override void Update()
	{
		ObjectBase target = FindTarget();
		if (target == null)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerIdle);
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
