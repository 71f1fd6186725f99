/// <summary>
/// The quest window: a list of quest slots (one per quest the quest window shows) beside the
/// detail panel (UIQuestInfo). Selecting a slot moves the one highlight sprite to it and shows the
/// quest in the panel; the first slot is selected on opening.
/// </summary>
public class UIQuest : UIContainerBase
{
    protected UICommonBase _uiTitle;
    protected UIScrollList _scrList;
    protected PackedSprite _imgSelectedQuest;

    public UIQuestInfo _uiQuestInfo;

    private UIQuestSlotBase _selectedSlot;

    public static string GetDefaultName()
    {
        return "UIQuest";
    }

    public static UIQuest Create()
    {
        UIQuest ui = Create<UIQuest>(GetDefaultName(), 351159, false);
        ui.Setup();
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

    protected override void SetChild()
    {
        _scrList = FindChildComponent<UIScrollList>(transform, "_scrList");
        _imgSelectedQuest = FindChildComponent<PackedSprite>(transform, "_imgSelectedQuest");
        _uiQuestInfo = FindChildComponent<UIQuestInfo>(transform, "UIQuestInfo");
        _uiQuestInfo.Init(this);
    }

    public void Setup()
    {
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIQuest, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.None, UIConstants.Property.None, Close);
        }
        _imgSelectedQuest.gameObject.SetActive(false);
        Open();
        FillList();
    }

    private void FillList()
    {
        UIQuestSlotBase first = null;
        foreach (RenewalQuest quest in SingletonGameObjectBase<QuestManager>.Instance.GetShowUIRenewalQuests())
        {
            UIQuestSlotRoot root = UIQuestSlotRoot.Create(_scrList);
            root._itemSlot.InsertItem(this, quest._Seq);
            if (first == null)
            {
                first = root._itemSlot;
            }
        }
        // With no quest left to show, the detail panel shows none either.
        _uiQuestInfo.gameObject.SetActive(first != null);
        SetSelect(first);
    }

    /// <summary>
    /// Makes slot the selected one; the slot before it loses the highlight.
    /// </summary>
    public void SetSelect(UIQuestSlotBase slot)
    {
        if (_selectedSlot == slot)
        {
            return;
        }
        if (_selectedSlot != null)
        {
            _selectedSlot.SetSelected(false);
        }
        _selectedSlot = slot;
        if (_selectedSlot != null)
        {
            _selectedSlot.SetSelected(true);
        }
    }

    public PackedSprite GetSelectedImage()
    {
        return _imgSelectedQuest;
    }

    public override void Refresh()
    {
        if (_selectedSlot != null)
        {
            _selectedSlot.SetSelected(false);
        }
        _selectedSlot = null;
        _scrList.ClearList(true);
        FillList();
    }
}
