/*
 * Sets up an idle scene for the owner. InitState adds two ments to its ment controller and
 * registers Direction_1 and Direction_2 as the Direction1 and Direction2 states, which ClearState
 * removes again. Direction_1 keeps picking a random idle animation; Direction_2 plays idle_002
 * once and then repeats idle_001.
 */
using System;
using UnityEngine;

public class DirectionObject_Quest_14_Rhea : DirectionObject_Base
{
	protected override void InitState()
	{
		this._owner._ObjectMentController.AddMent(350101020);
		this._owner._ObjectMentController.AddMent(350101021);
		DirectionObject_Quest_14_Rhea.Direction_1 state = new DirectionObject_Quest_14_Rhea.Direction_1(this);
		this._owner._StateMachine.AddState(Constants.ObjectState.Direction1, state);
		DirectionObject_Quest_14_Rhea.Direction_2 state2 = new DirectionObject_Quest_14_Rhea.Direction_2(this);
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

		/// <summary>
		/// Enter plays nothing, so the first Update finds the controller idle and picks the first
		/// animation.
		/// </summary>
		public override void Enter()
		{
		}

		public override void Update()
		{
			if (!this._owner._AnimationController._IsPlaying)
			{
				// Range(0, 11) returns 0 to 10, so values 0 to 4 pick idle_001 (5 in 11) and 5 to
				// 10 pick idle_003 (6 in 11).
				if (UnityEngine.Random.Range(0, 11) < 5)
				{
					this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Once, false);
				}
				else
				{
					this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_003.ToString(), WrapMode.Once, false);
				}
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
			this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_002.ToString(), WrapMode.Once, false);
		}

		public override void Update()
		{
			// After idle_002 ends, idle_001 is restarted each time it stops.
			if (!this._owner._AnimationController._IsPlaying)
			{
				this._owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), WrapMode.Once, false);
			}
		}

		public override void Leave()
		{
		}
	}
}
