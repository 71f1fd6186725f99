/// <summary>
/// The asynchronous arena window: opens on a list tab (challenge ...) under its title bar, asks the
/// server for the arena (160201) and shows the hero's points, rank, record and the day's duels
/// left, with a row per player of the list; a challenge row's button challenges that player's copy
/// while duels are left.
/// </summary>
public class UIAsyncPvp : UIContainerBase
{
    protected UICommonBase _uiTitle;

    protected AsyncPvpInfo.InfoType _curInfoType;

    protected SpriteText _txtPoint;
    protected SpriteText _txtRank;
    protected SpriteText _txtRecord;
    protected SpriteText _txtTicket;

    /// <summary>
    /// The list's rows, _slot1 on; a row is shown while the list holds a player for it.
    /// </summary>
    protected UnityEngine.Transform[] _slots = new UnityEngine.Transform[SlotCount];

    private const int SlotCount = 3;
    // Texts: points, rank, record (wins, losses), duels left (left, limit), a row (rank, name, points).
    private const int PointTextCode = 920899201;
    private const int RankTextCode = 920899202;
    private const int RecordTextCode = 920899203;
    private const int TicketTextCode = 920899204;
    private const int SlotTextCode = 920899205;

    public static string GetDefaultName()
    {
        return "UIAsyncPvp";
    }

    public static UIAsyncPvp Create(AsyncPvpInfo.InfoType infoType)
    {
        UIAsyncPvp ui = Create<UIAsyncPvp>(GetDefaultName(), 4673, false);
        ui.Setup(infoType);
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
        _txtPoint = FindChildComponent<SpriteText>(transform, "_txtPoint");
        _txtRank = FindChildComponent<SpriteText>(transform, "_txtRank");
        _txtRecord = FindChildComponent<SpriteText>(transform, "_txtRecord");
        _txtTicket = FindChildComponent<SpriteText>(transform, "_txtTicket");
        for (int i = 0; i < SlotCount; i++)
        {
            int index = i;
            _slots[i] = transform.Find("_slot" + (i + 1));
            AddInputDelegate<UIButton>(_slots[i], "_btnChallenge", delegate (ref POINTER_INFO ptr)
            {
                if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
                {
                    OnClickChallenge(index);
                }
            });
        }
    }

    public void Setup(AsyncPvpInfo.InfoType infoType)
    {
        _curInfoType = infoType;
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIAsyncPvp, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.AsyncLeagueCoin, UIConstants.Property.None, Close);
        }
        Open();
        Refresh();
        ProtocolManager.Instance.modeProtocol.RequestInformAsyncPvps();
    }

    public override void Refresh()
    {
        AsyncPvpManager manager = SingletonGameObjectBase<AsyncPvpManager>.Instance;
        _txtPoint.Text = string.Format(LocalizationUtil.GetName(PointTextCode), manager._Point.ToString("N0"));
        _txtRank.Text = string.Format(LocalizationUtil.GetName(RankTextCode), manager._Rank);
        _txtRecord.Text = string.Format(LocalizationUtil.GetName(RecordTextCode), manager._Victory, manager._Defeat);
        _txtTicket.Text = (manager._DailyInfo == null) ? string.Empty : string.Format(LocalizationUtil.GetName(TicketTextCode), GetRemainCount(manager._DailyInfo), manager._DailyInfo._Ticket._TargetLimit);

        System.Collections.Generic.List<AsyncPvpInfo> infos = manager.GetAsyncPvpInfoList(_curInfoType);
        for (int i = 0; i < SlotCount; i++)
        {
            _slots[i].gameObject.SetActive(i < infos.Count);
            if (i < infos.Count)
            {
                FindChildComponent<SpriteText>(_slots[i], "_txtInfo").Text = string.Format(LocalizationUtil.GetName(SlotTextCode), infos[i]._Rank, infos[i]._Name, infos[i]._BattlePoint.ToString("N0"));
                FindChildComponent<UIButton>(_slots[i], "_btnChallenge").gameObject.SetActive(_curInfoType == AsyncPvpInfo.InfoType.Challenge);
            }
        }
    }

    /// <summary>
    /// The duels left today, as the arena's alert counts them.
    /// </summary>
    private static int GetRemainCount(AsyncPvpDailyInfo dailyInfo)
    {
        return System.Math.Max(0, dailyInfo._Ticket._TargetLimit - dailyInfo._Ticket._Target);
    }

    /// <summary>
    /// A challenge takes one of the day's duels: with none left it is refused as a ticket
    /// shortage, otherwise the server is asked to let the hero in against the row's player.
    /// </summary>
    private void OnClickChallenge(int index)
    {
        AsyncPvpManager manager = SingletonGameObjectBase<AsyncPvpManager>.Instance;
        System.Collections.Generic.List<AsyncPvpInfo> infos = manager.GetAsyncPvpInfoList(_curInfoType);
        if (index >= infos.Count)
        {
            return;
        }
        if (manager._DailyInfo != null && GetRemainCount(manager._DailyInfo) == 0)
        {
            ProtocolManager.Instance.NOT_ENOUGH_TICKET();
            return;
        }
        manager.RequestJoin(infos[index], index);
    }
}
