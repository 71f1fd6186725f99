/// <summary>
/// The achievement window, opened on one of its tabs, listing the tab's achievements.
/// CallSetSlotComplete refreshes the open window after an achievement's reward is taken.
/// </summary>
public class UIAchieve : UIContainerBase
{
    public enum AchieveTabState
    {
        Noraml,
        Dungeon,
        Item
    }

    protected UICommonBase _uiTitle;

    protected UIScrollList _scrollList;

    public AchieveTabState _curTab = AchieveTabState.Noraml;

    public static string GetDefaultName()
    {
        return "UIAchieve";
    }

    public static UIAchieve Create(AchieveTabState tab)
    {
        UIAchieve ui = Create<UIAchieve>(GetDefaultName(), 351046, false);
        ui.Setup(tab);
        return ui;
    }

    /// <summary>
    /// Refreshes the open window, if any, once a slot's achievement is completed.
    /// </summary>
    public static void CallSetSlotComplete()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(GetDefaultName());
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
        base.SetChild();
        _scrollList = FindChildComponent<UIScrollList>(transform, "_scrollList");
    }

    protected override void CloseProccess()
    {
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup(AchieveTabState tab)
    {
        _curTab = tab;
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIAchieve, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        InformSetup();
        Open();
    }

    /// <summary>
    /// Lists the open tab's achievements: completed first, then those in progress, then those
    /// rewarded (as AchievementManager orders them). The tabs follow the categories from Normal on.
    /// </summary>
    public void InformSetup()
    {
        AchieveCategoryType category = (AchieveCategoryType)((int)AchieveCategoryType.Normal + (int)_curTab);
        foreach (AchievementInfo info in SingletonGameObjectBase<AchievementManager>.Instance.GetAchieveList(category))
        {
            UIAchieveSlotRoot.Create(_scrollList)._itemSlot.InsertItem(info);
        }
    }

    public override void Refresh()
    {
        _scrollList.ClearList(true);
        InformSetup();
    }
}
