/*
 * Shows the owner in idle_003 across two direction steps. InitState adds two ments to the owner's
 * ment controller and registers Direction_1 and Direction_2 as the Direction1 and Direction2
 * states. ClearState drops both states when the direction ends. Neither state ends the direction
 * on its own.
 */
using UnityEngine;

public class DirectionObject_Quest_501113010_William : DirectionObject_Base
{
	protected override void InitState()
	{
		// These come from Init, so the ments are registered before any step is played.
		this._owner._ObjectMentController.AddMent(350101034);
		this._owner._ObjectMentController.AddMent(350101035);
		DirectionObject_Quest_501113010_William.Direction_1 state = new DirectionObject_Quest_501113010_William.Direction_1(this);
		this._owner._StateMachine.AddState(Constants.ObjectState.Direction1, state);
		DirectionObject_Quest_501113010_William.Direction_2 state2 = new DirectionObject_Quest_501113010_William.Direction_2(this);
		this._owner._StateMachine.AddState(Constants.ObjectState.Direction2, state2);
	}

	protected override void ClearState()
	{
		this._owner._StateMachine.RemoveState(Constants.ObjectState.Direction1);
		this._owner._StateMachine.RemoveState(Constants.ObjectState.Direction2);
	}

	public class Direction_1 : DirectionObject_Base.DirectionBase
	{
		public Direction_1(DirectionObject_Base questDirection) : base(questDirection)
		{
		}

		public override void Enter()
		{
			this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Loop, false);
		}

		public override void Update()
		{
			// When the controller reports nothing playing, the looping clip is started again.
			if (!this._owner._AnimationController._IsPlaying)
			{
				this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Loop, false);
			}
		}

		public override void Leave()
		{
		}
	}

	public class Direction_2 : DirectionObject_Base.DirectionBase
	{
		public Direction_2(DirectionObject_Base questDirection) : base(questDirection)
		{
		}

		public override void Enter()
		{
			// Played once; Update restarts it each time the controller stops, so the pose repeats
			// for as long as this step lasts.
			this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once, false);
		}

		public override void Update()
		{
			if (!this._owner._AnimationController._IsPlaying)
			{
				this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once, false);
			}
		}

		public override void Leave()
		{
		}
	}
}
