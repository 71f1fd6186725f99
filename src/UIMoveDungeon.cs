using UnityEngine;

/// <summary>
/// Popup listing the dungeons where an item drops; picking a row highlights it (UIBtnMoveDungeon
/// rows report their index).
/// </summary>
public class UIMoveDungeon : UIContainerBase
{
    protected SpriteText _txtTitle;

    public int _itemCode;

    /// <summary>
    /// Index of the highlighted row; -1 while none is.
    /// </summary>
    public int _selectIndex = -1;

    public static string GetDefaultName()
    {
        return "UIMoveDungeon";
    }

    public static UIMoveDungeon Create(int itemCode, int titleCode)
    {
        UIMoveDungeon ui = Create<UIMoveDungeon>(GetDefaultName(), 351143, false);
        ui.Setup(itemCode, titleCode);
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

    protected override void SetChild()
    {
        _txtTitle = FindChildComponent<SpriteText>(transform, "_txtTitle");
    }

    public void Setup(int itemCode, int titleCode)
    {
        _itemCode = itemCode;
        _txtTitle.Text = LocalizationUtil.GetMent(titleCode);
        Open();
    }

    public void SetSelectImage(int index)
    {
        _selectIndex = index;
    }
}
