/*
 * Shows the hero's sync coin amount on a title-bar button. Create builds it with CreateChild from
 * resource 4686 under the name from GetDefaultName. Awake wires the children as the component
 * wakes, so no separate Setup call is needed. A tap gives only click feedback and sound.
 */
using UnityEngine;

public class UIBtnTitleSyncCoin : UIContainerRoot
{
    private UIButton _btnProperty;
    private PackedSprite _imgSyncCoin;
    private SpriteText _txtSyncCoin;

    public static string GetDefaultName()
    { return "UIBtnTitleSyncCoin"; }


    public static UIBtnTitleSyncCoin Create(Transform target, Vector3 position)
    {
        UIBtnTitleSyncCoin ret = CreateChild<UIBtnTitleSyncCoin>(target, 4686, GetDefaultName(), position);
        return ret;
    }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _btnProperty = AddInputDelegate<UIButton>(transform, "_btnProperty", OnClickCharge);
        _imgSyncCoin = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgSyncCoin");
        _txtSyncCoin = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtSyncCoin");
    }

    public override void Refresh()
    {
        // Unlike the other title buttons, this has no hero null check, so Refresh needs a hero to
        // exist when called.
        _txtSyncCoin.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._SyncCoin._Value.ToString("N0");
    }

    /// <summary>
    /// Only the property button exists here, so only its input is toggled.
    /// </summary>
    public void BlockState(bool isBlock)
    {
        if (_btnProperty != null)
            _btnProperty.controlIsEnabled = !isBlock;
    }

    public void PlayAnim()
    {
        if (_imgSyncCoin != null)
            _imgSyncCoin.animation.Play();
    }

    protected void OnClickCharge(ref POINTER_INFO ptr)
    {
        // A tap detargets other pointer targets and plays click feedback and sound; nothing else
        // follows.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);
        }
    }
}
