/*
 * Setup creates the title bar once, with gold and gem bars and this window's Close as its
 * callback. It picks the step from the serial, and for TargetSet passes the serial to the
 * ItemManager's evolve controller before Refresh and Open. Refresh reads everything from that
 * controller: target, outcome, gold price, and the first five material entries for the five slot
 * buttons. Returning to TargetSelect clears the serial and the tooltip state. Closing also closes
 * the title bar and destroys the container.
 */
using UnityEngine;

/// <summary>
/// The evolve window: first the equipment to evolve is picked (TargetSelect), then the
/// ingredients (TargetSet). An ingredient's tooltip can be shown beside it. With a target set it
/// shows the target, what it evolves into, its price and its material slots (owned / needed);
/// Evolve hands the target to the evolve controller, which checks the price and materials.
/// </summary>
public class UIEquipEvolve : UIContainerBase
{
    /// <summary>
    /// Refresh reads material entries 0 to 4, so the controller's material list must hold at least
    /// five entries, or Refresh throws.
    /// </summary>
    public const int MaterialSlotCount = 5;

    protected UIItem _uiTarget;
    protected UIItem _uiOutcome;
    protected SpriteText _txtPriceGold;
    protected UIBtnEquipEvolve[] _materialSlots = new UIBtnEquipEvolve[MaterialSlotCount];

    public enum EvolveStep
    {
        TargetSelect,
        TargetSet
    }

    protected UICommonBase _uiTitle;

    public EvolveStep _curStep = EvolveStep.TargetSelect;

    /// <summary>
    /// Empty means no target. Refresh overwrites it with the controller's target serial.
    /// </summary>
    public string _targetItemSerial = string.Empty;

    /// <summary>
    /// Item code of the ingredient whose tooltip is showing; 0 while none is.
    /// </summary>
    public int _toolTipItemCode;

    /// <summary>
    /// Holds the isFixed value given to SetIngredientToolTip; it is false whenever no tooltip is
    /// set.
    /// </summary>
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

    protected override void SetChild()
    {
        base.SetChild();
        Transform bg = FindChildComponent<PackedSprite>(transform, "_imgBg").transform;
        _uiTarget = UIItem.Create(bg.FindChild("_slotTarget"), Vector2.zero);
        _uiOutcome = UIItem.Create(bg.FindChild("_slotOutcome"), Vector2.zero);
        _txtPriceGold = FindChildComponent<SpriteText>(bg, "_txtPriceGold");
        Transform materials = bg.FindChild("_materialBg");
        for (int i = 0; i < MaterialSlotCount; i++)
        {
            // Slots sit 100 units apart along x, so slot 3 is at x 300.
            _materialSlots[i] = UIBtnEquipEvolve.Create(materials, new Vector3(i * 100f, 0f, 0f));
            _materialSlots[i]._index = i;
        }
        AddInputDelegate<UIButton>(bg, "_btnEvolve", OnClickEvolve);
    }

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            // The title bar was created separately, so it is closed together with the window.
            _uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(string itemSerial, bool isSelectFromBag)
    {
        if (_uiTitle == null)
        {
            // Created only on the first Setup, so calling Setup again on an open window reuses the
            // same title bar.
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipEvolve, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        _targetItemSerial = itemSerial;
        // A null or empty serial (as from the parameterless Create) means TargetSelect; any other
        // serial means TargetSet.
        SetStep(string.IsNullOrEmpty(itemSerial) ? EvolveStep.TargetSelect : EvolveStep.TargetSet);
        if (_curStep == EvolveStep.TargetSet)
        {
            // The controller must have the target before Refresh, because Refresh reads everything
            // from it.
            SingletonBase<ItemManager>.Instance._EvolveEquipController.SetTargetEquip(itemSerial);
        }
        Refresh();
        Open();
    }

    public override void Refresh()
    {
        EvolveEquipController controller = SingletonBase<ItemManager>.Instance._EvolveEquipController;
        // In TargetSelect, or when the controller has no target, nothing is updated and the
        // previous display stays.
        if (_curStep != EvolveStep.TargetSet || controller._TargetEquip == null)
        {
            return;
        }
        _targetItemSerial = controller._TargetEquip._ItemSerialCode;
        _uiTarget.SetData(controller._TargetEquip);
        if (controller._OutcomeEquip != null)
        {
            _uiOutcome.SetData(controller._OutcomeEquip);
            // N0 adds group separators, so 12345 shows as 12,345 under an English culture.
            _txtPriceGold.Text = controller._Price_Gold.ToString("N0");
        }
        else
        {
            // With no outcome, the outcome slot is cleared and the price blanked, and an Evolve
            // tap then only plays its sound.
            _uiOutcome.Clear();
            _txtPriceGold.Text = string.Empty;
        }
        System.Collections.Generic.List<EvolotionResourceInfo> materials = controller._EvolutionResourceInfoList;
        for (int i = 0; i < MaterialSlotCount; i++)
        {
            _materialSlots[i].SetSlot(materials[i]._ItemCode, materials[i]._NeedCount);
        }
    }

    private void OnClickEvolve(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        // An evolution is tried only in the TargetSet step when an outcome exists; otherwise the
        // tap only plays the sound.
        if (_curStep == EvolveStep.TargetSet && SingletonBase<ItemManager>.Instance._EvolveEquipController._OutcomeEquip != null)
        {
            SingletonBase<ItemManager>.Instance._EvolveEquipController.TryEvolution();
        }
    }

    public void SetStep(EvolveStep step)
    {
        _curStep = step;
        if (step == EvolveStep.TargetSelect)
        {
            _targetItemSerial = string.Empty;
            // Going back to selecting a target also drops the ingredient tooltip state.
            CloseIngredientToolTip();
        }
    }

    public void SetIngredientToolTip(int itemCode, bool isFixed)
    {
        // Only stores the values; CloseIngredientToolTip and SetStep(TargetSelect) reset both.
        _toolTipItemCode = itemCode;
        _isToolTipFixed = isFixed;
    }

    public void CloseIngredientToolTip()
    {
        _toolTipItemCode = 0;
        _isToolTipFixed = false;
    }
}
