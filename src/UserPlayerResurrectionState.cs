using UnityEngine;

/// <summary>
/// The hero comes back to life: it is among the living again, with full hit points, and stands
/// ready once its revival motion is over.
/// </summary>
public class UserPlayerResurrectionState : UserPlayerStateBase
{
	private float _time;

	public UserPlayerResurrectionState(Player owner) : base(owner)
	{
	}

	public override void Enter()
	{
		_owner.Reset();
		SingletonGameObjectBase<ObjectManager>.Instance.ResurrectionObject(_owner);
		_time = _owner._AnimationController.Play(Constants.ActorCommonAniName.revive_001.ToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		_time -= Time.deltaTime;
		if (_time <= 0f)
		{
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
		}
	}
}
