/*
 * Tracks the local hero's Normal and Paragon level tracks and its gold as stored server values
 * plus client-side deltas, and builds the hero's actor together with its state bar. Exp and gold
 * first build up locally through AddDelayUpdateExp and AddDelayUpdateGold. Levelup resolves level
 * gains on the client, queues a level-up popup and sends both levels through ChannelNetClient.
 * ApplyDelayDeltaExp and SendProtocolDelayDeltaGold move pending amounts into temp deltas, which
 * SetLevel and SetProperty clear once new totals are stored, so displayed values stay continuous
 * in between. Several methods use _ActorRoot without a null check, so CreateActor must have
 * produced an actor first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Constants;


/// <summary>
/// 게임에 접속한 사람의 캐릭터 Player. (접속한 계정 당 1개씩 생성)
/// </summary>
public class Hero : CharacterBase
{
    /// <summary>
    /// View of one level track that computes level and exp from the hero's stored values plus two
    /// layers of deltas. Every property recomputes on each read, so a change to any delta shows up
    /// at once.
    /// </summary>
    public class LevelData
    {
        protected Hero _hero;
        protected LevelType _levelType;
        /// <summary>
        /// Pending gains added on the client by AddDelayUpdateExp and Levelup; ApplyDelayDeltaExp
        /// adds them into the _TempDelay* pair and then zeros them.
        /// </summary>
        public int _DelayDeltaLevel;
        public int _DelayDeltaExp;
        /// <summary>
        /// Amounts moved here by ApplyDelayDeltaExp; SetLevel resets both to zero after storing a
        /// new level and exp.
        /// </summary>
        public int _TempDelayDeltaLevel;
        public int _TempDelayDeltaExp;

        public LevelData( Hero hero, LevelType levelType, int maxLevel )
        {
            this._hero = hero;
            this._levelType = levelType;
            _MaxLevel = maxLevel;
        }

        /// <summary>
        /// Stored level for this track plus both level deltas; e.g. stored 10, delay 2 and temp 1
        /// give 13.
        /// </summary>
        public int _CurrentLevel { get => _hero._info._Levels[(int)_levelType]._Value + _DelayDeltaLevel + _TempDelayDeltaLevel; }
        public int _CurrentAccumulateExp
        {
            get
            {
                // When the exp array is missing, it is created with two slots indexed by
                // (int)LevelType and 0 is returned without any deltas; later reads add the deltas
                // to GetExp.
                if( _hero._info._Exps != null )
                    return _hero._info.GetExp( _levelType ) + _DelayDeltaExp + _TempDelayDeltaExp;

                _hero._info._Exps = new int[2];
                return 0;
            }
        }
        /// <summary>
        /// Accumulated exp at which the current level ends, read from the table through
        /// GetAccumulateExp.
        /// </summary>
        public int _CurrentNeedAccumulateExp {
            get => _hero.GetAccumulateExp( _CurrentLevel, _levelType ); }
        public int _PrevNeedAccumulateExp {
            get => _hero.GetAccumulateExp( _CurrentLevel - 1, _levelType ); }
        /// <summary>
        /// Progress inside the current level; e.g. if the table gives 100 for the previous level
        /// and 250 for the current one, an accumulated 180 yields _CurrentExp 80, _CurrentNeedExp
        /// 150 and _ExpRatio about 0.53.
        /// </summary>
        public int _CurrentExp { get => _CurrentAccumulateExp - _PrevNeedAccumulateExp; }
        public int _CurrentNeedExp { get => _CurrentNeedAccumulateExp - _PrevNeedAccumulateExp; }
        /// <summary>
        /// Float division, so a zero _CurrentNeedExp gives Infinity or NaN instead of throwing.
        /// </summary>
        public float _ExpRatio { get => (float)_CurrentExp / _CurrentNeedExp; }
        public int _MaxLevel { get; protected set; }
    }

    // Instance
    public Hero()
    {
        // Both tracks are added here, so lookups by Normal or Paragon elsewhere find an entry;
        // each max level comes from the table's value column, cast to float and converted to int.
        _LevelDatas = new Dictionary<LevelType, LevelData>();
        // 착한 하드코딩
        _LevelDatas.Add( LevelType.Normal, new LevelData( this, LevelType.Normal, Convert.ToInt32( (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800402001, "value" ) ) ) );
        _LevelDatas.Add( LevelType.Paragon, new LevelData( this, LevelType.Paragon, Convert.ToInt32( (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( 800402002, "value" ) ) ) );
    }

    /// <summary>
    /// Gold earned on the client but not yet sent; SendProtocolDelayDeltaGold moves a positive
    /// amount into _tempDelayDeltaGold.
    /// </summary>
    protected int _delayDeltaGold;

    /// <summary>
    /// 서버 프로토콜 실패 시 골드과다지급으로 인한 강제 java 재실행을 막기 위한 보정변수
    /// </summary>
    protected int _tempDelayDeltaGold;
    public int _currentDelayDeltaGold
    {
        get { return _delayDeltaGold; }
    }
    /// <summary>
    /// Stored gold plus pending and already-sent amounts, so the shown total keeps the sent gold
    /// until SetProperty stores the new value and clears the temp amount.
    /// </summary>
    public int _currentGold {
        get =>_info._Gold._Value + _delayDeltaGold + _tempDelayDeltaGold; }
    public ZoneGateNavigator _ZoneGateNavigator { get; protected set; }
    public GameObject[] _HeroGameObjects = new GameObject[8];
    public Dictionary<LevelType, LevelData> _LevelDatas { get; protected set; }
    public LevelType _RecentLevelType { get; protected set; }
    protected UIPlayerStateBar _uiPlayerStateBar;

    public OffscreenEnemyTracker _enemyTracker;
    public int _HeroDeadCount;

    /// <summary>
    /// Returns accumulate_xp from the table for the given level of the track. Paragon reads rows
    /// from level 0 upward and Normal from level 1; any lower level returns 0, so the
    /// previous-level threshold of Normal level 1 is 0.
    /// </summary>
    public int GetAccumulateExp(int level, LevelType type)
    {
        switch ( type )
        {
        case LevelType.Paragon:
            return level >= 0 ? (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( CharacterInfo.GetLevelCode( level, type ), "accumulate_xp" ) : 0;
        }
        return level >= 1 ? (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( CharacterInfo.GetLevelCode( level, type ), "accumulate_xp" ) : 0;
    }

    public override void Update()
    {
        // Besides the base update, this drives PopupManager's per-frame update.
        base.Update();
        SingletonGameObjectBase<PopupManager>.Instance.Update();

        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() ||
            SingletonGameObjectBase<SceneManager>.Instance.IsModeScene() ||
            SingletonGameObjectBase<SceneManager>.Instance.IsBossRaid())
        {
            if (SingletonGameObjectBase<FieldPlayManager>.Instance._IsExpLog == true)
            {
            }
        }
    }

    /// <summary>
    /// Synchronous actor creation: it makes the state bar once, maps the class code to a resource
    /// key, loads and sets up the Player component, binds input to it and refreshes both tracks in
    /// the UI. An unknown class code returns before loading, leaving _ActorRoot unchanged.
    /// </summary>
    public override void CreateActor()
    {
        if (this._uiPlayerStateBar == null)
        {
            this._uiPlayerStateBar = UIPlayerStateBar.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info);
        }

        int heroKey = 0;
        switch ((HeroClassCode)_info._CharacterClassCode)
        {
        case HeroClassCode.Knight:
            heroKey = 250001;
            break;
        case HeroClassCode.Archer:
            heroKey = 250002;
            break;
        case HeroClassCode.Wizard:
            heroKey = 250003;
            break;
        case HeroClassCode.Hammerlin:
            heroKey = 250011;
            break;
        default:
            return;
        }

        GameObject ActorRoot = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(heroKey, null);
        // A failed load leaves _ActorRoot as it was and skips the name, setup, input binding and
        // UI refresh.
        if (ActorRoot != null)
        {
            _ActorRoot = ActorRoot.GetComponent<Player>();
            ActorRoot.name = _info._Name;
            _ActorRoot.Setup(this);
            _ActorRoot._uiPlayerStateBar = this._uiPlayerStateBar;
            SingletonGameObjectBase<InputController>.Instance.SetPlayer(_ActorRoot);
            this.RefreshPlayerStatUI( LevelType.Normal );
            this.RefreshPlayerStatUI( LevelType.Paragon );
        }
    }

    /// <summary>
    /// Asynchronous variant that registers the actor with ObjectManager under the hero's sequence
    /// and places it. Spawn, rotation, input binding and UI refresh wait until
    /// LoadDontDestroyAssets calls back. completeAction runs only at the end of that callback, so
    /// an unknown class or a failed load never invokes it.
    /// </summary>
    public override void CreateActor(Vector3 respawnPos, Quaternion rotation, Action completeAction)
    {
        if (this._uiPlayerStateBar == null)
        {
            this._uiPlayerStateBar = UIPlayerStateBar.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._info);
        }

        int heroKey = 0;
        switch ((HeroClassCode)_info._CharacterClassCode)
        {
        case HeroClassCode.Knight:
            heroKey = 250001;
            break;
        case HeroClassCode.Archer:
            heroKey = 250002;
            break;
        case HeroClassCode.Wizard:
            heroKey = 250003;
            break;
        case HeroClassCode.Hammerlin:
            heroKey = 250011;
            break;
        default:
            return;
        }

        GameObject actorRoot = (GameObject)SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(heroKey, null);
        if (actorRoot != null)
        {
            _ActorRoot = actorRoot.GetComponent<Player>();
            SingletonGameObjectBase<ObjectManager>.Instance.AddObject( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _ActorRoot );
            actorRoot.name = _info._Name;
            _ActorRoot.transform.position = respawnPos;
            // Assets are prepared and Setup runs before the asset load; Spawn waits for the
            // callback.
            _ActorRoot.PrepareAssets();
            _ActorRoot.Setup(this);

            var assets = SingletonGameObjectBase<OBTARIX.Assets>.Instance;
            assets.LoadDontDestroyAssets( () => { 
                var heroParts = _ActorRoot._PartsController as HeroActorPartsController;
                // The VIP code is copied only when the parts controller is a
                // HeroActorPartsController and the play type is not Test.
                if ( heroParts != null && SingletonBase<GameInfo>.Instance._GamePlayType != GamePlayType.Test )
                {
                    heroParts._Vipcode = SingletonGameObjectBase<VipBenefitInfo>.Instance.GetVipCode();
                }
                _ActorRoot.Spawn();
                _ActorRoot.transform.rotation = rotation;
                _ActorRoot._uiPlayerStateBar = this._uiPlayerStateBar;
                SingletonGameObjectBase<InputController>.Instance.SetPlayer(_ActorRoot);
                this.RefreshPlayerStatUI( LevelType.Normal );
                this.RefreshPlayerStatUI( LevelType.Paragon );
                if ( completeAction != null )
                    completeAction();
            } );
        }
    }

    /// <summary>
    /// Destroys any existing navigator before creating the new one, so two never coexist; it reads
    /// _ActorRoot.transform, so the actor must already exist.
    /// </summary>
    public void CreateZoneGateNavigator()
    {
        if (_ZoneGateNavigator != null)
        {
            _ZoneGateNavigator.Destroy();
            _ZoneGateNavigator = null;
        }

        _ZoneGateNavigator = ZoneGateNavigator.Create(_ActorRoot.transform);
        if (_ZoneGateNavigator != null)
        {
            _ZoneGateNavigator.Setup();
        }
    }

    /// <summary>
    /// Same replace-then-create steps as CreateZoneGateNavigator, applied to the off-screen enemy
    /// tracker.
    /// </summary>
    public void CreateOffscreenEnemyTracker()
    {
        if (_enemyTracker != null)
        {
            _enemyTracker.Destroy();
            _enemyTracker = null;
        }

        _enemyTracker = OffscreenEnemyTracker.Create(_ActorRoot.transform);
        if (_enemyTracker != null)
        {
            _enemyTracker.Setup();
        }
    }

    /// <summary>
    /// Stores a level and accumulated exp for one track. A level equal to or above the stored one
    /// updates the level-up achievements, and a Normal level also flags a stage info update. A
    /// lower level skips those updates but is still stored.
    /// </summary>
    public void SetLevel(int level, LevelType levelType, int exp)
    {
        int minGap = level - _info._Levels[(int)levelType]._Value;
        if ( minGap >= 0 )
        {
            if( levelType == LevelType.Paragon )
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveType.ParagonLevelUp, level );
            else
            {
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo( AchieveType.LevelUp, level );
                SingletonGameObjectBase<StageManager>.Instance.SetStageInfoUpdateRequest(true);
            }
        }

        // Exp is written only when the array exists; otherwise it stays missing until LevelData
        // creates the array.
        _info._Levels[(int)levelType]._Value = level;
        if ( _info._Exps != null )
            _info._Exps[(int)levelType] = exp;

        // The temp deltas are cleared because the stored values now include them; the _Delay* pair
        // is kept, so the level given to the actor is the stored level plus any delay still
        // pending.
        _LevelDatas[levelType]._TempDelayDeltaExp = 0;
        _LevelDatas[levelType]._TempDelayDeltaLevel = 0;

        _ActorRoot.SetLevel( _LevelDatas[levelType]._CurrentLevel, levelType );
        RefreshPlayerStatUI(levelType);
    }

    /// <summary>
    /// Calls Levelup once accumulated exp reaches the end of the current level; Levelup can then
    /// raise several levels in one call.
    /// </summary>
    void ProcessExp(LevelType levelType)
    {
        if( _LevelDatas[levelType]._CurrentAccumulateExp >= _LevelDatas[levelType]._CurrentNeedAccumulateExp )
        {
            Levelup(levelType);
        }
    }

    /// <summary>
    /// Adds client-side exp to a track; nothing is added once the track is at max level. With
    /// update set in a Field scene, the amount also counts toward the stage's exp total. ProcessExp
    /// may then raise the level, and the state bar's exp display is refreshed with the result.
    /// </summary>
    public void AddDelayUpdateExp(int deltaExp, LevelType levelType, bool update = true)
    {
        if ( _LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel )
            return;

        if ( update == true )
        {
            if( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field )
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddTotalExp( deltaExp );
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field && SingletonGameObjectBase<FieldPlayManager>.Instance._IsRewardLog == true)
            {
            }
        }

        _LevelDatas[levelType]._DelayDeltaExp += deltaExp;

        ProcessExp(levelType);

        if (_uiPlayerStateBar != null)
        {
            _uiPlayerStateBar.RefreshExp(_LevelDatas[levelType]._CurrentExp, _LevelDatas[levelType]._CurrentNeedExp, levelType);
        }
    }

    /// <summary>
    /// Uses the object's _Exp cast to int and passes update as true, so Field stage totals are
    /// counted as well.
    /// </summary>
    public void AddDelayUpdateExp(ObjectBase objRoot, LevelType levelType)
    {
        if ( _LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel )
            return;

        AddDelayUpdateExp((int)objRoot._Exp, levelType);
    }

    /// <summary>
    /// Refreshes level and exp on the state bar when it exists, then the actor's HP and MP bars,
    /// which needs _ActorRoot to be set.
    /// </summary>
    public void RefreshPlayerStatUI(LevelType levelType)
    {
        if (_uiPlayerStateBar != null)
        {
            _uiPlayerStateBar.RefreshLevel( _LevelDatas[levelType]._CurrentLevel, levelType );
            _uiPlayerStateBar.RefreshExp( _LevelDatas[levelType]._CurrentExp, _LevelDatas[levelType]._CurrentNeedExp, levelType );
        }
        _ActorRoot.RefreshHpBar();
        _ActorRoot.RefreshMpBar();
    }

    /// <summary>
    /// Raises _DelayDeltaLevel one step at a time while accumulated exp reaches the end of the
    /// current level, stopping at max level. E.g. at level 3 with 430 accumulated and thresholds of
    /// 250, 400 and 600 for levels 3, 4 and 5, two steps give level 5. It then updates the actor,
    /// UI, stamina and RefreshGs, queues the popup and sends both levels.
    /// </summary>
    protected void Levelup(LevelType levelType)
    {
        if ( _LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel )
            return;

        List<TempQuestInfo> unlockQuestList = new List<TempQuestInfo>();

        while (true == (_LevelDatas[levelType]._CurrentLevel < _LevelDatas[levelType]._MaxLevel))
        {
            if ( _LevelDatas[levelType]._CurrentAccumulateExp < _LevelDatas[levelType]._CurrentNeedAccumulateExp )
                break;

            _LevelDatas[levelType]._DelayDeltaLevel++;
        }

        // At max level the exp past the previous threshold is taken off _DelayDeltaExp; e.g. a
        // previous threshold of 900 and 950 accumulated subtracts 50, which leaves _CurrentExp at
        // 0.
        if ( _LevelDatas[levelType]._CurrentLevel >= _LevelDatas[levelType]._MaxLevel )
        {
            // 레벨업 최대치 도달 시 경험치 초과량을 사라지도록
            int overExp = _LevelDatas[levelType]._CurrentAccumulateExp - _LevelDatas[levelType]._PrevNeedAccumulateExp;
            if ( overExp > 0 )
                _LevelDatas[levelType]._DelayDeltaExp -= overExp;
        }

        if (_ActorRoot != null)
        {
            _ActorRoot.SetLevel( _LevelDatas[levelType]._CurrentLevel, levelType, false );
        }

        AddLevelupPopup();
        // Set after the popup is queued and read later, when the queued popup is shown.
        _RecentLevelType = levelType;

        RefreshPlayerStatUI( levelType );

        if (_ActorRoot != null)
        {
            _ActorRoot.Levelup( levelType );
        }

        // 레벨업 시 스테미너 수치 갱신
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._info.RefreshMaxStamina();
        // Reapplies the current fill ticket count through SetStaminaCount after the max-stamina
        // refresh; these calls go through CharacterManager's hero rather than this instance.
        int ticketAcceptCount = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._FillTicketCount;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaCount(ticketAcceptCount);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();

        // Sends both tracks' current levels, pending deltas included, whichever track rose.
        SingletonGameObjectBase<ChannelNetClient>.Instance.RequestHeroLevelUp( _LevelDatas[LevelType.Normal]._CurrentLevel, _LevelDatas[LevelType.Paragon]._CurrentLevel );
    }

    /// <summary>
    /// Queues rather than shows; PopupManager later calls ShowLevelUnlockPopup for this entry.
    /// </summary>
    private void AddLevelupPopup()
    {
        PopupInfo info = new PopupInfo(PopupType.Levelup, ShowLevelUnlockPopup);
        SingletonGameObjectBase<PopupManager>.Instance.AddPopupInfo(info);
    }

    /// <summary>
    /// Reads _RecentLevelType when the popup is shown, not when it was queued, so a later level-up
    /// of the other track changes which track it shows. An existing popup container is reused,
    /// otherwise a new one is created. Its closing callback refreshes the level displays and then
    /// calls PopupShowEnd.
    /// </summary>
    protected void ShowLevelUnlockPopup()
    {
        int curLevel = _LevelDatas[_RecentLevelType]._CurrentLevel;
        UILevelUnlockPopup popup;

        Action popupRefreshActions = delegate { LevelUpRefreshActions(curLevel); SingletonGameObjectBase<PopupManager>.Instance.PopupShowEnd(); };
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UILevelUnlockPopup.GetDefaultName()))
        {
            popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UILevelUnlockPopup.GetDefaultName()) as UILevelUnlockPopup;
            popup.Init(curLevel, _RecentLevelType, popupRefreshActions);
        }
        else
        {
            popup = UILevelUnlockPopup.Create( curLevel, _RecentLevelType, popupRefreshActions );
        }
    }

    /// <summary>
    /// Returns false in the Field, PvpField, ModeInfinity, AsyncPvp and ModeBossRelay scenes and
    /// while the current scene is still loading; returns true otherwise.
    /// </summary>
    public bool IsShowLevelUpPopup()
    {
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ||
            !SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay )
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Updates both level labels on the registered state bar container and on the channel name UI
    /// when each is present, then runs the level-up event flow for the captured level.
    /// </summary>
    private void LevelUpRefreshActions(int curLevel)
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIPlayerStateBar.GetDefaultName()))
        {
            UIContainerBase playerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIPlayerStateBar.GetDefaultName());
            if (playerStateBar is UIPlayerStateBar)
            {
                if (playerStateBar as UIPlayerStateBar != null)
                {
                    (playerStateBar as UIPlayerStateBar).RefreshLevel( _LevelDatas[LevelType.Normal]._CurrentLevel, LevelType.Normal );
                    (playerStateBar as UIPlayerStateBar).RefreshLevel( _LevelDatas[LevelType.Paragon]._CurrentLevel, LevelType.Paragon );
                }
            }
        }

        if (SingletonGameObjectBase<ChannelActManager>.Instance._myPlayerNameUi != null)
        {
            int[] levels = new int[] { _LevelDatas[LevelType.Normal]._CurrentLevel, _LevelDatas[LevelType.Paragon]._CurrentLevel };
            SingletonGameObjectBase<ChannelActManager>.Instance._myPlayerNameUi.RefreshLevel(levels);
        }

        LevelUpEventActions(curLevel);
    }

    /// <summary>
    /// With an active LevelUp event, a checkable level and a reward index not yet reached by
    /// _completeCount, it shows the event UI followed by the package popup. That happens only if
    /// the reward is not already complete. A negative index, or an unreached index already marked
    /// complete, shows nothing. Every other case creates the package popup directly. Whenever
    /// UILevelUpPackagePopup.Create returns null, the review prompt is shown instead.
    /// </summary>
    private void LevelUpEventActions(int curLevel)
    {
        LevelUpEventInfo eventInfo = SingletonGameObjectBase<EventManager>.Instance.GetUsingEventByEventType(EventInfo.EventType.LevelUp) as LevelUpEventInfo;
        if (eventInfo != null)
        {
            if (eventInfo.CheckableLevel(curLevel))
            {
                int idx = eventInfo.CheckRewardLevel();
                if (idx >= 0)
                {
                    if (eventInfo._completeCount < idx + 1)
                    {
                        if (false == eventInfo.IsComplate(idx))
                        {
                            UILevelUpEvent.Create(() =>
                            {
                                if (UILevelUpPackagePopup.Create() == null)
                                {
                                    SingletonBase<GameInfo>.Instance.ShowAskReviewPopup();
                                }
                            });
                        }
                    }
                    else
                    {
                        if (UILevelUpPackagePopup.Create() == null)
                        {
                            SingletonBase<GameInfo>.Instance.ShowAskReviewPopup();
                        }
                    }
                }
            }
            else
            {
                if (UILevelUpPackagePopup.Create() == null)
                {
                    SingletonBase<GameInfo>.Instance.ShowAskReviewPopup();
                }
            }
        }
        else
        {
            if (UILevelUpPackagePopup.Create() == null)
            {
                SingletonBase<GameInfo>.Instance.ShowAskReviewPopup();
            }
        }
    }

    /// <summary>
    /// Builds the quests unlocked at the current Normal level from the table's comma-separated
    /// quest_unlock text. Empty entries are skipped, e.g. "12,,34" gives two codes. Codes that are
    /// not positive, already completed or tutorials are dropped. Each kept quest gets its owner
    /// type from the table and a count of 1. A non-numeric entry makes Convert.ToInt32 throw.
    /// </summary>
    protected List<TempQuestInfo> GetUnlockQuestByLevelUp()
    {
        string[] questCodes = ((string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(CharacterInfo.GetLevelCode(_LevelDatas[LevelType.Normal]._CurrentLevel, LevelType.Normal), "quest_unlock")).Split(',');
        List<TempQuestInfo> result = new List<TempQuestInfo>();

        int questCode = 0;
        for(int i =0; i < questCodes.Length; i++)
        {
            if(!string.IsNullOrEmpty(questCodes[i]))
            {
                questCode = System.Convert.ToInt32(questCodes[i]);
                if (questCode > 0
                    && !SingletonGameObjectBase<QuestManager>.Instance.IsExistCompletedQuestCode(questCode)
                    && SingletonGameObjectBase<QuestManager>.Instance.FindTutorial(questCode) == null)
                {
                    QuestOwnerType ownerType = (QuestOwnerType)(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(questCode, "quest_owner");
                    result.Add(new TempQuestInfo(questCode, ownerType, 1));
                }
            }
        }

        return result;
    }

    // Exp 정산
    public void ApplyDelayDeltaExp(LevelType levelType)
    {
        // Moves the pending deltas into the temp pair, which leaves _CurrentLevel and
        // _CurrentAccumulateExp unchanged because both are sums. For Normal, achievement unlocks
        // are first checked over the range from the stored level to the stored level plus pending
        // levels; Paragon has no check.
        switch ( levelType )
        {
        case LevelType.Normal:
            SingletonGameObjectBase<AchievementManager>.Instance.CheckUnlockAchieve(_info._Levels[(int)levelType]._Value, _info._Levels[(int)levelType]._Value + _LevelDatas[levelType]._DelayDeltaLevel);
            break;
        case LevelType.Paragon:
            break;
        }
        _LevelDatas[levelType]._TempDelayDeltaLevel += _LevelDatas[levelType]._DelayDeltaLevel;
        _LevelDatas[levelType]._TempDelayDeltaExp += _LevelDatas[levelType]._DelayDeltaExp;

        _LevelDatas[levelType]._DelayDeltaLevel = 0;
        _LevelDatas[levelType]._DelayDeltaExp = 0;
    }

    /// <summary>
    /// Passes the track's current totals, deltas included, to SetLevel on CharacterManager's hero,
    /// which stores them and clears the temp deltas.
    /// </summary>
    public void ApplyLevelUp(LevelType levelType)
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetLevel( _LevelDatas[levelType]._CurrentLevel, levelType, _LevelDatas[levelType]._CurrentAccumulateExp );
    }

    /// <summary>
    /// Only Normal does any work here: it runs the same achievement unlock check as
    /// ApplyDelayDeltaExp without moving any deltas.
    /// </summary>
    public void SendProtocolDelayDeltaExp(LevelType levelType)
    {
        switch (levelType)
        {
        case LevelType.Normal:
            SingletonGameObjectBase<AchievementManager>.Instance.CheckUnlockAchieve( _info._Levels[(int)levelType]._Value, _info._Levels[(int)levelType]._Value + _LevelDatas[levelType]._DelayDeltaLevel );
            break;
        case LevelType.Paragon:
            break;
        }
    }

    /// <summary>
    /// Delegates to SendProtocolDelayDeltaExp; no delta is reset here.
    /// </summary>
    public void ClearDelayExpUpdater(LevelType levelType)
    {
        SendProtocolDelayDeltaExp( levelType );
    }

    /// <summary>
    /// Stores four currency totals, then clears _tempDelayDeltaGold because the stored gold now
    /// includes the amount last sent. Gold and hero coin ignore negative values; powder and premium
    /// powder store whatever they are given.
    /// </summary>
    public void SetProperty(int gold, int heroCoin, int powder, int premiumPowder)
    {
        SetProperty_gold(gold);
        SetProperty_herocoin(heroCoin);
        SetProperty_powder(powder);
        SetProperty_premiumPowder(premiumPowder);

        _tempDelayDeltaGold = 0;
    }

    /// <summary>
    /// Negative counts are ignored; zero is stored.
    /// </summary>
    public void SetGoldBuyCount( int cnt )
    {
        if( cnt < 0 )
            return;
        _info._Daily_gold_buy_count._Value = cnt;
    }

    /// <summary>
    /// Negative totals are ignored. A total lower than the stored one, e.g. 500 down to 300, plays
    /// effect_goldbuy; equal or higher totals are stored silently.
    /// </summary>
    public void SetProperty_gold(int gold)
    {
        if (gold < 0)
            return;

        if (_info._Gold._Value > gold)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_goldbuy);
        }

        _info._Gold._Value = gold;
    }

    /// <summary>
    /// Same rule as gold: negative values are ignored, and a decrease plays effect_coinbuy.
    /// </summary>
    public void SetProperty_herocoin(int coin)
    {
        if (coin < 0)
            return;

        if (_info._HeroCoin._Value > coin)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_coinbuy);
        }

        _info._HeroCoin._Value = coin;
    }

    /// <summary>
    /// Red tickets follow the same rule and reuse the coin sound.
    /// </summary>
    public void SetProperty_redticket( int coin )
    {
        if( coin < 0 )
            return;
        if( _info._RedTicket._Value > coin )
        {
            UIContainerRoot.PlayUISound( UIConstants.UISound.effect_coinbuy );
        }
        _info._RedTicket._Value = coin;
    }

    public void SetGachaCount( int count )
    {
        _info._Gacha_Count._Value = count;
    }

    /// <summary>
    /// No range check here; any value, negative included, is stored.
    /// </summary>
    public void SetProperty_powder(int powder)
    {
        _info._Powder._Value = powder;
    }

    public void SetProperty_premiumPowder(int premiumPowder)
    {
        _info._PremiumPowder._Value = premiumPowder;
    }

    public void SetProperty_asyncLeagueCoin( int asyncLeagueCoin )
    {
        _info._AsyncLeagueCoin._Value = asyncLeagueCoin;
    }

    public void SetProperty_syncCoin( int syncCoin )
    {
        _info._SyncCoin._Value = syncCoin;
    }

    /// <summary>
    /// Adds the delta straight to the stored sync coin with no bounds check.
    /// </summary>
    public void AddProperty_syncCoin( int syncCoindDelta )
    {
        _info._SyncCoin._Value += syncCoindDelta;
    }

    /// <summary>
    /// Add or decrease according with value
    /// </summary>
    /// <param name="deltaGold">value applied.</param>
    /// <param name="update">to update the stage playing totals</param>
    public void AddDelayUpdateGold(int deltaGold, bool update = true)
    {
        // Negative deltas accumulate too and lower _currentGold at once.
        _delayDeltaGold += deltaGold;
        if (update == true)
        {
            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.AddTotalGold( deltaGold );

            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field && SingletonGameObjectBase<FieldPlayManager>.Instance._IsRewardLog == true)
            {
            }
        }

        // The property list is refreshed on every call, whether or not update is set.
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
    }

    /// <summary>
    /// Sends pending gold only when it is positive; zero or negative pending gold stays in
    /// _delayDeltaGold. The amount goes as RequestChangeMoney's second argument and then moves into
    /// _tempDelayDeltaGold, replacing any earlier temp amount, so _currentGold stays the same when
    /// no earlier temp amount remains.
    /// </summary>
    public void SendProtocolDelayDeltaGold()
    {
        if (_delayDeltaGold <= 0)
            return;

        // 딜레이 골드 초기화
        ProtocolManager.Instance.characterProtocol.RequestChangeMoney(0, _delayDeltaGold,0,0);
        
        _tempDelayDeltaGold = _delayDeltaGold;
        _delayDeltaGold = 0;
    }

    /// <summary>
    /// Delegates to SendProtocolDelayDeltaGold.
    /// </summary>
    public void ClearDelayGoldUpdater()
    {
        SendProtocolDelayDeltaGold();
    }

    /// <summary>
    /// Destroys the actor through ObjectManager by its unique code, so _ActorRoot must be set.
    /// </summary>
    public override void DestroyActor()
    {
        SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_ActorRoot._UniqueCode);
    }
}
