/*
 * Prepares an async PvP match. It calls two helpers and discards their results, then initializes
 * the camera and sets its field of view. It spawns the hero at the manager's player position and
 * then sets up the arena floor and the total time.
 */
using UnityEngine;

public class AsyncPvpInitState : AsyncPvpState
{
    public override void Enter()
    {
        EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();
        GameUtil.ContAngle(Vector3.zero, Vector3.zero);

        SingletonBase<CameraManager>.Instance.Initialize();
        SingletonBase<CameraManager>.Instance._mainCamera.camera.fieldOfView = 25.3f;
        // Cleared here and set true only as the last step of the creation callback below, after
        // the camera and HUD are set up.
        SingletonGameObjectBase<AsyncPvpManager>.Instance._SetPlayer = false;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(SingletonGameObjectBase<AsyncPvpManager>.Instance._PlayerPos, Quaternion.identity, delegate
        {
            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
            SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
            SingletonGameObjectBase<AsyncPvpManager>.Instance.SetCharacterInfoToHud(UIAsyncPvpHud.InfoConatinerIdx.Hero);
            SingletonGameObjectBase<AsyncPvpManager>.Instance._SetPlayer = true;
        });

        // These run right away and do not wait for the hero's creation callback.
        SingletonGameObjectBase<AsyncPvpManager>.Instance.SetArenaFloor();
        SingletonGameObjectBase<AsyncPvpManager>.Instance.SetTotalTime(LocalizationUtil.GetValue(800306301));
    }
}
