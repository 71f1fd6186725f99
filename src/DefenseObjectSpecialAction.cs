using UnityEngine;

/// <summary>
/// A defence object's show when its stage or zone is cleared: its HP bar goes and it plays its
/// idle animation and effect once more.
/// </summary>
public class DefenseObjectSpecialAction : StageObjectStateBase
{
	protected DefenseObjectBase _defenseObject;

	public DefenseObjectSpecialAction(DefenseObjectBase owner) : base(owner)
	{
		_defenseObject = owner;
	}

	public override void Enter()
	{
		if (_defenseObject._UIHpbar != null)
		{
			_defenseObject._UIHpbar.gameObject.SetActive(false);
		}
		string aniKey = _defenseObject.GetAnimationKey((int)Constants.DefenceObjectAniState.Idle);
		if (_defenseObject._AnimationController != null && !string.IsNullOrEmpty(aniKey))
		{
			_defenseObject._AnimationController.Play(aniKey, WrapMode.Loop, true);
		}
		_defenseObject.CreateSimpleEffect((int)Constants.DefenceObjectAniState.Idle, _defenseObject.transform);
	}
}
