/*
 * Shows the hero's gem count on a header button; a tap can open the gem shop and run an attached
 * callback. Create loads the prefab by its path key and calls Setup, which parents, scales and
 * places the widget and finds its children. Refresh, PlayAnim and BlockState all depend on those
 * children. Turning the shop off and attaching a callback are separate settings: the callback runs
 * on every tap, even with the shop off.
 */
using System;
using UnityEngine;

/// <summary>
/// Header widget that shows the user's gem count; a tap opens the gem shop.
/// </summary>
public class UIBtnTitleGem : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected SpriteText _txtGem;
    protected PackedSprite _imgGem;

    /// <summary>
    /// Starts true, so a widget opens the shop on tap until SetEnableCharge(false) is called.
    /// </summary>
    private bool _isEnableCharge = true;
    private Action _chargeCallback;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleGem Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351032) as GameObject;
        UIBtnTitleGem newObject = prefab.GetComponent<UIBtnTitleGem>();
        // Setup must run before Refresh, because Refresh writes to _txtGem, which stays null until
        // Setup finds it.
        newObject.Setup(target, position);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        _btnProperty = AddInputDelegate<UIButton>(transform, "_btnProperty", OnClickCharge);
        _txtGem = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtGem");
        _imgGem = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgGem");
    }

    public override void Refresh()
    {
        // With no hero loaded, the text shows "0" and the user's gem value is not read; otherwise
        // N0 groups digits, e.g. 12345 as "12,345" under an English culture.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            _txtGem.Text = SingletonBase<GameInfo>.Instance._userInfo._Gem._Value.ToString("N0");
        else
            _txtGem.Text = "0";
    }

    public void PlayAnim()
    {
        if (_imgGem != null)
            _imgGem.animation.Play();
    }

    /// <summary>
    /// Turns the tap-to-charge on the widget on or off.
    /// </summary>
    public void SetEnableCharge(bool isEnable)
    {
        _isEnableCharge = isEnable;
    }

    /// <summary>
    /// Runs callback after the charge tap has opened the shop.
    /// </summary>
    public void AttachCallback(Action callback)
    {
        _chargeCallback = callback;
    }

    public void BlockState(bool isBlock)
    {
        // Both the shop and the callback run only from this button's tap, so blocking it stops
        // both; the null check allows a call before Setup.
        if (_btnProperty != null)
            _btnProperty.controlIsEnabled = !isBlock;
    }

    protected void OnClickCharge(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform);
            PlayUISound(UIConstants.UISound.button_basic);

            if (_isEnableCharge)
            {
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
            }

            // Runs whether or not _isEnableCharge let the shop open.
            if (_chargeCallback != null)
            {
                _chargeCallback();
            }
        }
    }
}
