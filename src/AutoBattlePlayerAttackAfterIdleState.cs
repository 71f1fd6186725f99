using UnityEngine;

/// <summary>
/// A short combat stance after a combo; the fight goes on as soon as it is over.
/// </summary>
public class AutoBattlePlayerAttackAfterIdleState : AutoBattlePlayerStateBase
{
	/// <summary>
	/// How long the stance lasts, in seconds.
	/// </summary>
	protected float _afterIdleTime = 0.2f;

	protected float _elapsedTime;

	public AutoBattlePlayerAttackAfterIdleState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_elapsedTime = 0f;
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.atk_idle_001.ToString(), WrapMode.Loop);
	}

	public override void Update()
	{
		_elapsedTime += Time.deltaTime;
		if (_elapsedTime >= _afterIdleTime)
		{
			ThinkNextAction();
		}
	}
}
