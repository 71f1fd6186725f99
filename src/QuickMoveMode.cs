/*
 * A village mode where touch only pans and zooms the camera. Enter deactivates the hero's root,
 * destroys the chat UI and move controller, sets allowed input to none, and switches the camera
 * and ObjectManager into quick-move state. It also creates the UIQuickMoveModeEnd UI and hides
 * building shadows and village nicknames. Leave allows all input again, turns quick-move state off
 * in ObjectManager, destroys that UI, and shows shadows and nicknames again.
 */
using UnityEngine;

public class QuickMoveMode : VillageMode
{
    public QuickMoveMode()
    {
    }

    public override void Enter()
    {
        // The hero itself must exist; only its root is null-checked.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(false);
        }

        SingletonGameObjectBase<ChatManager>.Instance.DestroyUI();
        SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.None);
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.BuildingQuickMove);
		SingletonGameObjectBase<ObjectManager>.Instance.ChangeQuickMoveMode(true);
        UIQuickMoveModeEnd.Create();
		SingletonGameObjectBase<ObjectManager>.Instance.VisibleBuildingsShadow(false);

		// The cast yields null for other village controller types, which then skip the nickname
		// step.
		VillageManager.MyVillageController village = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
		if( village != null )
		{
			village.VisibleNick(false);
		}
    }

    /// <summary>
    /// Reads only the first touch. Begin sends a start message to the camera before Move and Swipe
    /// forward each frame's delta position and time; Press, Tap and Release do nothing.
    /// </summary>
    protected override void OneTouchInputProcess()
    {
        switch (SingletonGameObjectBase<TouchManager>.Instance._touches[0]._touchState)
        {
            case TouchInfoPhase.Begin:
                CameraStartMoving cameraMove = new CameraStartMoving(); 
                SingletonBase<CameraManager>.Instance._mainCamera.OnMessage(null , cameraMove);    
                break;
            case TouchInfoPhase.Press:
                break;
            case TouchInfoPhase.Move:
            case TouchInfoPhase.Swipe:
                CameraMoveEvent cameraMoveEvent = new CameraMoveEvent(SingletonGameObjectBase<TouchManager>.Instance._touches[0]._deltaPosition, SingletonGameObjectBase<TouchManager>.Instance._touches[0]._deltaTime); 
                SingletonBase<CameraManager>.Instance._mainCamera.OnMessage(null , cameraMoveEvent);    
                break;
            case TouchInfoPhase.Tap:
                break;
            case TouchInfoPhase.Release:
                break;
        }
    }

    /// <summary>
    /// Two-finger input goes entirely to the base zoom handling.
    /// </summary>
    protected override void TwoTouchInputProcess()
    {
        TwoTouchCameraZoomProcess();
    }

    /// <summary>
    /// Undoes input blocking, quick-move state, the end UI, shadows and nicknames. The hero root,
    /// chat UI, move controller and camera mode are not restored here.
    /// </summary>
    public override void Leave()
    {
        SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All);
        SingletonGameObjectBase<ObjectManager>.Instance.ChangeQuickMoveMode(false);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIQuickMoveModeEnd.GetDefaultName());
		SingletonGameObjectBase<ObjectManager>.Instance.VisibleBuildingsShadow(true);

		VillageManager.MyVillageController village = SingletonGameObjectBase<VillageManager>.Instance._VillageController as VillageManager.MyVillageController;
		if( village != null )
		{
			village.VisibleNick(true);
		}
    }
}
