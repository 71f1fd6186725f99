using UnityEngine;

/// <summary>
/// The stage is over: the player stops where it is and idles, and nothing moves it on. A PVP
/// match's P2P puppet idles in it between the other device's acts, and still takes its hits.
/// </summary>
public class AutoBattlePlayerEndGameState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerEndGameState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Loop);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return evt != null && evt._commonEventType == CommonEventType.BuffEvent && !_owner.IsPuppet();
	}
}
