using UnityEngine;

/// <summary>
/// Runs beside every auto-battle state: takes the buffs sent to the player, plays animation sounds,
/// and sends a player who died into the death state.
/// </summary>
public class AutoBattlePlayerGlobalState : AutoBattlePlayerStateBase
{
	public AutoBattlePlayerGlobalState(Player owner) : base(owner)
	{
	}

	public override void Update()
	{
		if (_owner._IsDie && _owner._CurrentStateKey != Constants.ObjectState.AutoPlayerDie)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerDie);
		}
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		if (evt == null)
		{
			return false;
		}
		switch (evt._commonEventType)
		{
		case CommonEventType.BuffEvent:
			TakeBuff(evt as BuffEvent);
			return true;
		case CommonEventType.AnimationEvent:
		{
			AnimationEvent animationEvent = evt as AnimationEvent;
			if (animationEvent != null && animationEvent._AniEventType == AnimationEventType.PlaySound)
			{
				_owner._ObjectAudioController.PlaySound(animationEvent);
				return true;
			}
			break;
		}
		}
		return false;
	}

	/// <summary>
	/// A dead player takes no buff; the death buff sends a player it killed to the death state.
	/// </summary>
	protected void TakeBuff(BuffEvent buffEvent)
	{
		if (buffEvent == null)
		{
			return;
		}
		if (_owner._CurrentStateKey == Constants.ObjectState.AutoPlayerDie || _owner._CurrentStateKey == Constants.ObjectState.ActorDie)
		{
			return;
		}
		if (!_owner.CheckTakeBuff(buffEvent))
		{
			return;
		}
		_owner.TakeBuff(buffEvent);
		if (_owner._IsDie)
		{
			_owner.ChangeState(Constants.ObjectState.AutoPlayerDie);
		}
	}
}
