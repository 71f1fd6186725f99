using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves its object: the object's own movement (_selfMove: to a position, to a target, along a
/// direction) and the outside forces pushing it. Owners call ManualUpdate once a frame.
/// </summary>
public class ObjectMoveController : MonoBehaviour
{
	protected ObjectBase _owner;

	protected ObjectMove.ISelfMove _selfMove;

	protected List<OutsideForce> _outsideForces = new List<OutsideForce>();

	public bool _IsStiff { get; protected set; }

	public bool _IsMoving
	{
		get
		{
			return _selfMove != null && _selfMove._IsMoving;
		}
	}

	public virtual void Init(ObjectBase owner)
	{
		_owner = owner;
		_IsStiff = false;
	}

	/// <summary>
	/// While stiff, the object's own movement is held; outside forces still push it.
	/// </summary>
	public void SetStiff(bool isStiff)
	{
		_IsStiff = isStiff;
	}

	public void ManualUpdate()
	{
		if (_selfMove != null && !_IsStiff)
		{
			_selfMove.Update();
		}
		Vector3 forceDelta = Vector3.zero;
		for (int i = 0; i < _outsideForces.Count; i++)
		{
			forceDelta += _outsideForces[i].Step(Time.deltaTime);
		}
		_outsideForces.RemoveAll((OutsideForce force) => force._IsFinished);
		if (forceDelta != Vector3.zero)
		{
			MoveOwner(forceDelta);
		}
		ExecuteMoveDelta();
	}

	public void Move(Vector3 moveDelta)
	{
		MoveOwner(moveDelta);
	}

	public void MoveToTargetPosition(Vector3 targetPos, float completeDistance, float? speed = null)
	{
		if (_selfMove != null)
		{
			_selfMove.MoveToTargetPosition(targetPos, completeDistance, speed);
		}
	}

	public void MoveToTargetObject(ObjectBase targetObject, float completeDistance, float? speed = null)
	{
		if (_selfMove != null)
		{
			_selfMove.MoveToTargetObject(targetObject, completeDistance, speed);
		}
	}

	/// <summary>
	/// Stops the object's own movement; outside forces run out on their own.
	/// </summary>
	public void Stop()
	{
		if (_selfMove != null)
		{
			_selfMove.Stop();
		}
	}

	public OutsideForce AddOutsideForce(bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, OutsideForce.MoveType moveType = OutsideForce.MoveType.None, int id = 0)
	{
		OutsideForce force = MakeForce(_owner, isAbsoluteValue, forceDirection, moveLength, totalTime, senderID, moveType, id);
		if (force != null)
		{
			_outsideForces.Add(force);
		}
		return force;
	}

	public void ClearOutsideForce()
	{
		_outsideForces.Clear();
	}

	public virtual void MoveOwner(Vector3 moveDelta)
	{
		if (_owner != null)
		{
			_owner.transform.position += moveDelta;
		}
	}

	protected virtual OutsideForce MakeForce(ObjectBase owner, bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, OutsideForce.MoveType moveType = OutsideForce.MoveType.None, int id = 0)
	{
		return new OutsideForce(owner, isAbsoluteValue, forceDirection, moveLength, totalTime, senderID, moveType, id);
	}

	/// <summary>
	/// Applies movement gathered during the frame; objects moved by an agent gather nothing.
	/// </summary>
	protected virtual void ExecuteMoveDelta()
	{
	}
}
