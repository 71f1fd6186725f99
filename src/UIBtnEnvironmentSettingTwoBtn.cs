/*
 * Builds and drives a two-choice on/off row for one environment option. Create loads the prefab
 * through ResourceManager and calls Setup. Setup parents and positions the row, fills the label
 * and the two button captions from localization codes, and shows the starting value. Setup writes
 * into widgets that Awake has already cached by name, so SetChild must run first. A tap on either
 * button plays feedback, stores 1 or 0 through SetValue, and then reports the option and value to
 * the owning UIEnvironmentSetting; Setup itself only displays the value and reports nothing.
 */
using Holoville.HOTween.Core;
using UnityEngine;

public class UIBtnEnvironmentSettingTwoBtn : UIContainerRoot
{
    //===================================================================
    //      <<                  UIHierarchy                  >>      |
    // Root                                                           |
    // --_imgBg                                                       |
    // ----_txtOption                                                 |
    // ----_btnOn                                                     |
    // ------_imgOn                                                   |
    // --------_txtOn                                                 |
    // ----_btnOff                                                    |
    // ------_imgOff                                                  |
    // --------_txtOff                                                |
    //                                                                |
    //===================================================================


    protected PackedSprite _imgBg;                  // UIHierarchy | Root->_imgBg
    protected SpriteText _txtOption;                // UIHierarchy | Root->_imgBg->_txtOption
    protected UIButton _btnOn;                      // UIHierarchy | Root->_imgBg->_btnOn
    protected PackedSprite _imgOn;                  // UIHierarchy | Root->_imgBg->_btnOn->_imgOn
    protected SpriteText _txtOn;                    // UIHierarchy | Root->_imgBg->_btnOn->_imgOn->_txtOn
    protected UIButton _btnOff;                     // UIHierarchy | Root->_imgBg->_btnOff
    protected PackedSprite _imgOff;                 // UIHierarchy | Root->_imgBg->_btnOff->_imgOff
    protected SpriteText _txtOff;                   // UIHierarchy | Root->_imgBg->_btnOff->_imgOff->_txtOff

    // Properties
    protected UIEnvironmentSetting.EnvirionmentOption _curOption;
    /// <summary>
    /// Holds the displayed state. Any value above zero is shown as on; zero or below is shown as
    /// off.
    /// </summary>
    protected int _curValue;
    protected Transform _parent;
    protected UIEnvironmentSetting _uiEnvrionmentSetting;
    protected float _intervalValue = 58;

    // Static
    public static string GetDefaultName()
    {
        string defaultName = "UIBtnEnvironmentSettingTwoBtn";
        return defaultName;
    }

    /// <summary>
    /// The option enum is also cast to int and used as the label's localization code in Setup. The
    /// two button codes go straight to LocalizationUtil for the captions.
    /// </summary>
    public static UIBtnEnvironmentSettingTwoBtn Create( UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption code, 
                                                        int value, int btnCode1 = 920270101, int btnCode2 = 920270102)
    {
        // The loaded object is cast to GameObject, and its component is fetched, configured in
        // place and returned.
        GameObject resGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource((int)ePrefab.UIBtnEnvironmentSettingTwoBtn) as GameObject;
        UIBtnEnvironmentSettingTwoBtn newUIBtnEnvironmentSettingTwoBtn = resGo.GetComponent<UIBtnEnvironmentSettingTwoBtn>();
        newUIBtnEnvironmentSettingTwoBtn.Setup(uiEnvrionmentSetting, parent, position, code, value, btnCode1, btnCode2);

        return newUIBtnEnvironmentSettingTwoBtn;
    }

    //========================================================
    //              <<Override Function>>
    //========================================================
    #region O Override Function
    void Awake()
    {
        // Setup writes into the cached text and sprite fields, so this lookup must have run before
        // it.
        SetChild();
    }
    #endregion

    //========================================================
    //              <<UI Create>>
    //========================================================
    #region O UI Create Function
    protected void SetChild()
    {
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtOption = FindChildComponent<SpriteText>(_imgBg.transform, "_txtOption");
        // Registering OnClickOn here routes taps on _btnOn through the tap filter in that handler.
        _btnOn = AddInputDelegate<UIButton>(_imgBg.transform, "_btnOn", OnClickOn);
        _imgOn = FindChildComponent<PackedSprite>(_btnOn.transform, "_imgOn");
        _txtOn = FindChildComponent<SpriteText>(_imgOn.transform, "_txtOn");
        _btnOff = AddInputDelegate<UIButton>(_imgBg.transform, "_btnOff", OnClickOff);
        _imgOff = FindChildComponent<PackedSprite>(_btnOff.transform, "_imgOff");
        _txtOff = FindChildComponent<SpriteText>(_imgOff.transform, "_txtOff");
    }
    #endregion

    //========================================================
    //              <<UI Setup>>
    //========================================================
    #region O UI Setup Function
    public void Setup(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption option, int value, int btnCode1, int btnCode2)
    {
        _uiEnvrionmentSetting = uiEnvrionmentSetting;
        _curOption = option;
        _curValue = value;
        // Local scale is reset to one after reparenting and the local position is applied, so the
        // row's size and place are taken relative to the new parent.
        transform.parent = parent;
        transform.localScale = new Vector3 (1, 1, 1);
        transform.localPosition = position;
        // The option enum's numeric value also serves as the localization code for the label.
        _txtOption.Text = LocalizationUtil.GetMent((int)_curOption);
        _txtOn.Text = LocalizationUtil.GetMent(btnCode1);
        _txtOff.Text = LocalizationUtil.GetMent(btnCode2);

        // This only updates the two sprites; nothing is sent to UIEnvironmentSetting at setup
        // time.
        SetValue(_curValue);
    }
    #endregion

    #region O ClickEvent
    protected void OnClickOn(ref POINTER_INFO ptr)
    {
        // Only a tap acts; other pointer events fall through with no effect.
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic);

            // Set
            SetValue(1);
            // Called after SetValue, so the owner receives the freshly stored 1.
            SetEnvironmentSetting();
        }
    }

    protected void OnClickOff(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            PlayClickAction(ptr.targetObj.transform, null);
            PlayUISound(UIConstants.UISound.select_basic);

            // Set
            SetValue(0);
            // Called after SetValue, so the owner receives the freshly stored 0.
            SetEnvironmentSetting();
        }
    }
    #endregion

    #region O Private Function
    /// <summary>
    /// Shows the state by playing named animations on the two images. A value above zero plays "1"
    /// on the on-image and "0" on the off-image; zero or any negative value does the reverse. For
    /// example, SetValue(5) is shown as on and SetValue(-1) as off, and in both cases the original
    /// number is stored.
    /// </summary>
    public void SetValue(int value)
    {
        _curValue = value;

        if (_curValue > 0)
        {
            _imgOn.PlayAnim("1");
            _imgOff.PlayAnim("0");
        }
        else
        {
            _imgOn.PlayAnim("0");
            _imgOff.PlayAnim("1");
        }
    }

    public void SetEnvironmentSetting()
    {
        // Sends the stored value unchanged. A value set directly through SetValue, say 5, is
        // forwarded as 5.
        _uiEnvrionmentSetting.SetEnvironmentValue(_curOption, _curValue);
    }
    #endregion
}
