using UnityEngine;

/// <summary>
/// The hero's death under direct control: the hero drops out of the fight and waits for a
/// revive (the revive popup, or the stage clear calling EnterRevive).
/// </summary>
public class UserPlayerDieState : UserPlayerStateBase
{
	public UserPlayerDieState(Player owner) : base(owner)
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

	/// <summary>
	/// Brings the hero back with full HP and MP through the resurrection state.
	/// </summary>
	public void EnterRevive()
	{
		_owner.Reset();
		_owner.ChangeState(Constants.ObjectState.ActorResurrection, true);
	}
}
