/// <summary>
/// The rune design shop: its tabs are rune codes whose designs can be bought; an alert opens it on
/// the tab of a rune that can be composed now.
/// </summary>
public class UIRuneCreateShop : UIContainerBase
{
    /// <summary>
    /// Rune code of the shown tab; 0 for the first tab.
    /// </summary>
    public int _selectedRuneCode;

    public static string GetDefaultName()
    {
        return "UIRuneCreateShop";
    }

    public static UIRuneCreateShop Create()
    {
        UIRuneCreateShop ui = Create<UIRuneCreateShop>(GetDefaultName(), 351268, false);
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

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void SelectTab(int runeCode)
    {
        _selectedRuneCode = runeCode;
        Refresh();
    }
}
