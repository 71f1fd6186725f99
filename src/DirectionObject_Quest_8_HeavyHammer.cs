/*
 * Scripts an owner Actor that runs to one scene object and then idles facing another. InitState
 * adds two ment IDs and registers Direction_1 and Direction_2 on the owner's state machine, and
 * ClearState removes both keys. Direction_1 starts the run and the move. When a move event reports
 * Complete or Cancel, it switches the owner to the quest direction's state 2, where the actor
 * faces its second target and replays idle_003.
 */
using UnityEngine;

public class DirectionObject_Quest_8_HeavyHammer : DirectionObject_Base
{
	public DirectionObject_Quest_8_HeavyHammer ()
	{
	}

	protected override void InitState()
	{
		_owner._ObjectMentController.AddMent(350101018);
		_owner._ObjectMentController.AddMent(350101019);

		Direction_1 direction_1 = new Direction_1 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction1, direction_1);

		Direction_2 direction_2 = new Direction_2 (this);
		_owner._StateMachine.AddState (Constants.ObjectState.Direction2, direction_2);
	}

	protected override void ClearState()
	{
		_owner._StateMachine.RemoveState (Constants.ObjectState.Direction1);
		_owner._StateMachine.RemoveState (Constants.ObjectState.Direction2);
	}

	public class Direction_1 : DirectionBase
	{
		protected Actor _HeavyHammer;
		
		public Direction_1( DirectionObject_Base questDirection ) : base( questDirection )
		{
			// The owner must be an Actor; otherwise this field is null and Enter fails when it
			// uses the field.
			_HeavyHammer = _owner as Actor;
		}
		
		public override void Enter()
		{
			ObjectBase objectBase = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(630007001);

			// When the object is not found, no move is requested, so the run clip plays in place
			// until a move event arrives from somewhere else.
			if(objectBase != null)
			{
				_HeavyHammer.transform.LookAt( objectBase.transform );

				Vector3 targetPos = objectBase.transform.position;
				_HeavyHammer._MoveController.MoveToTargetPosition(targetPos, 0.03f);
			}
				
			_HeavyHammer._AnimationController.Play( EnumHelper.FastToString( Constants.ActorCommonAniName.run_001 ), WrapMode.Loop);
		}
		
		public override void Update()
		{
		}

		public override bool OnMessage(object senderObj, BaseEvent evt)
		{
			bool handled = false;
			
			MoveEvent moveEvent;
			

			switch( evt._commonEventType )
			{
			case CommonEventType.MoveEvent:	// 이동 관련 메시지
				
				moveEvent = evt as MoveEvent;
				
				switch( moveEvent._moveEventType )
				{
				case MoveEventType.Cancel:		// 이동 취소 처리 ( 이동중에 액션 사용 시. 타겟도착실패로 들어옴 )
				case MoveEventType.Complete:
					{
						// Both outcomes lead to the next state, so an interrupted run does not
						// leave the actor stuck in the running state.
						_owner.ChangeState( _questDirection.GetStateName( 2 ), true );
						handled = true;
					}
					break;
				}
				
				break;
			}
			
			// Every event other than these two move results returns false, so this state leaves it
			// unhandled.
			return handled;
		}
		
		public override void Leave()
		{	
		}
	}

	public class Direction_2 : DirectionBase
	{
		protected Actor _HeavyHammer;

		public Direction_2( DirectionObject_Base questDirection ) : base( questDirection )
		{
			_HeavyHammer = _owner as Actor;
		}

		public override void Enter()
		{
			ObjectBase objectBase = SingletonGameObjectBase<ObjectManager>.Instance.FindObject(630206001);

			if(objectBase != null)
			{
				_HeavyHammer.transform.LookAt( objectBase.transform );
				_owner.transform.LookAt( objectBase.transform );
			}

			_owner._AnimationController.Play (Constants.ActorCommonAniName.idle_003.ToString (), WrapMode.Once);
		}
		
		public override void Update()
		{
			// Restarts the single-play clip each time it ends, which keeps the actor idling while
			// this state lasts.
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
