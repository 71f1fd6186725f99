/*
 * Points the main camera at another object and shows a message in a lower-centre panel until the
 * container closes, when the camera follows the player's hero again.
 */
using UnityEngine;

/// <summary>
/// UIOtherPlayerCameraMode
/// 
/// other player camera mode
/// </summary>
public class UIOtherPlayerCameraMode : UIContainerBase
{
    protected Transform _lowerCenterContainer;
    protected UIButton _btnBg;
    protected SpriteText _txtMent;

    public UIOtherPlayerCameraMode() { }

    static public string GetDefaultName()
    {
        return "UIOtherPlayerCameraMode";
    }

    protected override void SetActivatedInputBack()
    {
        // Turns the base-class back-input flag off for this container.
        _IsActivatedInputBack = false;
    }

    static public UIOtherPlayerCameraMode Create(string ment, GameObject target)
    {
        UIOtherPlayerCameraMode ret = UIContainerBase.Create<UIOtherPlayerCameraMode>(GetDefaultName(), UIConstants.UIID.UIOtherPlayerCameraMode);

        ret.Setup(ment, target);
        return ret;
    }

    protected override void SetChild()
    {
        base.SetChild();

        _btnBg = FindChildComponent<UIButton>(transform, "_btnBg");
        _lowerCenterContainer = transform.FindChild("_lowerCenterContainer");

        _txtMent = FindChildComponent<SpriteText>(_lowerCenterContainer, "_txtMent");
    }

    public void Setup(string ment, GameObject target)
    {
        SetAnchorPosition(_lowerCenterContainer, UIConstants.Anchor.Lower_Center);

        if (_txtMent != null)
        {
            _txtMent.Text = ment;
        }

        // The camera follows the given object until CloseProccess hands it back to the hero's
        // actor root.
        SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(target, false);
    }

    protected override void CloseProccess()
    {
        SingletonBase<CameraManager>.Instance._mainCamera.SetFollowObject(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject, false);
    }
}
