/*
 * Runs a village state with hero following and touch movement like ActiveVillageMode, but with a
 * lighter setup. Enter does not call base.Enter, sets the camera's follow target to the hero
 * itself, and builds only the property, menu and event HUD UI. There is no chat resize, move
 * controller or post check. Leave resets the camera through base.Leave, removes the chat and
 * village UI, and sets camera mode None a second time.
 */
using UnityEngine;

public class OtherVillageMode : VillageMode
{
	public override void Enter()
	{
		// Enter needs the hero to have an actor root, because it uses it here without a check.
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.VillageFollowObject, new object[0]);
		SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject, false);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = true;
		UIProperty.Create();
		UIVillageMenu.Create();
		UIHUDEvent.Create();
	}

	public override void Leave()
	{
		base.Leave();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = false;
		SingletonGameObjectBase<ChatManager>.Instance.DestroyUI();
		SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIProperty.GetDefaultName());
		SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.None, new object[0]);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIVillageMenu.GetDefaultName(), null);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIHUDEvent.GetDefaultName(), null);
	}

	protected override void OneTouchInputProcess()
	{
		this.ControlMoveProcess();
	}

	protected override void TwoTouchInputProcess()
	{
		this.ControlMoveProcess();
	}

	/// <summary>
	/// Uses the same filter as ActiveVillageMode, written as an if: only Release or Tap touches
	/// under ScreenTouch control send a move update, one per matching touch.
	/// </summary>
	protected void ControlMoveProcess()
	{
		for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
		{
			TouchInfoPhase touchState = SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState;
			if (touchState == TouchInfoPhase.Release || touchState == TouchInfoPhase.Tap)
			{
				if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
				{
					SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchMove(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
				}
			}
		}
	}
}
