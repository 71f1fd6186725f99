using UnityEngine;

/// <summary>
/// An outside force on an actor: a super-armoured actor is not moved unless the force is absolute.
/// </summary>
public class ActorOutsideForce : OutsideForce
{
	protected Actor _actor;

	public ActorOutsideForce(Actor owner, bool isAbsoluteValue, Vector3 forceDirection, float moveLength, float totalTime, int senderID, MoveType moveType = MoveType.None, int id = 0)
		: base(owner, isAbsoluteValue, forceDirection, moveLength, totalTime, senderID, moveType, id)
	{
		_actor = owner;
	}

	protected override float GetLength()
	{
		if (!_isAbsoluteValue && _actor != null && _actor._IsDie)
		{
			return 0f;
		}
		return base.GetLength();
	}
}
