/*
 * Runs the normal village state. Enter wakes the hero, points the camera at it and builds the
 * property, menu, event HUD, chat and move-control UI. Leave removes that UI and, through the base
 * class, resets the camera. While the state is current, each late update passes one- or two-touch
 * frames from VillageMode into ControlMoveProcess, which turns lifted or tapped touches into
 * screen-touch movement. The unread-post check reports back through a callback that refreshes the
 * menu built in Enter.
 */
using UnityEngine;

public class ActiveVillageMode : VillageMode
{
	public override void Enter()
	{
		base.Enter();
		// The camera follows, and the state bar shows, only when the hero has an actor root.
		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
			SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.VillageFollowObject, new object[0]);
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = true;
		}
		SingletonGameObjectBase<InterectionObjectSelecter>.Instance.UpdateSelecter();
		UIProperty.Create();
		SingletonGameObjectBase<ChatManager>.Instance.ChangeSize(Chat.ChatSize.Small, true);
		SingletonGameObjectBase<InputController>.Instance.CreateUIInterection();
		SingletonGameObjectBase<InputController>.Instance.CreateMoveController();
		// The menu reference is kept so the post-check callback below can refresh it; the null
		// test inside the callback covers Create returning nothing.
		UIVillageMenu uiVillageMenu = UIVillageMenu.Create();
		UIHUDEvent.Create();
		SingletonGameObjectBase<PostManager>.Instance.CheckUnReadPost(delegate(bool a)
		{
			if (uiVillageMenu != null)
			{
				uiVillageMenu.Refresh();
			}
			// The callback can run after the state has changed, so alerts are refreshed only while
			// the scene is still MyVillage and the village mode is still Active.
			if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage && SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active)
			{
				SingletonGameObjectBase<AlertManager>.Instance.RefreshAll();
			}
		});
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
	}

	public override void Leave()
	{
		// base.Leave puts the main camera back in mode None before any of the UI is removed.
		base.Leave();
		SingletonGameObjectBase<InputController>.Instance.DestroyUIInterection();
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = false;
		// The property UI is only closed, while the menu and event HUD containers are destroyed;
		// Enter calls Create on all three again.
		SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIProperty.GetDefaultName());
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIVillageMenu.GetDefaultName(), null);
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIHUDEvent.GetDefaultName(), null);
		SingletonGameObjectBase<ChatManager>.Instance.DestroyUI();
		SingletonGameObjectBase<AlertManager>.Instance.Hide();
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
	/// Only touches in the Release or Tap phase move the hero, and only under ScreenTouch control;
	/// other phases and control types leave movement alone. Every current touch is checked, so on a
	/// two-touch frame each finger that lifts sends its own move update.
	/// </summary>
	protected void ControlMoveProcess()
	{
		for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
		{
			switch (SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState)
			{
			
			case TouchInfoPhase.Release:
			case TouchInfoPhase.Tap:
				if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
				{
					SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchMove(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
				}
				
				break;
			}
		}
	}
}
