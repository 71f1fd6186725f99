using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asynchronous arena: keeps what the server tells of it (the day's tickets, the season
/// infos, the player's points, rank and record, the challenge, league and friend lists), and runs
/// a duel through its states - Init places the hero and the floor, Ready counts in, Start fights
/// against the time limit until a side dies or the time runs out, NextRoundThink stops the fight,
/// Result sends the outcome and End goes back to the village once the server has answered.
/// </summary>
public class AsyncPvpManager : SingletonGameObjectBase<AsyncPvpManager>
{
    /// <summary>
    /// The outcome sent with the result request (0 win, 1 lose, 2 draw, as the ELO rules count).
    /// </summary>
    public enum ResultType
    {
        Win = 0,
        Lose = 1,
        Draw = 2,
    }

    public AsyncPvpDailyInfo _DailyInfo { get; private set; }

    /// <summary>
    /// Set by the Init state once the hero's actor stands in the arena.
    /// </summary>
    public bool _SetPlayer;

    /// <summary>
    /// Where the hero stands in the arena.
    /// </summary>
    public Vector3 _PlayerPos = Vector3.zero;

    /// <summary>
    /// Set when the fight has begun.
    /// </summary>
    public bool _isStepEnd;

    private StateMachine<AsyncPvpStateType, Object> _stateMachine;

    private bool _isAdvancement;
    private bool _isCompensation;
    private Dictionary<string, object> _advanceList;
    private Dictionary<string, object> _curSeasonInfo;
    private Dictionary<string, object> _weekSeasonInfo;
    private Dictionary<string, object> _lastSeasonInfo;

    private int _point;
    private int _rank;
    private int _participant;
    private int _victory;
    private int _defeat;
    private int _weekPoint;

    private Dictionary<AsyncPvpInfo.InfoType, List<AsyncPvpInfo>> _infoLists = new Dictionary<AsyncPvpInfo.InfoType, List<AsyncPvpInfo>>();

    private float _totalTime;
    private float _remainTime;
    private ResultType _resultType = ResultType.Draw;
    private bool _isPause;
    private List<ArenaFireFloor> _floors = new List<ArenaFireFloor>();

    private AsyncPvpInfo _targetInfo;
    private AsyncPvpHero _asyncHero;

    private int _resultPoint;
    private int _resultRank;
    private int _resultCoin;
    private int _resultExp;

    protected override void _Awake()
    {
        _stateMachine = new StateMachine<AsyncPvpStateType, Object>();
        _stateMachine.AddState(AsyncPvpStateType.Init, new AsyncPvpInitState());
        _stateMachine.AddState(AsyncPvpStateType.WaitAssetBundleLoaded, new AsyncPvpWaitAssetBundleLoadedState());
        _stateMachine.AddState(AsyncPvpStateType.Ready, new AsyncPvpReadyState());
        _stateMachine.AddState(AsyncPvpStateType.Start, new AsyncPvpStartState());
        _stateMachine.AddState(AsyncPvpStateType.NextRoundThink, new AsyncPvpNextRoundThinkState());
        _stateMachine.AddState(AsyncPvpStateType.NextRoundSetup, new AsyncPvpNextRoundSetupState());
        _stateMachine.AddState(AsyncPvpStateType.Result, new AsyncPvpResultState());
        _stateMachine.AddState(AsyncPvpStateType.End, new AsyncPvpEndState());
    }

    private void Update()
    {
        _stateMachine.Update();
    }

    public void ChangeState(AsyncPvpStateType stateType)
    {
        _stateMachine.ChangeState(stateType);
    }

    #region Server data
    public void SetDailyInfo(AsyncPvpDailyInfo dailyInfo)
    {
        _DailyInfo = dailyInfo;
    }

    public void SetAdvancement(bool isAdvancement)
    {
        _isAdvancement = isAdvancement;
    }

    public void SetDCompensation(bool isCompensation)
    {
        _isCompensation = isCompensation;
    }

    public void SetAdvanceList(Dictionary<string, object> advanceList)
    {
        _advanceList = advanceList;
    }

    public void SetCurSeasonInfo(Dictionary<string, object> seasonInfo)
    {
        _curSeasonInfo = seasonInfo;
    }

    public void SetWeekSeasonInfo(Dictionary<string, object> seasonInfo)
    {
        _weekSeasonInfo = seasonInfo;
    }

    public void SetLastSeasonInfo(Dictionary<string, object> seasonInfo)
    {
        _lastSeasonInfo = seasonInfo;
    }

    public void SetMyInfo(int point, int rank, int participant, int victory, int defeat, int weekPoint)
    {
        _point = point;
        _rank = rank;
        _participant = participant;
        _victory = victory;
        _defeat = defeat;
        _weekPoint = weekPoint;
    }

    /// <summary>
    /// The players of a list reply; entries that are not whole player records are left out.
    /// </summary>
    public List<AsyncPvpInfo> GetListFromReceiveData(AsyncPvpInfo.InfoType infoType, System.Collections.ArrayList data)
    {
        List<AsyncPvpInfo> infos = new List<AsyncPvpInfo>();
        if (data == null)
        {
            return infos;
        }
        for (int i = 0; i < data.Count; i++)
        {
            AsyncPvpInfo info = new AsyncPvpInfo(infoType, data[i] as Dictionary<string, object>);
            if (info._IsValid)
            {
                infos.Add(info);
            }
        }
        return infos;
    }

    public int _Point { get { return _point; } }
    public int _TargetClassCode { get { return (_targetInfo != null) ? _targetInfo._ClassCode : 0; } }
    public int _Rank { get { return _rank; } }
    public int _Victory { get { return _victory; } }
    public int _Defeat { get { return _defeat; } }

    /// <summary>
    /// The players of a list as the server last sent it; empty before any reply.
    /// </summary>
    public List<AsyncPvpInfo> GetAsyncPvpInfoList(AsyncPvpInfo.InfoType infoType)
    {
        List<AsyncPvpInfo> infos;
        return _infoLists.TryGetValue(infoType, out infos) ? infos : new List<AsyncPvpInfo>();
    }

    /// <summary>
    /// Challenges a player of the list: the opponent is kept for the duel, its gear is asked for
    /// (its copy wears it), then the server is asked to let the hero in.
    /// </summary>
    public void RequestJoin(AsyncPvpInfo targetInfo, int challengeIndex)
    {
        _targetInfo = targetInfo;
        ProtocolManager.Instance.modeProtocol.RequestInformPVPUser(targetInfo._CharSeq, delegate (bool isSuccess)
        {
            if (isSuccess)
            {
                ProtocolManager.Instance.modeProtocol.RequestJoinAsyncPvp(targetInfo._CharSeq, challengeIndex);
            }
        });
    }

    public void ReceiveAsyncPvpInfoList(AsyncPvpInfo.InfoType infoType, List<AsyncPvpInfo> infos)
    {
        _infoLists[infoType] = infos;
    }

    /// <summary>
    /// Redraws the arena window when it is open.
    /// </summary>
    public void RefreshUI()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIAsyncPvp.GetDefaultName());
    }

    /// <summary>
    /// Redraws the arena window when it is open, on the tab of the list that changed.
    /// </summary>
    public void RefreshUI(AsyncPvpInfo.InfoType infoType)
    {
        UIAsyncPvp uiAsyncPvp = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIAsyncPvp>(UIAsyncPvp.GetDefaultName());
        if (uiAsyncPvp != null)
        {
            uiAsyncPvp.Setup(infoType);
        }
    }

    /// <summary>
    /// The arena tier of a player: the last async grade row (sort_type 2) whose need_score the
    /// points reach and whose need_rank, where the row has one, the rank is within. 0 for none.
    /// </summary>
    public int GetAsyncGradeCode(int battlePoint, int rank)
    {
        OBTARIX.DataTable dataTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        List<int> gradeCodes = dataTable.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModePVPGrade));
        int gradeCode = 0;
        for (int i = 0; i < gradeCodes.Count; i++)
        {
            if ((int)dataTable.GetData(gradeCodes[i], "sort_type") != 2)
            {
                continue;
            }
            if (battlePoint < (int)dataTable.GetData(gradeCodes[i], "need_score"))
            {
                break;
            }
            if (dataTable.HasData(gradeCodes[i], "need_rank"))
            {
                int needRank = (int)dataTable.GetData(gradeCodes[i], "need_rank");
                if (needRank > 0 && (rank <= 0 || rank > needRank))
                {
                    continue;
                }
            }
            gradeCode = gradeCodes[i];
        }
        return gradeCode;
    }

    /// <summary>
    /// The server let the player in: the duel's scene loads.
    /// </summary>
    public void ReceiveJoinAsyncPvp()
    {
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.AsyncPvp);
    }

    public void ReceivePuchaseJoinAsyncPvp()
    {
        RefreshUI();
    }

    public void ReceivePurchaseRenew()
    {
        RefreshUI(AsyncPvpInfo.InfoType.Challenge);
    }
    #endregion

    #region Duel
    private UIAsyncPvpHud GetHud()
    {
        UIAsyncPvpHud hud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIAsyncPvpHud>(UIAsyncPvpHud.GetDefaultName());
        if (hud == null)
        {
            hud = UIAsyncPvpHud.Create();
        }
        return hud;
    }

    private static Player GetHeroActor()
    {
        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        return (hero != null) ? hero._ActorRoot : null;
    }

    public void SetCharacterInfoToHud(UIAsyncPvpHud.InfoConatinerIdx idx)
    {
        if (idx == UIAsyncPvpHud.InfoConatinerIdx.Hero)
        {
            GetHud().SetFromCharacterInfo(idx, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info, SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel);
            RefreshHud(idx);
        }
    }

    /// <summary>
    /// Shows the hero's hit points and mana on the duel's HUD, and the opponent's beside them (a
    /// change of either side's bars calls this).
    /// </summary>
    public void RefreshHud(UIAsyncPvpHud.InfoConatinerIdx idx)
    {
        Player player = GetHeroActor();
        if (idx != UIAsyncPvpHud.InfoConatinerIdx.Hero || player == null)
        {
            return;
        }
        UIAsyncPvpHud hud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIAsyncPvpHud>(UIAsyncPvpHud.GetDefaultName());
        if (hud == null)
        {
            return;
        }
        hud.RefreshHeroHP(player._CurrentHp, player._MaxHp);
        hud.RefreshHeroMP(player._CurrentMp, player._MaxMp);
        if (_asyncHero != null && _asyncHero._ActorRoot != null)
        {
            hud.RefreshRemoteHP(_asyncHero._ActorRoot._CurrentHp, _asyncHero._ActorRoot._MaxHp);
            hud.RefreshRemoteMP(_asyncHero._ActorRoot._CurrentMp, _asyncHero._ActorRoot._MaxMp);
        }
    }

    /// <summary>
    /// Sets up the arena: takes its fire floors (off until the fight starts) and places the
    /// challenged player's copy across from the hero, run by the AI, on the HUD's other side with
    /// its power reckoned from its stats as the hero's is.
    /// </summary>
    public void SetArenaFloor()
    {
        _floors = new List<ArenaFireFloor>(Object.FindObjectsOfType<ArenaFireFloor>());
        ArenaFloorAtkEnable(false);
        if (_targetInfo == null)
        {
            return;
        }
        CharacterInfo info = new CharacterInfo(_targetInfo._CharSeq, _targetInfo._ClassCode, _targetInfo._Name, new int[] { _targetInfo._Level, 0 }, new int[] { 0, 0 }, 0);
        _asyncHero = SingletonGameObjectBase<CharacterManager>.Instance.CreateAsyncPvpHero(info, _targetInfo._UserSeq, _PlayerPos + AsyncHeroOffset, -AsyncHeroOffset, _targetInfo._VipLevel, 0, delegate (AsyncPvpHero asyncHero)
        {
            asyncHero.SetGs(GameUtil.PlayerHS(asyncHero._ActorRoot));
            GetHud().SetFromCharacterInfo(UIAsyncPvpHud.InfoConatinerIdx.AsyncHero, asyncHero._Info, asyncHero._VipLevel);
        });
    }

    /// <summary>
    /// Where the opponent stands from the hero.
    /// </summary>
    private static readonly Vector3 AsyncHeroOffset = new Vector3(0f, 0f, 4f);

    public void ArenaFloorAtkEnable(bool isEnable)
    {
        for (int i = 0; i < _floors.Count; i++)
        {
            if (_floors[i] == null)
            {
                continue;
            }
            if (isEnable)
            {
                _floors[i].OnAttack();
            }
            else
            {
                _floors[i].OffAttack();
            }
        }
    }

    /// <summary>
    /// Auto play on or off for both sides: the hero and the opponent's copy fight by themselves
    /// (GameInfo sets each one's sight and state, as it does in the other modes).
    /// </summary>
    public void ToggleAuto(bool isAuto)
    {
        Player player = GetHeroActor();
        if (player != null)
        {
            SingletonBase<GameInfo>.Instance.ToggleAutoPlay(player, isAuto);
        }
        if (_asyncHero != null && _asyncHero._ActorRoot != null)
        {
            SingletonBase<GameInfo>.Instance.ToggleAutoPlay(_asyncHero._ActorRoot, isAuto);
        }
    }

    /// <summary>
    /// The duel's time limit in seconds.
    /// </summary>
    public void SetTotalTime(float totalTime)
    {
        _totalTime = totalTime;
        _remainTime = _totalTime;
        _resultType = ResultType.Draw;
    }

    /// <summary>
    /// Counts the fight's time down on the HUD; when it runs out the duel ends, the side with the
    /// larger share of its hit points left winning (even shares draw).
    /// </summary>
    public void TimeCheck()
    {
        if (_isPause)
        {
            return;
        }
        _remainTime -= Time.deltaTime;
        UIAsyncPvpHud hud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIAsyncPvpHud>(UIAsyncPvpHud.GetDefaultName());
        if (hud != null)
        {
            hud.SetTime(Mathf.Max(0f, _remainTime));
        }
        if (_remainTime > 0f)
        {
            return;
        }

        Player player = GetHeroActor();
        float heroRatio = (player != null && player._MaxHp > 0f) ? player._CurrentHp / player._MaxHp : 0f;
        float asyncRatio = (hud != null && hud._asyncMaxHp > 0f) ? hud._asyncCurHp / hud._asyncMaxHp : 0f;
        if (heroRatio > asyncRatio)
        {
            _resultType = ResultType.Win;
        }
        else if (heroRatio < asyncRatio)
        {
            _resultType = ResultType.Lose;
        }
        else
        {
            _resultType = ResultType.Draw;
        }
        ChangeState(AsyncPvpStateType.NextRoundThink);
    }

    /// <summary>
    /// A side died during the fight: the hero's death loses the duel, the other side's wins it.
    /// </summary>
    public void AsyncHeroDie()
    {
        if (_stateMachine._CurrentKey != AsyncPvpStateType.Start)
        {
            return;
        }
        Player player = GetHeroActor();
        _resultType = (player == null || player._IsDie) ? ResultType.Lose : ResultType.Win;
        ChangeState(AsyncPvpStateType.NextRoundThink);
    }

    /// <summary>
    /// The pause button: the duel stops and the player is asked whether to give up; giving up
    /// loses the duel, otherwise it goes on.
    /// </summary>
    public void CheckPause(bool isPause)
    {
        if (_stateMachine._CurrentKey != AsyncPvpStateType.Start || _isPause)
        {
            return;
        }
        _isPause = true;
        Time.timeScale = 0f;

        SystemPopupInfo info = new SystemPopupInfo((int)SystemMentTextCode.FieldPlayAskGiveUpMent, delegate
        {
            Time.timeScale = 1f;
            _isPause = false;
            _resultType = ResultType.Lose;
            ChangeState(AsyncPvpStateType.NextRoundThink);
        }, delegate
        {
            Time.timeScale = 1f;
            _isPause = false;
        }, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel);
        UISystemPopUp.Show(info);
    }

    public void RequestResult()
    {
        ProtocolManager.Instance.modeProtocol.RequestResultAsyncPvp(_resultType);
    }

    /// <summary>
    /// The server's answer to the result: the player's new totals and what the duel gave; then
    /// the duel ends.
    /// </summary>
    public void ReceiveResult(int totalPoint, int point, int totalRank, int rank, int coin, int exp)
    {
        _point = totalPoint;
        _rank = totalRank;
        _resultPoint = point;
        _resultRank = rank;
        _resultCoin = coin;
        _resultExp = exp;
        if (_resultType == ResultType.Win)
        {
            _victory++;
        }
        else if (_resultType == ResultType.Lose)
        {
            _defeat++;
        }
        ChangeState(AsyncPvpStateType.End);
    }
    #endregion
}
