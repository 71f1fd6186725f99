/*
 * One-shot buff that puts the receiver into a stun state chosen by who the receiver is. For the
 * hero, the state depends on the auto-play and control settings. Other actors consult their stun
 * resistance and may be immune, take a damaged state instead, or be stunned. Every path through
 * Apply, including the dead-receiver check, leaves the buff finished.
 */
using UnityEngine;

public class StunBuff : StateChangeBuff
{
	public StunBuff( BuffEvent buffEvent, ObjectBase receiver ) : base( buffEvent, receiver )
	{
		_state = Constants.ObjectState.ActorStun;
		_autoState = Constants.ObjectState.AutoPlayerStun;
		_autoBattleState = Constants.ObjectState.AutoPlayerStun;
	}
	
	public override void Apply ()
	{
		// Caches the receiver as an Actor directly instead of calling base.Apply.
		if( IsOnlyActor() )
		{
			_ReceiveActor = _Receiver as Actor;
		}
		
		if( IsDie() ) return;
		
		// A receiver already in any of the three stun states gets ResetValue instead of a second
		// state change.
		if ( _Receiver._StateMachine._CurrentKey == _state || _Receiver._StateMachine._CurrentKey == _autoState || _Receiver._StateMachine._CurrentKey == _autoBattleState )
		{
			ResetValue();
		}
		else if( _Receiver.IsHero() == true )
		{
			// The hero changes state only when the actor allows an overlapping state; otherwise
			// the buff just ends.
			if( _ReceiveActor.CheckAbleOverlapState() == true )
			{
				switch ( SingletonBase<GameInfo>.Instance._autoPlayType )
				{
				case AutoPlayType.None:
					// With no auto play, a move controller gets the manual stun state and screen
					// touch gets the auto stun state; any other control type changes nothing.
					if( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController )
					{
						_Receiver.ChangeState( _state, true, GetParams() );
					}
					else if( SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch )
					{
						_Receiver.ChangeState( _autoState, true, GetParams() );
					}
					break;
				case AutoPlayType.Auto:
					_Receiver.ChangeState( _autoBattleState, true, GetParams() );
					break;
				}
			}
		}
		else
		{
			// The resistance value is truncated to an int and read as an ApraxicStateReplace.
			switch( (Constants.ApraxicStateReplace)(int)_ReceiveActor._StunResistance )
			{
			case Constants.ApraxicStateReplace.Immunity:
				_IsFinished = true;
				return;
			case Constants.ApraxicStateReplace.Damaged:
					if( _Receiver.IsAIPuppet() == true )
					{
						// A damaged result passes the buff value as the state parameter instead of
						// stunning. AI puppets use the auto-player variant.
						_Receiver.ChangeState( Constants.ObjectState.AutoPlayerDamaged, true, new object[]{_BuffValue} );
					}
					else
					{
						_Receiver.ChangeState( Constants.ObjectState.ActorDamaged, true, new object[]{_BuffValue} );
					}
				break;
			default:
					if( _Receiver.IsAIPuppet() == true )
					{
						_Receiver.ChangeState( _autoBattleState, true, GetParams() );
					}
					else
					{
						_Receiver.ChangeState( _state, true, GetParams() );
					}
				break;
			}
		}
		
		_IsFinished = true;
	}
}
