using UnityEngine;

/// <summary>
/// Death: the player leaves the fight, plays its death motion and waits to be revived.
/// </summary>
public class AutoBattlePlayerDieState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerDieState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		SingletonGameObjectBase<ObjectManager>.Instance.ResetAggro(_owner);
		_owner.DieProcess();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.die_001.ToString(), WrapMode.Once, true);
	}

	/// <summary>
	/// Every buff is swallowed while dead.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return evt != null && evt._commonEventType == CommonEventType.BuffEvent;
	}
}
