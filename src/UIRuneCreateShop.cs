using System.Collections.Generic;

/// <summary>
/// The rune design shop: its tabs are the design scrolls of RuneManager's design type (an alert
/// opens it on the tab of a scroll that can be made now); the shown scroll's two craft materials
/// with the counts held, and Create, which makes the scroll of them (RuneProtocol.RequestCreateScroll)
/// while the bag holds enough of both (the button is disabled otherwise).
/// </summary>
public class UIRuneCreateShop : UIContainerBase
{
    public const int CraftMaterialCount = 2;

    /// <summary>
    /// Item code of the scroll of the shown tab; 0 for the first tab.
    /// </summary>
    public int _selectedRuneCode;

    protected UICommonBase _uiTitle;
    protected SpriteText _txtName;
    protected SpriteText[] _txtMaterials = new SpriteText[CraftMaterialCount];
    protected UIButton _btnCreate;

    public static string GetDefaultName()
    {
        return "UIRuneCreateShop";
    }

    public static UIRuneCreateShop Create()
    {
        UIRuneCreateShop ui = Create<UIRuneCreateShop>(GetDefaultName(), 351268, false);
        ui._uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIRuneCreateShop, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, ui.Close);
        ui.Refresh();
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
        base.SetChild();
        _txtName = FindChildComponent<SpriteText>(transform, "_txtName");
        for (int i = 0; i < CraftMaterialCount; i++)
        {
            _txtMaterials[i] = FindChildComponent<SpriteText>(transform, "_txtMaterial" + (i + 1));
        }
        _btnCreate = AddInputDelegate<UIButton>(transform, "_btnCreate", OnClickCreate);
        FindChildComponent<SpriteText>(_btnCreate.transform, "_txtCreate").Text = LocalizationUtil.GetMent(920266607);
    }

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void SelectTab(int runeCode)
    {
        _selectedRuneCode = runeCode;
        Refresh();
    }

    /// <summary>
    /// The scroll of the selected tab; the first of the design type when none is selected.
    /// </summary>
    private ItemTableInfo GetSelectedDesign()
    {
        List<ItemTableInfo> designs = SingletonBase<RuneManager>.Instance.GetDesignScrollList(SingletonBase<RuneManager>.Instance._runeDesignType);
        ItemTableInfo selected = designs.Find(design => design._ItemCode == _selectedRuneCode);
        return (selected != null || designs.Count == 0) ? selected : designs[0];
    }

    /// <summary>
    /// Shows the scroll and each material as "name held / needed"; Create is open while every
    /// material is held in full.
    /// </summary>
    public override void Refresh()
    {
        ItemTableInfo design = GetSelectedDesign();
        bool isEnough = design != null;
        _txtName.Text = (design != null) ? design.ItemName : string.Empty;
        for (int i = 0; i < CraftMaterialCount; i++)
        {
            int itemCode = 0;
            int amount = 0;
            if (design != null)
            {
                design.GetCraftMaterialItemCode(i + 1, out itemCode, out amount);
            }
            int held = (itemCode > 0) ? SingletonBase<ItemManager>.Instance.GetInvenItemCount(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode) : 0;
            isEnough = isEnough && itemCode > 0 && held >= amount;
            _txtMaterials[i].Text = (itemCode > 0) ? new ItemTableInfo(itemCode).ItemName + " " + held + " / " + amount : string.Empty;
        }
        _btnCreate.controlIsEnabled = isEnough;
    }

    private void OnClickCreate(ref POINTER_INFO ptr)
    {
        ItemTableInfo design = GetSelectedDesign();
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || design == null)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        ProtocolManager.Instance.runeProtocol.RequestCreateScroll(design._ItemCode, (isSuccess) =>
        {
            Refresh();
        });
    }
}
