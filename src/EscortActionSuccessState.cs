using UnityEngine;

/// <summary>
/// An escort NPC has finished its special action and holds its pose until the stage runs what
/// comes after: go on (Only_animation, Hold keeps it standing), or leave the stage (DisAppear).
/// </summary>
public class EscortActionSuccessState : State<object>
{
	protected EscortNpc _owner;

	public EscortActionSuccessState(EscortNpc owner)
	{
		_owner = owner;
	}

	public override void Enter()
	{
		string aniName = EscortNpcUtil.GetActionAniString(_owner._NpcType, eEscortNpcActionType.IDLE);
		if (_owner._AnimationController != null && !string.IsNullOrEmpty(aniName))
		{
			_owner._AnimationController.Play(aniName, WrapMode.Loop, true);
		}
	}

	public void ExcuteAfterAction()
	{
		switch (_owner._SpecialInfo._AfterAction)
		{
		case Constants.AfterActionState.Hold:
			break;
		case Constants.AfterActionState.DisAppear:
			_owner.Destroy();
			break;
		default:
			_owner.ChangeState(Constants.ObjectState.ActorIdle);
			break;
		}
	}
}
