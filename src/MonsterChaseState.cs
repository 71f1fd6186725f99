/*
 * Moves a monster toward its current target and watches for a stalled chase. Enter starts the run
 * animation, turns toward the target, starts a move to within the detect-attack range and starts
 * the position checker from the current spot. Update runs while the target exists and the
 * navigation agent has a path. If the two bodies are still more than 0.02 apart and the monster
 * has been slow for 2 seconds or the checker reports it staying, it switches to the detour chase
 * state. Losing the target or path, or any move event, sends it to next action think; Leave clears
 * the checker and stops moving.
 */
using UnityEngine;

/// <summary>
/// Monster chase state.
/// </summary>
public class MonsterChaseState : BaseMonsterState
{
	protected float _curStayTime;
	protected float _curSlowTime;
	protected Vector3 _prevPosition;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MonsterChaseState"/> class.
	/// </summary>
	/// <param name="owner">Owner.</param>
	public MonsterChaseState(MonsterRootBase owner) : base(owner)
	{
		_prevPosition = Vector3.zero;
	}
	
	/// <summary>
	/// Sets the action value.
	/// </summary>
	/// <param name="args">Arguments.</param>
	public override void SetActionValue(params object[] args)
	{
		if (args[0] is float)
		{
			// Only the first argument is read and it is scaled by 0.01, so 150 becomes 1.5; a
			// non-float argument leaves the range unchanged.
			_owner._DetectAttackRange = (float)args[0] * 0.01f;
		}
	}

	/// <summary>
	/// Enter this instance.
	/// </summary>
	public override void Enter()
	{
		if (_owner._TargetObject != null)
		{
			_owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.FastToString(), _owner._AtkSpeed, WrapMode.Loop);
			
			_owner.transform.LookAt(_owner._TargetObject.transform);
			_owner._MoveController.MoveToTargetObject(_owner._TargetObject, _owner._DetectAttackRange);
		}
		
		_prevPosition = _owner.transform.position;
		
		_curStayTime = 0;
		_curSlowTime = 0;
		
		_owner._PositionChecker.StartCheck(_owner.transform.position, 2f);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update()
	{
		if (_owner._TargetObject != null && _owner._NavAgentController._Agent.hasPath == true)
		{
			float distance = Vector3.Distance(_owner._TargetObject.transform.position, _owner.transform.position);
			// This is the gap between the two bodies' edges. For example, centers 1.0 apart with
			// radii 0.3 and 0.4 leave 0.3; at 0.02 or less the monster counts as touching and both
			// stall checks are skipped.
			distance -= _owner._Radius;
			distance -= _owner._TargetObject._Radius;
			
			if (distance >= 0.02f)
			{
				// The || short-circuits, so StayCheck is skipped when SpeedCheck already returns
				// true, but SpeedCheck itself runs on every frame that reaches here.
				if(SpeedCheck() == true ||
					StayCheck() == true)
				{
					_owner.ChangeState(Constants.ObjectState.ActorDetourChase);
				}
			}
		}
		else
		{
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
		}
		
		_prevPosition = _owner.transform.position;
	}
	
	protected bool SpeedCheck()
	{
		// Slow means under half the set speed: with speed 4, any velocity below 2 makes the
		// difference exceed 2. Any frame that is not slow resets the timer, so only 2 continuous
		// seconds count.
		if(_owner._NavAgentController._Agent.speed - _owner._NavAgentController._Agent.velocity.magnitude > _owner._NavAgentController._Agent.speed * 0.5f)
		{
			_curSlowTime += Time.deltaTime;
		}
		else
		{
			_curSlowTime = 0;
		}
		
		if(_curSlowTime >= 2f)
			return true;
		
		return false;
	}
	
	protected bool StayCheck()
	{
		return _owner._PositionChecker._IsStay;
	}
	
	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		bool isNotify = false;
		switch (evt._commonEventType)
		{
		case CommonEventType.MoveEvent:
			_owner.ChangeState(Constants.ObjectState.ActorNextActionThink);
			isNotify = true;
			break;
		}

		return isNotify;
	}
	
	/// <summary>
	/// Leave this instance.
	/// </summary>
	public override void Leave()
	{
		_owner._PositionChecker.CleanCheck();
		
		_owner._MoveController.Stop();
	}
}
