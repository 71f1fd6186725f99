/// <summary>
/// The skill window with its two tabs: learning skills and equipping them on the skill bar.
/// </summary>
public class UISkillMain : UIContainerBase
{
    public enum Tap
    {
        Learn,
        Equip
    }

    protected UICommonBase _uiTitle;

    protected UISkillInfo _uiSkillInfo;

    public Tap _curTap = Tap.Learn;

    /// <summary>
    /// Code of the skill picked in the list; 0 while none is.
    /// </summary>
    public int _selectedSkillCode;

    public static string GetDefaultName()
    {
        return "UISkillMain";
    }

    public static UISkillMain Create(Tap tap)
    {
        UISkillMain ui = Create<UISkillMain>(GetDefaultName(), 351179, false);
        ui.Setup(tap);
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    /// <summary>
    /// The skill bar changes made in the window go to the server as the window closes.
    /// </summary>
    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.SendEquipChangedSkillProtocol();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UISkillInfo.GetDefaultName());
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(Tap tap)
    {
        _curTap = tap;
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UISkillMain, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        Open();
        if (_uiSkillInfo == null)
        {
            _uiSkillInfo = UISkillInfo.Create();
        }
    }

    /// <summary>
    /// Shows the skill's detail popup.
    /// </summary>
    public void SelectSkill(int skillCode)
    {
        _selectedSkillCode = skillCode;
        _uiSkillInfo.ShowSkillInfoPopup(skillCode);
    }
}
