using UnityEngine;

/// <summary>
/// Monster move to position state.
/// </summary>
public class MonsterMoveToPositionState : BaseMonsterState
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterMoveToPositionState"/> class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public MonsterMoveToPositionState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Enter this instance.
	/// </summary>
	public override void Enter()
	{
		_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), _owner._AtkSpeed, WrapMode.Loop);
		_owner.transform.LookAt(_owner._TargetPosition);
		// Stops at the nav agent radius from the point.
		_owner._MoveController.MoveToTargetPosition(_owner._TargetPosition, _owner._NavAgentController.radius);
	}
	
	public override void Update()
	{
		if (_owner._IsAbleCombat == true)
		{
			_owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);
		}
	}
	
	/// <summary>
	/// Raises the message event.
	/// </summary>
	/// <param name="senderObj">Sender object.</param>
	/// <param name="evt">Evt.</param>
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isNotify = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.MoveEvent:
			MoveEvent moveEvent = evt as MoveEvent;
			switch (moveEvent._moveEventType)
			{
			// Both cancelled and completed moves go back to idle.
			case MoveEventType.Cancel:
			case MoveEventType.Complete:
				// 목표 위치로 이동 후에는 대기 상태
				_owner.ChangeState(Constants.ObjectState.ActorIdle);
				isNotify = true;
				break;
			}
			break;
		default:
			break;
		}

		return isNotify;
	}
}
