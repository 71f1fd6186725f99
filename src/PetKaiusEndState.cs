using UnityEngine;

/// <summary>
/// Kaius leaves: plays its exit and is removed once it ends.
/// </summary>
public class PetKaiusEndState : State<object>
{
	protected PetBase _owner;

	public PetKaiusEndState(PetBase owner)
	{
		_owner = owner;
	}

	public override void Enter()
	{
		_owner._AnimationController.Play(Constants.ActorCommonAniName.end.ToString(), WrapMode.Once, true);
	}

	public override void Update()
	{
		if (!_owner._AnimationController._IsPlaying)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0f);
		}
	}
}
