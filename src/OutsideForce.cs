using UnityEngine;

/// <summary>
/// A push from outside (knock-back, oust, magnet ...) that moves its owner a given length along a
/// direction over a given time. The owner's move controller steps it every frame.
/// </summary>
public class OutsideForce
{
	public enum MoveType
	{
		None,
		/// <summary>The owner is moved the whole length at an even speed.</summary>
		Linear,
		/// <summary>The owner starts fast and slows down to a stop.</summary>
		Decelerate,
	}

	protected ObjectBase _owner;

	protected bool _isAbsoluteValue;

	protected Vector3 _forceDirection;

	protected float _moveLength;

	protected float _totalTime;

	protected float _elapsedTime;

	protected float _movedLength;

	public int _SenderID { get; protected set; }

	public int _ID { get; protected set; }

	public MoveType _MoveType { get; protected set; }

	public OutsideForce(ObjectBase owner, bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, MoveType moveType = MoveType.None, int id = 0)
	{
		_owner = owner;
		_isAbsoluteValue = isAbsoluteValue;
		forceDirection.y = 0f;
		_forceDirection = forceDirection.normalized;
		_moveLength = moveLength;
		_totalTime = Mathf.Max(totalTime, 0.0001f);
		_SenderID = senderID;
		_MoveType = moveType;
		_ID = id;
	}

	public bool _IsFinished
	{
		get
		{
			return _elapsedTime >= _totalTime;
		}
	}

	/// <summary>
	/// The distance the force moves its owner this frame.
	/// </summary>
	public Vector3 Step(float deltaTime)
	{
		if (_IsFinished)
		{
			return Vector3.zero;
		}
		_elapsedTime = Mathf.Min(_elapsedTime + deltaTime, _totalTime);
		float ratio = _elapsedTime / _totalTime;
		if (_MoveType == MoveType.Decelerate)
		{
			ratio = 1f - (1f - ratio) * (1f - ratio);
		}
		float length = GetLength() * ratio;
		Vector3 delta = _forceDirection * (length - _movedLength);
		_movedLength = length;
		return delta;
	}

	/// <summary>
	/// A relative force is scaled down by the owner's size; an absolute one moves the length as given.
	/// </summary>
	protected virtual float GetLength()
	{
		if (_isAbsoluteValue || _owner == null || _owner._Scale <= 0f)
		{
			return _moveLength;
		}
		return _moveLength / Mathf.Max(_owner._Scale, 1f);
	}
}
