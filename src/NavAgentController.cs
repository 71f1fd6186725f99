using UnityEngine;

/// <summary>
/// Wraps the actor's NavMeshAgent. The agent's settings are kept here and handed to the agent;
/// the path is a straight line to the destination, and Move shifts the owner directly.
/// </summary>
public class NavAgentController
{
	private Vector3 _destination;

	private bool _hasDestination;

	public NavMeshAgent _Agent { get; protected set; }

	public int walkableMask = -1;

	public float radius = 0.5f;

	public float baseOffset;

	public float angularSpeed = 120f;

	public float acceleration = 8f;

	public float stoppingDistance;

	public bool autoBraking = true;

	public bool autoRepath = true;

	public bool autoTraverseOffMeshLink = true;

	public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;

	public NavAgentController(NavMeshAgent agent)
	{
		_Agent = agent;
	}

	public bool enabled
	{
		get
		{
			return _Agent != null && _Agent.enabled;
		}
		set
		{
			if (_Agent != null)
			{
				_Agent.enabled = value;
			}
		}
	}

	public float speed
	{
		get
		{
			return (_Agent != null) ? _Agent.speed : 0f;
		}
		set
		{
			if (_Agent != null)
			{
				_Agent.speed = value;
			}
		}
	}

	public int avoidancePriority
	{
		get
		{
			return (_Agent != null) ? _Agent.avoidancePriority : 0;
		}
		set
		{
			if (_Agent != null)
			{
				_Agent.avoidancePriority = value;
			}
		}
	}

	/// <summary>
	/// Straight-line distance left to the destination; 0 without one.
	/// </summary>
	public float remainingDistance
	{
		get
		{
			if (!_hasDestination || _Agent == null)
			{
				return 0f;
			}
			return Vector3.Distance(_Agent.transform.position, _destination);
		}
	}

	public void Move(Vector3 offset)
	{
		if (_Agent == null || !_Agent.enabled)
		{
			return;
		}
		_Agent.transform.position += offset;
	}

	public bool SetDestination(Vector3 target)
	{
		if (_Agent == null || !_Agent.enabled)
		{
			return false;
		}
		_destination = target;
		_hasDestination = true;
		_Agent.destination = target;
		return true;
	}

	/// <summary>
	/// Sets a new destination only when it moved away from the current one.
	/// </summary>
	public void UpdatePath(Vector3 target)
	{
		if (!_hasDestination || (target - _destination).sqrMagnitude > 0.0001f)
		{
			SetDestination(target);
		}
	}

	public void ResetPath()
	{
		_hasDestination = false;
	}

	public void Stop()
	{
		ResetPath();
	}
}
