/*
 * Sets up two idle states for the owner. InitState queues two ment IDs on the ment controller,
 * then adds Direction_1 and Direction_2 to the owner's state machine under the Direction1 and
 * Direction2 keys. ClearState takes both keys away again. Each state plays idle_003: the first
 * state loops it and the second plays it once per pass.
 */
using UnityEngine;

public class DirectionObject_Quest_501114010_William : DirectionObject_Base
{
	public DirectionObject_Quest_501114010_William ()
	{

	}

	protected override void InitState ()
	{
		_owner._ObjectMentController.AddMent(350101044);
		_owner._ObjectMentController.AddMent(350101045);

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
		/// If anything stops the looped clip while this state is current, the next update starts it
		/// again.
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
		/// Because the clip plays only once, this check fires at the end of every play and restarts
		/// it, so the idle repeats until the state is left.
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
