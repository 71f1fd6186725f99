/*
 * Provides a row of three mutually exclusive choices for one environment option. Awake builds the
 * buttons from children named _btn1 to _btn3 and wires each to OnClickBtn. A tap parses the digit
 * from the tapped name, and SetValue highlights that button and pushes the 1-based value to the
 * owning UIEnvironmentSetting. Setup also calls SetValue, so the initial value is reported to the
 * owner too.
 */
using System;
using System.Text;
using UnityEngine;

public class UIBtnEnvironmentSettingThreeBtn : UIContainerRoot
{
    #region SpriteUI
    protected PackedSprite _imgBg = null;
    protected SpriteText _txtOption = null;

    protected StateBtn[] _uiBtn = null;
    #endregion

    protected UIEnvironmentSetting.EnvirionmentOption _curOption = UIEnvironmentSetting.EnvirionmentOption.None;
    protected int _curValue = 0;
    protected Transform _parent = null;
    protected UIEnvironmentSetting _uiEnvrionmentSetting = null;

    /// <summary>
    /// Sizes the button array and every loop over it; the names and label codes depend on it.
    /// </summary>
    protected int _btnCount = 3;
    protected float _intervalValue = 58f;

    public static string GetDefaultName()
    {
        return "UIBtnEnvironmentSettingThreeBtn";
    }
    public static UIBtnEnvironmentSettingThreeBtn Create(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption code, int value)
    {
        var obj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351014) as GameObject;
        var ui = obj.GetComponent<UIBtnEnvironmentSettingThreeBtn>();
        ui.Setup(uiEnvrionmentSetting, parent, position, code, value);
        return ui;
    }
    private void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _imgBg = FindChildComponent<PackedSprite>(transform, "_imgBg");
        _txtOption = FindChildComponent<SpriteText>(_imgBg.transform, "_txtOption");
        StringBuilder sb = new StringBuilder();

        // Builds names "_btn1", "_btn2" and "_btn3", which are the digits OnClickBtn later parses
        // back.
        _uiBtn = new StateBtn[_btnCount];
        for (int i = 0; i < _btnCount; i++ )
        {
            _uiBtn[i] = new StateBtn();
            sb.Append("_btn");
            sb.Append(i + 1);

            _uiBtn[i]._btn = AddInputDelegate<UIButton>(_imgBg.transform, sb.ToString(), new EZInputDelegate(OnClickBtn));
            sb.Length = 0;
            _uiBtn[i]._img = FindChildComponent<PackedSprite>(_uiBtn[i]._btn.transform, "_img");
            _uiBtn[i]._txt = FindChildComponent<SpriteText>(_uiBtn[i]._img.transform, "_txt");
        }
    }
    public void Setup(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption option, int value)
    {
        _uiEnvrionmentSetting = uiEnvrionmentSetting;
        _curOption = option;
        _curValue = value;
        this.transform.parent = parent;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.transform.localPosition = position;

        _txtOption.Text = LocalizationUtil.GetMent((int)_curOption);

        for (int i = 0; i < _btnCount; i++ )
        {
            // Labels use consecutive text codes: base + 0, + 1 and + 2 for the three buttons.
            _uiBtn[i]._txt.Text = LocalizationUtil.GetMent(920270103 + i);
        }
        SetValue(_curValue);
    }
    protected void OnClickBtn(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
            UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

            // Takes the last character of the tapped object's name: "_btn2" gives 2. This works
            // only while button names end in a single digit.
            SetValue(Convert.ToInt32(ptr.targetObj.name.Substring(ptr.targetObj.name.Length - 1 , 1))); 
        }
    }
    /// <summary>
    /// The value is 1-based. A value of 0 or above _btnCount highlights no button but is still
    /// stored and sent to the owner.
    /// </summary>
    public void SetValue(int value)
    {
        _curValue = value;
        for(int i = 0; i < _btnCount; i++)
        {
            if((i + 1) == value)
            {
                // Animation "1" marks the selected button and "0" the rest.
                _uiBtn[i]._img.PlayAnim("1");
            }
            else
            {
                _uiBtn[i]._img.PlayAnim("0");
            }
        }
        SetEnvironmentSetting();
    }
    public void SetEnvironmentSetting()
    {
        _uiEnvrionmentSetting.SetEnvironmentValue(_curOption, _curValue);
    }

    /// <summary>
    /// Groups each choice's button, highlight sprite and label.
    /// </summary>
    public class StateBtn
    {
        public UIButton _btn = null;
        public PackedSprite _img = null;
        public SpriteText _txt = null;
    }
}
