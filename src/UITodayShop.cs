/// <summary>
/// Today's special offer: the one item on sale (sequence, code, count) and whether it is bought.
/// The coupon protocol fills the open window through the static calls.
/// </summary>
public class UITodayShop : UIContainerBase
{
    protected SpriteText _txtItemName;
    protected SpriteText _txtItemCount;
    protected UIButton _btnBuy;

    /// <summary>
    /// The server's sequence for today's item, kept as given and not used for display.
    /// </summary>
    public int _itemSeq;
    /// <summary>
    /// The item code arrives as a string, and SetInform parses it to look up the name.
    /// </summary>
    public string _itemCode = string.Empty;
    public int _itemCount;

    /// <summary>
    /// The server's buy flag: "1" once today's item is bought.
    /// </summary>
    public string _buyFlag = string.Empty;

    public static string GetDefaultName()
    {
        return "UITodayShop";
    }

    private static UITodayShop Find()
    {
        // Null when the window is not open or the container under that name is not a UITodayShop.
        return SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UITodayShop;
    }

    public static void CallSetInform(int itemSeq, string itemCode, int itemCount)
    {
        // Data that arrives while the window is closed is dropped, not kept for later.
        UITodayShop ui = Find();
        if (ui != null)
        {
            ui.SetInform(itemSeq, itemCode, itemCount);
        }
    }

    public static void CallSetBuyFlag(string buyFlag)
    {
        UITodayShop ui = Find();
        if (ui != null)
        {
            ui.SetBuyFlag(buyFlag);
        }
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
        _txtItemName = FindChildComponent<SpriteText>(transform, "_txtItemName");
        _txtItemCount = FindChildComponent<SpriteText>(transform, "_txtItemCount");
        _btnBuy = FindChildComponent<UIButton>(transform, "_btnBuy");
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void SetInform(int itemSeq, string itemCode, int itemCount)
    {
        _itemSeq = itemSeq;
        _itemCode = itemCode;
        _itemCount = itemCount;
        int code;
        // A code that is not a whole number, an empty string for example, leaves the name blank
        // instead of throwing.
        _txtItemName.Text = int.TryParse(itemCode, out code) ? LocalizationUtil.GetName(code) : string.Empty;
        _txtItemCount.Text = itemCount.ToString();
    }

    public void SetBuyFlag(string buyFlag)
    {
        _buyFlag = buyFlag;
        // Only exactly "1" disables the buy button; any other value, empty included, leaves it
        // enabled.
        _btnBuy.controlIsEnabled = buyFlag != "1";
    }
}
