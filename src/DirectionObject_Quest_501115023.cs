/*
 * Equips the owner with two idle states. InitState adds two ment IDs to the owner's ment
 * controller and registers Direction_1 and Direction_2 under Direction1 and Direction2 in its
 * state machine. ClearState removes the two keys. Direction_1 loops idle_003 and Direction_2 plays
 * it once. Neither state overrides Leave.
 */
using UnityEngine;

public class DirectionObject_Quest_501115023 : DirectionObject_Base
{
	public DirectionObject_Quest_501115023 ()
	{
	}

	protected override void InitState()
	{
		_owner._ObjectMentController.AddMent(350101052);
		_owner._ObjectMentController.AddMent(350101053);

		Direction_1 direction_1 = new Direction_1 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction1, direction_1);

		Direction_2 direction_2 = new Direction_2 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction2, direction_2);
	}

	/// <summary>
	/// Must match InitState key for key so the owner's state machine ends up without these states.
	/// </summary>
	protected override void ClearState()
	{
		_owner._StateMachine.RemoveState (Constants.ObjectState.Direction1);
		_owner._StateMachine.RemoveState (Constants.ObjectState.Direction2);
	}
	
	public class Direction_1 : DirectionBase
	{
		public Direction_1( DirectionObject_Base questDirection ) : base( questDirection )
		{
		}
		
		public override void Enter()
		{
			_owner._AnimationController.Play (Constants.ActorCommonAniName.idle_003.ToString (), WrapMode.Loop);
		}
		
		public override void Update()
		{
			if (_owner._AnimationController._IsPlaying== false)
			{
				_owner._AnimationController.Play (Constants.ActorCommonAniName.idle_003.ToString (), WrapMode.Loop);
			}
		}
	}

	public class Direction_2 : DirectionBase
	{
		public Direction_2( DirectionObject_Base questDirection ) : base( questDirection )
		{
		}

		public override void Enter()
		{
			_owner._AnimationController.Play (Constants.ActorCommonAniName.idle_003.ToString (), WrapMode.Once);
		}

		/// <summary>
		/// With a single-play clip, every finished play is restarted here, so the idle keeps
		/// repeating while the state is current.
		/// </summary>
		public override void Update()
		{
			if (_owner._AnimationController._IsPlaying== false)
			{
				_owner._AnimationController.Play (Constants.ActorCommonAniName.idle_003.ToString (), WrapMode.Once);
			}
		}
	}
}
