using UnityEngine;

/// <summary>
/// Plays the acts another device sends for its P2P puppet: each act puts the puppet where the
/// sender was, facing the same way, and in the sender's state. A puppet still loading its model,
/// in the middle of a knock-back or dying ignores acts until it is done.
/// </summary>
public class P2PPuppetStateHandler
{
	public Player _Owner { get; protected set; }

	public P2PPuppetAct _CurAct { get; protected set; }

	public void Init(Player owner)
	{
		_Owner = owner;
		_CurAct = new P2PPuppetAct(owner.transform.position, owner.transform.forward, Constants.ObjectState.ActorIdle);
		_CurAct._changeStateTime = Time.realtimeSinceStartup;
	}

	public bool Play(P2PPuppetAct act)
	{
		// Until its model is loaded the puppet cannot play an act (it stands idle once loaded).
		if (_Owner == null || act == null || !_Owner._PartsController._IsCompleteCreateMesh)
		{
			return false;
		}
		// The other device's hero came back to life: so does the puppet, with full hit points.
		if (act._state == Constants.ObjectState.ActorResurrection)
		{
			_Owner.Reset();
			SingletonGameObjectBase<ObjectManager>.Instance.ResurrectionObject(_Owner);
			_CurAct = new P2PPuppetAct(_Owner.transform.position, _Owner.transform.forward, Constants.ObjectState.ActorIdle);
			return _Owner._StateMachine.ChangeState(Constants.ObjectState.ActorIdle);
		}
		if (_Owner._IsDie)
		{
			return false;
		}
		Constants.ObjectState current = _Owner._StateMachine._CurrentKey;
		if (current == Constants.ObjectState.ActorKnockBack || current == Constants.ObjectState.ActorDie)
		{
			return false;
		}
		act._changeStateTime = Time.realtimeSinceStartup;
		_CurAct = act;
		_Owner.transform.position = act._position;
		Vector3 direction = act._direction;
		direction.y = 0f;
		if (direction.sqrMagnitude > 0f)
		{
			_Owner.transform.forward = direction.normalized;
		}
		_Owner.ChangeState(act._state, true);
		return true;
	}

	public void PlayIdle()
	{
		if (_Owner == null)
		{
			return;
		}
		_CurAct = new P2PPuppetAct(_Owner.transform.position, _Owner.transform.forward, Constants.ObjectState.ActorIdle);
		_CurAct._changeStateTime = Time.realtimeSinceStartup;
		_Owner.ChangeState(Constants.ObjectState.ActorIdle, true);
	}
}
