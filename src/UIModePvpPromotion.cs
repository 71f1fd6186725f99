/// <summary>
/// Shows the arena grade the hero was promoted to (or whose reward was taken), closed by a tap.
/// </summary>
public class UIModePvpPromotion : UIContainerBase
{
    private const int GradeCodeBase = 710110000;

    protected SpriteText _txtGrade;

    public ModeInfoManager.ModeType _modeType;
    public int _gradeCode;

    public static string GetDefaultName()
    {
        return "UIModePvpPromotion";
    }

    public static UIModePvpPromotion Create(ModeInfoManager.ModeType modeType, int gradeCode)
    {
        UIModePvpPromotion ui = Create<UIModePvpPromotion>(GetDefaultName(), 567702, false);
        ui._modeType = modeType;
        // The arena window names the grade by its number (1 the first), the arena's reply by its
        // table code (710110000 + the number).
        ui._gradeCode = gradeCode < GradeCodeBase ? GradeCodeBase + gradeCode : gradeCode;
        ui._txtGrade.Text = LocalizationUtil.FindName(ui._gradeCode);
        ui.Open();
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

    protected override void SetChild()
    {
        _txtGrade = FindChildComponent<SpriteText>(transform, "_txtGrade");
        AddInputDelegate<UIButton>(transform, "_btnClose", OnClickClose);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    private void OnClickClose(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            PlayUISound(UIConstants.UISound.button_basic);
            Close();
        }
    }
}
