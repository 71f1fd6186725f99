using UnityEngine;

/// <summary>
/// A buff that forces its receiver into a state (stun, sleep, fear, stone, frozen ...). The state
/// depends on who is hit: _state under direct control and for monsters, _autoState under touch
/// control, _autoBattleState in auto play and for AI puppets. The state gets the buff time.
/// </summary>
public abstract class StateChangeBuff : Buff
{
	protected Constants.ObjectState _state = Constants.ObjectState.None;

	protected Constants.ObjectState _autoState = Constants.ObjectState.None;

	protected Constants.ObjectState _autoBattleState = Constants.ObjectState.None;

	protected StateChangeBuff(BuffEvent buffEvent, ObjectBase receiver) : base(buffEvent, receiver)
	{
	}

	/// <summary>
	/// The arguments handed to the state: the buff time and the buff's sender.
	/// </summary>
	protected object[] GetParams()
	{
		return new object[] { _BuffTotalTime, _Sender };
	}

	/// <summary>
	/// A receiver already in the state gets the buff's values again instead of a second entry.
	/// </summary>
	protected void ResetValue()
	{
		if (_Receiver != null && _Receiver._StateMachine._CurrentState != null)
		{
			_Receiver._StateMachine._CurrentState.SetActionValue(GetParams());
		}
	}

	protected bool IsInState()
	{
		Constants.ObjectState current = _Receiver._StateMachine._CurrentKey;
		return current == _state || current == _autoState || current == _autoBattleState;
	}

	public override void Apply()
	{
		if (IsOnlyActor())
		{
			_ReceiveActor = _Receiver as Actor;
		}
		if (IsDie())
		{
			_IsFinished = true;
			return;
		}
		if (IsInState())
		{
			ResetValue();
		}
		else if (_Receiver.IsHero())
		{
			if (_ReceiveActor == null || _ReceiveActor.CheckAbleOverlapState())
			{
				_Receiver.ChangeState(GetHeroState(), true, GetParams());
			}
		}
		else if (_Receiver.IsAIPuppet())
		{
			_Receiver.ChangeState(_autoBattleState, true, GetParams());
		}
		else
		{
			_Receiver.ChangeState(_state, true, GetParams());
		}
		_IsFinished = true;
	}

	/// <summary>
	/// The hero's state by play mode: auto play, touch control or direct control.
	/// </summary>
	protected Constants.ObjectState GetHeroState()
	{
		if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
		{
			return _autoBattleState;
		}
		if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
		{
			return _autoState;
		}
		return _state;
	}
}
