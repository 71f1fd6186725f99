/*
 * Shows the hero's gold in a header widget and turns a tap on it into an attempt to open the gold
 * shop. Create loads the prefab by key and hands it to Setup, which parents, rescales and places
 * it and wires the button, so Setup has to run before Refresh fills the text. SetEnableCharge and
 * AttachCallback store state that OnClickCharge reads on each tap.
 */
using System;
using UnityEngine;

/// <summary>
/// Header widget that shows the hero's gold; a tap opens the gold shop.
/// </summary>
public class UIBtnTitleGold : UIContainerRoot
{
    protected UIButton _btnProperty;
    protected SpriteText _txtGold;
    protected PackedSprite _imgGold;

    private bool _isEnableCharge = true;
    private Action _chargeCallback;

    //PUBLIC FUNC===================================================================
    public static UIBtnTitleGold Create(Transform target, Vector3 position, GameObject parentUIObj)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(
            351033) as GameObject;
        UIBtnTitleGold newObject = prefab.GetComponent<UIBtnTitleGold>();
        newObject.Setup(target, position);

        return newObject;
    }

    public void Setup(Transform target, Vector3 position)
    {
        this.transform.parent = target;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        transform.localPosition = position;

        // The text and icon are looked up under the button, not the widget root, so the prefab
        // must keep them as the button's children.
        _btnProperty = AddInputDelegate<UIButton>(transform, "_btnProperty", OnClickCharge);
        _txtGold = FindChildComponent<SpriteText>(_btnProperty.transform, "_txtGold");
        _imgGold = FindChildComponent<PackedSprite>(_btnProperty.transform, "_imgGold");
    }

    /// <summary>
    /// The "N0" format adds group separators and no decimals; for example, 1234567 gold shows as
    /// "1,234,567" under a culture that groups with commas.
    /// </summary>
    public override void Refresh()
    {
        // With no hero loaded, the widget shows "0" rather than reading through a null hero.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
            _txtGold.Text = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value.ToString("N0");
        else
            _txtGold.Text = "0";
    }

    public void PlayAnim()
    {
        if (_imgGold != null)
            _imgGold.animation.Play();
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
        // Before Setup has run, _btnProperty is null and blocking has no effect.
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
                SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
            }

            // The callback runs on every tap, even when charging is disabled and the shop was not
            // opened.
            if (_chargeCallback != null)
            {
                _chargeCallback();
            }
        }
    }
}
