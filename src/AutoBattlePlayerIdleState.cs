using UnityEngine;

/// <summary>
/// Stands and looks for an enemy in sight; the first one found starts the fight.
/// </summary>
public class AutoBattlePlayerIdleState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerIdleState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop);
	}

	public override void Update()
	{
		ObjectBase target = GameUtil.SearchEnemy(_owner, _owner._NotifySight, 360f, true);
		if (target == null)
		{
			return;
		}
		_owner.ChangeTarget(target);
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
