/*
 * Adds two ment IDs to the owner and registers two idle states in its state machine. Direction_1
 * sits under the Direction1 key and loops idle_003. Direction_2 sits under the Direction2 key and
 * plays the same clip once. ClearState removes both keys, which matches the states InitState
 * added.
 */
using UnityEngine;

public class DirectionObject_Quest_501114026_Pay : DirectionObject_Base
{
	public DirectionObject_Quest_501114026_Pay ()
	{

	}

	protected override void InitState ()
	{
		_owner._ObjectMentController.AddMent(350101046);
		_owner._ObjectMentController.AddMent(350101047);

		Direction_1 direction_1 = new Direction_1 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction1, direction_1);
		
		Direction_2 direction_2 = new Direction_2 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction2, direction_2);
	}
	
	protected override void ClearState ()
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
		
		/// <summary>
		/// Restarts the looped clip only when it has stopped, so a clip that is already playing is
		/// not restarted every frame.
		/// </summary>
		public override void Update()
		{
			if (_owner._AnimationController._IsPlaying== false)
			{
				_owner._AnimationController.Play (Constants.ActorCommonAniName.idle_003.ToString (), WrapMode.Loop);
			}
		}
		
		public override void Leave()
		{	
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
		/// Once mode ends the clip after one play; this check then starts it again, so the idle
		/// repeats until the state changes.
		/// </summary>
		public override void Update()
		{
			if (_owner._AnimationController._IsPlaying== false)
			{
				_owner._AnimationController.Play (Constants.ActorCommonAniName.idle_003.ToString (), WrapMode.Once);
			}
		}
		
		public override void Leave()
		{	
		}
	}
}
