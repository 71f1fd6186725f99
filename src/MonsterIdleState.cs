using UnityEngine;

/// <summary>
/// Monster idle state.
/// </summary>
public class MonsterIdleState : BaseMonsterState
{
	protected float _idleTime;
	protected float _patrolStartTime;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterIdleState"/> class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public MonsterIdleState(MonsterRootBase owner) : base(owner)
	{
	}
	
	/// <summary>
	/// Enter this instance.
	/// </summary>
	public override void Enter()
	{
		_owner._MoveController.Stop();
		_owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.FastToString(), WrapMode.Loop);
		
		if(_owner._AnimationController._CurClip != null)
		{
			_owner._AnimationController.SetCureentClipTime(Random.Range(0f, _owner._AnimationController._CurClip.length));
		}
		
		// Patrol begins after a random 1 to 3 seconds of idling.
		_patrolStartTime = Random.Range(1f, 3f);
		_idleTime = 0f;
	}
	
	public override void Update()
	{
		_idleTime += Time.deltaTime;
		
		// Both checks run in the same frame, so a patrol change can follow a combat change.
		if (_owner._IsAbleCombat == true)
		{
			_owner.ChangeState(Constants.ObjectState.ActorPrepareCombat);
		}
		
		if(_idleTime >= _patrolStartTime && _owner._IsPatrol == true)
		{
			_owner.ChangeState(Constants.ObjectState.ActorPatrol);
		}
	}
}
