using UnityEngine;

/// <summary>
/// The hit reaction: plays the damage motion once, then the fight goes on.
/// </summary>
public class AutoBattlePlayerDamagedState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerDamagedState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.damage_001.ToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			ThinkNextAction();
		}
	}
}
