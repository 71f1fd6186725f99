using UnityEngine;

/// <summary>
/// Knocked back: plays the knock-back motion for its play time, then the fight goes on. Class
/// states set the play time and the ratio of it at which the player is back on its feet.
/// </summary>
public class AutoBattlePlayerKnockBackState : AutoBattlePlayerStateBase
{
	protected float _checkPointRatio = 0.5f;

	protected float _totalPlayTime = 1f;

	protected float _elapsedTime;

	public AutoBattlePlayerKnockBackState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_elapsedTime = 0f;
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.knockback_001.ToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		_elapsedTime += Time.deltaTime;
		if (_elapsedTime >= _totalPlayTime)
		{
			ThinkNextAction();
		}
	}

	/// <summary>
	/// Past the checkpoint the player is standing again, and a new knock-back restarts the motion.
	/// Before it further knock-backs are swallowed.
	/// </summary>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt != null && evt._commonEventType == CommonEventType.BuffEvent)
		{
			BuffEvent buffEvent = evt as BuffEvent;
			if (buffEvent != null && Buff.IsKnockBackBuff(buffEvent._BuffCode) && _elapsedTime < _totalPlayTime * _checkPointRatio)
			{
				return true;
			}
		}
		return false;
	}
}
