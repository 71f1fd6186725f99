/*
 * Lobby status panel that holds one UIBtnModeCount row per ModeState_Info and attaches to the
 * building entrance UI when that container exists. ModeState_Info carries only the mode type.
 * Ticket_Info and Settlement_Info add the data for each layout, and UIBtnModeCount chooses its
 * layout by the concrete type. Create builds every row once from a list. Refresh later rebuilds
 * AsyncPvp rows from AsyncPvpManager's daily info and enables or disables entrance button 1 to
 * match.
 */
using UnityEngine;
using System.Collections.Generic;

/*
 * 로비에 건물마다 붙어있는 입장, 기타 정보를 보여주기 위한 버튼
 */

public class UIBtnModeState : UIContainerRoot
{
    protected BTButton _btnBg;
    /// <summary>
    /// Holds one row per list entry, in list order; a row's index is also its vertical slot.
    /// </summary>
    protected UIBtnModeCount[] _modeCount;

    /// <summary>
    /// Ticket data for one row. The fields are written only by the constructor, since the setters
    /// are private and never called.
    /// </summary>
    public class Ticket_Info : ModeState_Info
    {
        int _modeMentCode;

        int _remainTicketCount;
        int _maxTicketCount;

        /// <summary>
        /// Seconds values; zero or less means UIBtnModeCount runs no countdown for that timer.
        /// </summary>
        float _remainTicketRechargeSecond;
        float _remainEnteringSecond;

        public Ticket_Info(ModeInfoManager.ModeType modeType, int modeMentCode,
            int remainTicketCount, int maxTicketCount,
            float remainTicketRechargeSecond, float remainEnteringSecond)
        {
            _CurModeType = modeType;

            _modeMentCode = modeMentCode;

            _remainTicketCount = remainTicketCount;
            _maxTicketCount = maxTicketCount;

            _remainTicketRechargeSecond = remainTicketRechargeSecond;
            _remainEnteringSecond = remainEnteringSecond;
        }

        public int ModeMentCode { get { return _modeMentCode; } private set { _modeMentCode = value; } }
        public int RemainTicketCount { get { return _remainTicketCount; } private set { _remainTicketCount = value; } }
        public int MaxTicketCount { get { return _maxTicketCount; } private set { _maxTicketCount = value; } }
        public float RemainTicketRechargeSecond { get { return _remainTicketRechargeSecond; } private set { _remainTicketRechargeSecond = value; } }
        public float RemainEnteringSecond { get { return _remainEnteringSecond; } private set { _remainEnteringSecond = value; } }
    }

    /// <summary>
    /// Settlement window data. The start and end strings are shown verbatim, and the two codes are
    /// localization keys.
    /// </summary>
    public class Settlement_Info : ModeState_Info
    {
        int _modeMentCode;

        string _startTime;
        string _endTime;

        int _settlementMentCode;

        public Settlement_Info(ModeInfoManager.ModeType modeType, int modeMentCode, string startTime, string endTime, int settlementMentCode)
        {
            _CurModeType = modeType;

            _modeMentCode = modeMentCode;

            _startTime = startTime;
            _endTime = endTime;

            _settlementMentCode = settlementMentCode;
        }

        public int ModeMentCode { get { return _modeMentCode; } private set { _modeMentCode = value; } }
        public string StartTime { get { return _startTime; } private set { _startTime = value; } }
        public string EndTime { get { return _endTime; } private set { _endTime = value; } }
        public int SettlementMentCode { get { return _settlementMentCode; } private set { _settlementMentCode = value; } }
    }

    /// <summary>
    /// Base type that carries only the mode type Refresh switches on; rows tell the layouts apart
    /// with is-checks.
    /// </summary>
    public abstract class ModeState_Info
    {
        public ModeInfoManager.ModeType _CurModeType;
    }

    public UIBtnModeState()
    {
    }

    protected void Awake()
    {
        SetChild();
    }

    protected void SetChild()
    {
        _btnBg = FindChildComponent<BTButton>(transform, "_btnBg");
    }

    /// <summary>
    /// Setup is private, so Create is the only way to fill the panel.
    /// </summary>
    public static UIBtnModeState Create(List<ModeState_Info> modeStateInfoList)
    {
        GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(349997, null, true) as GameObject;
        UIBtnModeState modeState = prefab.GetComponent<UIBtnModeState>();

        modeState.Setup(modeStateInfoList);

        return modeState;
    }

    private void Setup(List<ModeState_Info> modeStateInfoList)
    {
        // Without the entrance container the panel keeps its loaded placement, but the rows are
        // still created.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
        {
            UIBuildingEntrance buildingEntrance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;

            transform.parent = buildingEntrance.transform;
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            transform.localPosition = new Vector3(310.0f, 120.0f, 0.0f);
        }

        // The array is sized to the list; an empty list gives an empty array, which Refresh skips.
        _modeCount = new UIBtnModeCount[modeStateInfoList.Count];

        for (int i = 0; i < modeStateInfoList.Count; ++i)
        {
            _modeCount[i] = UIBtnModeCount.Create(modeStateInfoList[i], i, transform);
        }
    }

    public override void Refresh()
    {
        if (_modeCount != null &&
            _modeCount.Length > 0 &&
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
        {
            UIBuildingEntrance buildingEntrance = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
            int modeCount = _modeCount.Length;
            for (int i = 0; i < modeCount; ++i)
            {
                // The mode type comes from the info each row stored in its last SetupFromInfo
                // call.
                ModeInfoManager.ModeType modeType = _modeCount[i]._CurModeStateInfo._CurModeType;

                // Only AsyncPvp rows are rebuilt; rows of other modes keep the info they were
                // given at creation.
                switch (modeType)
                {
                    case ModeInfoManager.ModeType.AsyncPvp:
                        {
                            // A zero _Settlement shows tickets; any other value shows the
                            // settlement window. A null _DailyInfo changes neither the row nor the
                            // button.
                            if (SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo != null &&
                                SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Settlement == 0)
                            {
                                int limit = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetLimit;
                                // Remaining tickets are the limit minus _Target, clamped at zero:
                                // a limit of 5 with _Target 7 shows 0 of 5.
                                int remain = limit - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target;
                                remain = remain > 0 ? remain : 0;

                                // Both second values are 0, so this row runs no entry or recharge
                                // countdown after a refresh.
                                _modeCount[i].SetupFromInfo(new Ticket_Info(ModeInfoManager.ModeType.AsyncPvp, 920233005, remain, limit, 0.0f, 0.0f));
                                buildingEntrance.SetButtonControllEnable(1, true);
                            }
                            else if (SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo != null)
                            {
                                // This branch runs only once _DailyInfo has been received.
                                _modeCount[i].SetupFromInfo(new Settlement_Info(ModeInfoManager.ModeType.AsyncPvp, 920233604,
                                    SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Start,
                                    SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._End,
                                    920233608));
                                buildingEntrance.SetButtonControllEnable(1, false);
                            }
                        }
                        break;
                }
            }
        }
    }
}
