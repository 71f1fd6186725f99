/*
 * Builds a two-state idle setup on the owner. InitState first adds two ment IDs to the owner's
 * ment controller, then registers Direction_1 as Direction1 and Direction_2 as Direction2 in the
 * owner's state machine. ClearState removes both. The states differ only in wrap mode: idle_003
 * loops in the first and plays once in the second.
 */
using UnityEngine;

public class DirectionObject_Quest_502113013_Veronica : DirectionObject_Base
{
	public DirectionObject_Quest_502113013_Veronica ()
	{
	}
	
	protected override void InitState()
	{
		_owner._ObjectMentController.AddMent(350101038);
		_owner._ObjectMentController.AddMent(350101039);
		
		Direction_1 direction_1 = new Direction_1 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction1, direction_1);
		
		Direction_2 direction_2 = new Direction_2 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction2, direction_2);
	}
	
	/// <summary>
	/// Removes the same two keys that InitState added, leaving no states from this object on the
	/// owner.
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
		/// Every time the single play ends, it is started again on the next update, so the idle
		/// repeats for as long as this state lasts.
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
