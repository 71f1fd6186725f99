/*
 * Provides a slider row for one environment option. Create loads the prefab and calls Setup, which
 * places the row under its parent, sets the slider's default and writes the option label. Every
 * slider change, through the delegate added in SetChild, updates the percent text and pushes the
 * value to the owning UIEnvironmentSetting.
 */
using System.Text;
using UnityEngine;

public class UIBtnEnvironmentSettingSlider : UIContainerRoot
{
    #region SpriteUI
    protected PackedSprite _imgBg = null;
    protected UISlider _slider = null;
    protected SpriteText _txtValue = null;
    protected SpriteText _txtOption = null;
    #endregion

    /// <summary>
    /// The option's enum value doubles as the localization code for the label and as the key sent
    /// back to the owner.
    /// </summary>
    protected UIEnvironmentSetting.EnvirionmentOption _curOption = UIEnvironmentSetting.EnvirionmentOption.None;
    protected Transform _parent = null;
    /// <summary>
    /// Assigned in Setup and called on every slider change, so changes that fire before Setup have
    /// no owner to update.
    /// </summary>
    protected UIEnvironmentSetting _uiEnvrionmentSetting = null;

    public static string GetDefaultName()
    {
        return "UIBtnEnvironmentSettingSlider";
    }
    public static UIBtnEnvironmentSettingSlider Create(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption code, float value)
    {
        var obj = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351013) as GameObject;
        var ui = obj.GetComponent<UIBtnEnvironmentSettingSlider>();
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
        _slider = FindChildComponent<UISlider>(_imgBg.transform, "_slider");
        _txtOption = FindChildComponent<SpriteText>(_imgBg.transform, "_txtOption");
        _txtValue = FindChildComponent<SpriteText>(_imgBg.transform, "_txtValue");
        // Registered once in Awake, so ChangeSlider runs on each value change for the life of the
        // object.
        _slider.AddValueChangedDelegate(ChangeSlider);
    }
    public void Setup(UIEnvironmentSetting uiEnvrionmentSetting, Transform parent, Vector3 position, UIEnvironmentSetting.EnvirionmentOption option, float value)
    {
        _uiEnvrionmentSetting = uiEnvrionmentSetting;
        _curOption = option;
        _slider.defaultValue = value;
        // Assigning transform.parent keeps the world pose, so scale and local position are reset
        // afterward to sit correctly under the new parent.
        this.transform.parent = parent;
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.transform.localPosition = position;
        _txtOption.Text = LocalizationUtil.GetMent((int)_curOption);
    }
    public void ChangeSlider( IUIObject iuiObject )
    {
        StringBuilder sb = new StringBuilder();
        // "0" rounds to a whole percent: 0.756 shows "76 %".
        sb.Append((_slider.Value * 100f).ToString("0"));
        sb.Append(" %");
        _txtValue.Text = sb.ToString();
        sb.Length = 0;
        SetEnvironmentSetting();
    }
    public void SetEnvironmentSetting()
    {
        _uiEnvrionmentSetting.SetEnvironmentValue(_curOption, _slider.Value);
    }
}
