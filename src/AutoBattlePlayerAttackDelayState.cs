using UnityEngine;

/// <summary>
/// After an attack swing: the next combo swing follows at once while the target is in range;
/// otherwise the player rests in the after-attack idle.
/// </summary>
public class AutoBattlePlayerAttackDelayState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerAttackDelayState(Player owner) : base(owner)
	{
	}

	public override void Update()
	{
		ObjectBase target = FindTarget();
		if (target == null)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerAttackAfterIdle);
			return;
		}
		if (TryUseSkill(target))
		{
			return;
		}
		if (IsInAttackRange(target))
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerAttack, true, false);
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerAttackAfterIdle);
		}
	}
}
