/// <summary>
/// The evolve window: first the equipment to evolve is picked (TargetSelect), then the
/// ingredients (TargetSet). An ingredient's tooltip can be shown beside it.
/// </summary>
public class UIEquipEvolve : UIContainerBase
{
    public enum EvolveStep
    {
        TargetSelect,
        TargetSet
    }

    protected UICommonBase _uiTitle;

    public EvolveStep _curStep = EvolveStep.TargetSelect;

    public string _targetItemSerial = string.Empty;

    /// <summary>
    /// Item code of the ingredient whose tooltip is showing; 0 while none is.
    /// </summary>
    public int _toolTipItemCode;

    public bool _isToolTipFixed;

    public static string GetDefaultName()
    {
        return "UIEquipEvolve";
    }

    public static UIEquipEvolve Create()
    {
        return Create(string.Empty, true);
    }

    public static UIEquipEvolve Create(string itemSerial, bool isSelectFromBag)
    {
        UIEquipEvolve ui = Create<UIEquipEvolve>(GetDefaultName(), 351110, false);
        ui.Setup(itemSerial, isSelectFromBag);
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

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(string itemSerial, bool isSelectFromBag)
    {
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipEvolve, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        _targetItemSerial = itemSerial;
        SetStep(string.IsNullOrEmpty(itemSerial) ? EvolveStep.TargetSelect : EvolveStep.TargetSet);
        Open();
    }

    public void SetStep(EvolveStep step)
    {
        _curStep = step;
        if (step == EvolveStep.TargetSelect)
        {
            _targetItemSerial = string.Empty;
            CloseIngredientToolTip();
        }
    }

    public void SetIngredientToolTip(int itemCode, bool isFixed)
    {
        _toolTipItemCode = itemCode;
        _isToolTipFixed = isFixed;
    }

    public void CloseIngredientToolTip()
    {
        _toolTipItemCode = 0;
        _isToolTipFixed = false;
    }
}
