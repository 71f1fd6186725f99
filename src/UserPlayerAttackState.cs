using UnityEngine;

/// <summary>
/// Base of the class attack states. Unlike the other user states it also serves AI heroes and
/// puppets, whose auto-battle attacks run through it, so the owner is kept for every player.
/// The object the attack turns to is the owner's target unless the class state picks another.
/// </summary>
public class UserPlayerAttackState : UserPlayerStateBase
{
	protected ObjectBase _selectObject;

	public UserPlayerAttackState(Player owner) : base(owner)
	{
		_owner = owner;
	}

	public override void Enter()
	{
		_owner.isAttackInputUpdate = false;
		_selectObject = _owner._TargetObject;
	}

	public override void Leave()
	{
		_selectObject = null;
	}

	/// <summary>
	/// Turns the owner to the selected object while it lives.
	/// </summary>
	protected void RotateSelectObj()
	{
		if (_selectObject != null && !_selectObject._IsDie)
		{
			_owner.RotateTarget(_selectObject);
		}
	}

	/// <summary>
	/// A weak camera shake for a landed hit; AI heroes never shake the camera.
	/// </summary>
	protected void ShakeCamera()
	{
		if (_owner.IsAIHero() || _owner.IsAIPuppet())
		{
			return;
		}
		SingletonBase<CameraManager>.Instance._mainCamera.PlayShakeCamera(Constants.ShakeCameraMode.Weak);
	}

	public override bool OnMessage(object senderObj, BaseEvent evt)
	{
		return false;
	}
}
