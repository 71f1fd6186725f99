using UnityEngine;

/// <summary>
/// Monster patrol state.
/// </summary>
public class MonsterPatrolState : BaseMonsterState
{
	protected float _patrollArea = 0.03f;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterPatrolState"/> class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public MonsterPatrolState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Enter this instance.
	/// </summary>
	public override void Enter()
	{
		// Overwrites the 0.03 default on every entry, including with zero, which patrols in place.
		_patrollArea = _owner._PatrolScope;
		_owner._AnimationController.Play(Constants.ActorCommonAniName.walk_001.FastToString(), _owner._AtkSpeed, WrapMode.Loop);
		
		// Random point within the patrol radius on the XZ plane, keeping the spawn height.
		Vector2 randomVec = Random.insideUnitCircle * _patrollArea;
		Vector3 targetPos = new Vector3(_owner._SpawnPosition.x + randomVec.x, _owner._SpawnPosition.y, _owner._SpawnPosition.z + randomVec.y);
		
		_owner.SetMoveType(Actor.MoveType.Walk);
		_owner._MoveController.MoveToTargetPosition(targetPos, _owner._Radius);
	}
	
	public override void Update()
	{
		if (_owner._IsAbleCombat == true)
		{
			_owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);
		}
	}
	
	/// <summary>
	/// Leave this instance.
	/// </summary>
	public override void Leave()
	{
		// Restores running speed and spawn facing on every exit, including when combat starts.
		_owner.SetMoveType(Actor.MoveType.Run);
		_owner._NavAgentController.Stop();
		_owner._NavAgentController.speed = 0f;
		_owner.transform.rotation = _owner._SpawnRotation;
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
			switch(moveEvent._moveEventType)
			{
			case MoveEventType.Complete:
				_owner.ChangeState(Constants.ObjectState.ActorIdle);
				isNotify = true;
				break;
			}
			break;
		}

		return isNotify;
	}
}
