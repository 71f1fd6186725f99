/*
 * Keeps the player's stage progress in memory and decides whether a stage may be entered. Clear
 * records arrive through AddStageClearInfo or UpdateStageClear, and each clear adds follow-on
 * stage codes from the stage table to the unlock set. CheckStagePlay, GetMaxStageCode and
 * GetAreaLastStageCode later read that set. Entry goes through IsEnterStage and the ticket checks;
 * DungeonEnter then deducts stamina, records the stage code and switches to the field scene, and
 * the fail, retry and give-up paths either replay the stage or send the hero back to the village.
 * Chapter popups are queued with PopupManager, and a pending-refresh flag makes the world map
 * reload stage data from the server before it is shown.
 */
using System;
using System.Collections.Generic;
using OBTARIX;
using UnityEngine;
using Constants;
using UnityEngine.Events;

/// <summary>
/// Singleton holding per-stage clear records, per-area records, the unlock set and the current
/// run's stage, mode and party state. Many methods read or write these members, so any method here
/// can see the effect of another.
/// </summary>
public class StageManager:SingletonGameObjectBase<StageManager>
{
    /// <summary>
    /// Clear records keyed by the StageInfo's Code; AddStageClearInfo and UpdateStageClear both use
    /// that code as the key, and later writes for the same code replace the stored record.
    /// </summary>
    private Dictionary<int, StageInfo> _stageClearInfoList = new Dictionary<int, StageInfo>();
    /// <summary>
    /// Area records keyed by AreaInfo._ClearAreaCode, with insert-or-overwrite semantics in
    /// AddAreaInfo.
    /// </summary>
    private Dictionary<int, AreaInfo> _areaInfoList = new Dictionary<int, AreaInfo>();
    /// <summary>
    /// Stage codes the player may enter; a set, so adding a code twice has no effect and
    /// GetUnlockStageCodes returns codes in no particular order.
    /// </summary>
    private HashSet<int> _unlockStageList = new HashSet<int>();
    /// <summary>
    /// Zero means the value has not been read from the data table yet; the _HardModeLevelLimit
    /// getter uses that to retry loading.
    /// </summary>
    private int _hardModeLevelLimit;
    /// <summary>
    /// Areas whose chapter intro has already been queued, so SetChapterStartCode queues each area
    /// at most once while this instance lives.
    /// </summary>
    private List<int> _AreaOpenList = new List<int>(); 
    
    /// <summary>
    /// Time scale saved by StagePause and restored by StagePlay; starts at 1 so StagePlay before
    /// any pause runs at normal speed.
    /// </summary>
    private float _prevTimeSacle = 1 ;

    public int _ChapterRewardCode { get; private set; }
    public bool _IsStageInfoUpdateRequest { get; private set; }

    StageManager()
    {
        // Seeds the unlock set with one fixed starting stage so a fresh profile has something to
        // enter before any clear arrives from the server.
        _unlockStageList.Add(611010001);
        // Reads the hard-mode level and difficulty values from DataTable right away; if the table
        // has no row yet, the values stay 0 and the level limit is retried lazily by its getter.
        SetHardModeLevelLimit();
        SetDifficultyParameter();
        SetPartyPlayState(false);
        _AutoPlayerSequence = 0;
        _GuestPlayerSequence = 0;
        _IsStageInfoUpdateRequest = false;
        _ChapterRewardCode = 0;
    }

    public int _PrevStageCode { get; protected set; }
    public int _CurrentStageCode { get; protected set; }
    public int _StageDifficulty { get; protected set; }
    public float _StageDifficultyCorrection { get; protected set; }
    public float _StageDifficultyEasy { get; protected set; }
    public float _StageDifficultyHard { get; protected set; }

    public bool _IsPartyPlay { get; protected set; }
    public bool _IsHardMode { get; protected set; }
    public int _AutoPlayerSequence { get; protected set; }
    public int _GuestPlayerSequence { get; protected set; }
    public PartyMatchedPlayerInfo _AutoPlayer { get; protected set; }

    /// 하드 모드에 진입하기 위한 캐릭터 최소 레벨을 반환합니다.
    public int _HardModeLevelLimit
    {
        get
        {
            // A zero limit is treated as not loaded, so each read retries the table until a
            // nonzero value is found; a table value of 0 makes every read retry.
            if (this._hardModeLevelLimit == 0)
            {
                this.SetHardModeLevelLimit();
            }

            return this._hardModeLevelLimit;
        }
    }
    /// 체크 시점에 필요한 하드 모드 최소 레벨을 설정합니다.
    public void SetHardModeLevelLimit()
    {
        if( DataTable.Instance.HasData( 800204011, "value" ) )
        {
            // GetData returns a boxed float, so it is unboxed to float first and then truncated to
            // int; a value of 30.9 becomes 30.
            _hardModeLevelLimit = (int)(float)DataTable.Instance.GetData(800204011, "value");
        }
    }
    /// 충동에 의한 DIfficult 파라메터들을 재설정합니다.
    public void SetDifficultyParameter()
    {
        // Each of the three parameters falls back to 0 when its row is missing, so callers always
        // get a number rather than a stale value.
        if ( DataTable.Instance.HasData( 800508017, "value" ) )
            _StageDifficultyCorrection = (float)DataTable.Instance.GetData( 800508017, "value" );
        else
            _StageDifficultyCorrection = 0;

        if ( DataTable.Instance.HasData( 800508019, "value" ) )
            _StageDifficultyHard = (float)DataTable.Instance.GetData( 800508019, "value" );
        else
            _StageDifficultyHard = 0;

        if ( DataTable.Instance.HasData( 800508018, "value" ) )
            _StageDifficultyEasy = (float)DataTable.Instance.GetData( 800508018, "value" );
        else
            _StageDifficultyEasy = 0;
    }

    public bool IsExistStageClearInfo(int seq)
    {
        // Non-positive keys are rejected before the lookup, so 0 and negative values report no
        // record.
        if (seq <= 0)
            return false;

        return _stageClearInfoList.ContainsKey( seq );
    }

    public void AddAreaInfo( AreaInfo areaInfo)
    {
        // Insert-or-replace: a second AreaInfo for the same area code overwrites the first rather
        // than throwing.
        if( !_areaInfoList.ContainsKey( areaInfo._ClearAreaCode ) )
            _areaInfoList.Add( areaInfo._ClearAreaCode, areaInfo );
        else
            _areaInfoList[areaInfo._ClearAreaCode] = areaInfo;
    }

    public AreaInfo GetAreaInfo( int areaCode )
    {
        // Returns null for an unknown area; callers must check before use.
        if( _areaInfoList.ContainsKey( areaCode ) )
            return _areaInfoList[areaCode];

        return null;
    }

    public AreaInfo[] GetAreaClearInfoList()
    {
        // Returns a new array built from the dictionary values, so changing the array does not
        // change the stored records.
        return GenericHelper.DicToArray<AreaInfo>(_areaInfoList.Values);
    }

    public void AddStageClearInfo( StageInfo stageClearInfo )
    {
        // Insert-or-replace keyed by stage code, so a fresh server record replaces any local one
        // for that stage.
        if( !_stageClearInfoList.ContainsKey( stageClearInfo.Code ) )
            _stageClearInfoList.Add( stageClearInfo.Code, stageClearInfo );
        else
            _stageClearInfoList[stageClearInfo.Code] = stageClearInfo; //--덮어쓰기

        // Only records with a positive Clear value unlock follow-on stages; a record with Clear 0
        // is stored but unlocks nothing.
        if ( stageClearInfo.Clear > 0 )
            UpdateUnlockStage(stageClearInfo.Code);
    }

    public void UpdateStageClear( int ClearStageCode )
    {
        // If the stage has no record yet, a new one is created with both trailing fields set to 0
        // so there is an entry to mark as cleared.
        if(!_stageClearInfoList.ContainsKey(ClearStageCode))
        {
            StageInfo info = new StageInfo( ClearStageCode, 0, 0 );
            _stageClearInfoList.Add(info.Code,info);
        }

        StageInfo stageinfo = _stageClearInfoList[ClearStageCode];

        if( stageinfo != null )
        {
            // Marks the stage as cleared with value 1, then unlocks the stages that follow it.
            stageinfo.SetStageClear( 1 );
            UpdateUnlockStage( ClearStageCode );
        }
    }
    
    private void UpdateUnlockStage( int clearStageCode )
    {
        // The stage table can name up to two follow-on stages; 0 means no such stage. The cleared
        // stage itself is added to the unlock set only when the first follow-on exists.
        var next = Constants.StageTable.GetNextStageCode1( clearStageCode );
        if( next != 0 )
        {
            AddUnlockStage( clearStageCode );
            AddUnlockStage( next );
        }

        // The second follow-on is checked on its own, so a stage with only a second successor
        // still unlocks it but does not add itself.
        next = Constants.StageTable.GetNextStageCode2( clearStageCode );
        if( next != 0 )
        {
            AddUnlockStage( next );
        }
    }

    private void AddUnlockStage( int stageCode )
    {
        // Codes of 0 or below are ignored, so the 0 returned for a missing successor never enters
        // the set.
        if( stageCode <= 0 ) return;
        
        _unlockStageList.Add( stageCode );
        // Each unlock is also forwarded to StageMissionManager so both managers see the same
        // unlocked stages.
        SingletonGameObjectBase<StageMissionManager>.Instance.AddUnLockStage( stageCode );
    }

    /**!
    @brief : 클리어 횟수가 있는지 확인한다.
    */
    public bool IsExistClearCount(int stageCode)
    {
        // Non-positive codes report false without scanning.
        if (stageCode <= 0)
            return false;

        // Scans every record rather than looking up the key, and matches on the record's Code;
        // true only when that record's Clear is above 0.
        foreach (var info in _stageClearInfoList)
        {
            if (info.Value.Code == stageCode )
            {
                if (info.Value.Clear > 0)
                    return true;
            }
        }

        return false;
    }

    /**!
    @brief : 던전/스테이지에 입장권 사용 가능 여부 검사
    */
    public bool IsStageTicketUse( int stageCode )
    {
        // True only when a record exists for the code and its TicketCount is positive; a stage
        // with no record reports no usable ticket.
        if( _stageClearInfoList != null &&
            _stageClearInfoList.ContainsKey( stageCode ) )
        {
            var info = _stageClearInfoList[stageCode];
            if( info != null )
            {
                if( info.TicketCount > 0 )
                    return true;
            }
        }

        return false;
    }

    public bool IsUsableSkipTicket( int stageCode )
    {
        // A stage without a record reports true, so skip tickets are only limited for stages the
        // manager holds a record for.
        var info = FindStageClearInfo( stageCode );
        if( info == null ) return true;

        if( info.SkipTicketCount <= 0 )
        {
            return false;
        }

        return true;
    }

    public bool IsUsableTicket(int stageCode, Action buyticketAction)
    {
        // When a ticket is available this returns true without any popup; otherwise it shows a
        // popup and returns false, except for stages with no record.
        if( !IsStageTicketUse( stageCode ) )
        {
            var stageInfo = FindStageClearInfo( stageCode );
            // No record for the stage means no ticket limit to enforce, so entry is allowed
            // without a popup.
            if( stageInfo == null ) return true;
            
            SystemPopupInfo info = null;
            // Shared action that opens the gem shop; used both when no purchases are left and when
            // the player lacks gems for the ticket price.
            var buyGemAction = new Action(()=>
            {
                UISystemPopUp.ShowNotEnoughGem(UICashShop.PopupGemShop);
            });


            // A daily buy count of 0 or less shows the no-ticket message whose OK button opens the
            // gem shop.
            if( stageInfo.TicketDailyBuyCount <= 0 )
            {
                info = new SystemPopupInfo((int)SystemMentTextCode.FieldPlayNoTicketMent, ()=>
                {
                    buyGemAction.Invoke();
                }, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, null);

                UISystemPopUp.Show( info );
            }
            else
            {
                // 던전티켓 구입 가격
                int ticketBuyGemCode = _IsHardMode ? 800406002 : 800406001; // 던전 입장권 구입 시 필요 보석 : 800406001;
                
                int   dungeonTicketBuyGem = Convert.ToInt32( (float)DataTable.Instance.GetData( ticketBuyGemCode, "value" ) );
                
                // 구매횟수제한
                int vipLevel     = SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel > 0 ? SingletonGameObjectBase<VipBenefitInfo>.Instance._VipLevel : 1;
                // Purchase limit comes from the data table row for the player's VIP code, column
                // dungeon_ticket_refresh.
                int buyLimit     = (int)DataTable.Instance.GetData( SingletonGameObjectBase<VipBenefitInfo>.Instance._Vipcode, "dungeon_ticket_refresh" ) ;
                
                // 던티 구매 인상량
                int defaultPriceCode     = _IsHardMode ? 800406005 : 800406003;
                int increaseCode     = _IsHardMode ? 800406006 : 800406004;
                float defaultPrice     = (float)DataTable.Instance.GetData( defaultPriceCode, "value" );
                float increase     = (float)DataTable.Instance.GetData( increaseCode, "value" );


                // The popup shows this count and buyLimit as its second and third values, after
                // the price.
                int currentBuyCount = stageInfo.TicketDailyBuyCount;

                // Price = default + increase × trunc((buyLimit − currentBuyCount) / 2). With
                // buyLimit 10, count 3, default 50 and increase 10: (10 − 3) / 2 = 3.5, truncated
                // to 3, giving 50 + 30 = 80.
                int increasePrice = Convert.ToInt32( defaultPrice + increase * Math.Truncate( Convert.ToDouble(buyLimit - currentBuyCount)/2 ) );

                string[] buyInfo = { increasePrice.ToString() , currentBuyCount.ToString(), buyLimit.ToString() };
                // With enough gems the OK button runs the caller's buy action; otherwise OK opens
                // the gem shop instead, and the same price text is shown either way.
                if(SingletonBase<GameInfo>.Instance._userInfo._Gem._Value >=increasePrice)
                     info = new SystemPopupInfo((int)SystemMentTextCode.FieldPlayTicketBuyAsk, buyticketAction, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, buyInfo);
                else
                     info = new SystemPopupInfo((int)SystemMentTextCode.FieldPlayTicketBuyAsk, buyGemAction, null, UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel, null, buyInfo);

                UISystemPopUp.Show(info);
            }

            // The ticket path always reports false here; any purchase completes through the
            // callback, and the caller must check again afterwards.
            return false;
        }

        return true;
    }

    public bool IsUsableStamina(int stageCode)
    {
        // Uses EventManager's computed stamina for this stage, which may differ from the base
        // cost; compared against the hero's current stamina ticket count.
        int enterStamina = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedStamina(stageCode);
        var stamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina;

        if( stamina._TicketCount < enterStamina )
        {
            // Shows its own popup on failure, so callers need not show another message for low
            // stamina.
            var info = new SystemPopupInfo( (int)SystemMentTextCode.FieldPlayNotEnoughStamina, null, UISystemPopUp.ButtonTextCode.OK );
            
            UISystemPopUp.Show( info );

            return false;
        }

        return true;
    }

    public int GetStageTicketBuyCount( int stageCode )
    {
        if( _stageClearInfoList != null &&
            _stageClearInfoList.ContainsKey( stageCode ) )
        {
            var info = _stageClearInfoList[stageCode];
            if( info != null )
            {
                return info.TicketDailyBuyCount;
            }
        }

        // Returns −1 when the stage has no record, so callers can tell a missing record from a
        // real count of 0.
        return -1;
    }
    
    /**!
    @brief 오픈된 스테이지인지 확인해 수행
    @param stage코드 - 클리어 여부를 검사하기 위한 스테이지 코드
    @return 검사 결과
    */
    public bool IsExistUnlockStage(int stageCode)
    {
        // Non-positive codes are never treated as unlocked.
        if (stageCode <= 0)
            return false;

        if (!_unlockStageList.Contains(stageCode))
            return false;

        return true;
    }

    public int[] GetUnlockStageCodes()
    {
        // Copies the set into a fresh array; order follows the HashSet and is not sorted.
        int[] codes = new int[_unlockStageList.Count];
        _unlockStageList.CopyTo(codes);
        return codes;
    }

    /**!
    @brief : 해당 스테이지 순번에 맞는 스테이지 클리어 정보를 반환한다.
    @param : 순번
    @return : Stage 클리어 정보
    */
    public StageInfo GetStageClearInfo(int seq)
    {
        // Looks up by dictionary key, which is the stage code stored by AddStageClearInfo; returns
        // null when absent or when the argument is 0 or below.
        if (!IsExistStageClearInfo(seq))
            return null;

        return _stageClearInfoList[seq];
    }
    
    public StageInfo FindStageClearInfo( int stageCode )
    {
        // Linear scan matching each record's Code; returns the first match or null.
        foreach( var pair in _stageClearInfoList )
        {
            if( stageCode == pair.Value.Code )
                return pair.Value;
        }

        return null;
    }

    /**!
    @brief : 해당 순번에 따른 스테이지 클리어 정보를 텝에서 삭제한다.
    @param : 순번
    */
    public void DelStageClearInfo(int seq)
    {
        // Missing or non-positive keys are a no-op, so deleting twice is harmless.
        if (!IsExistStageClearInfo(seq))
            return;

        _stageClearInfoList.Remove(seq);
    }

    /**!
    @brief : 보유한 Stage 클리어 정보를 돌려준다.
    @return : array of Stage info
    */
    public StageInfo[] GetStageClearInfoList()
    {
        // Builds a new array of the current records, in dictionary order.
        return GenericHelper.DicToArray<StageInfo>(_stageClearInfoList.Values);
    }
    
    /**!
    @brief : 스테이지 클리어, 즉 나갔을 때 결과에 대한 서버 요청
    @param : Stage 클리어 정보<[[null을 넣으면 아무 요청도 보내지 않는다
    @param : 프로세스 완료 후 실행될 액션
    */
    public void StageClear(Constants.StagePlayingInfo stagePlayingInfo, Action<bool> afterEvent = null)
    {
        // A null playing info suppresses the request entirely, so afterEvent is not called either;
        // the request itself does not take the playing info as an argument.
        if (stagePlayingInfo != null)
            ProtocolManager.Instance.stageProtocol.RequestStageClear( afterEvent );
    }

    //-- 채팅
    private void AppriseGainedItem(TempItemInfo[] items)
    {
        // Stage name is looked up once for the current stage and reused for every announced item.
        string stageName = LocalizationUtil.FindName( SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode );

        for( int i = 0; i < items.Length; ++i )
        {
            var kind = InventoryInfo.GetTypeByIndex( items[i]._ItemCode );

            // Only equipment items are announced to chat; every other inventory kind falls through
            // the switch and is ignored.
            switch( kind )
            {
            case InventoryCategory.Equip:

                // Casts the gained item to EquipmentItem and copies it before passing it to
                // ChatManager.
                var equipItem = new EquipmentItem( (EquipmentItem)items[i] );
                if( equipItem != null )
                    SingletonGameObjectBase<ChatManager>.Instance.SendGetItem( stageName, equipItem );

                break;
            }
        }

    }

    //-- maximum enable stage
    public int GetMaxStageCode( bool isHardMode = true )
    {
        // Despite its name, this list holds the unlocked codes, sorted ascending so the highest
        // code is at the end.
        List<int> unOpenedStage = new List<int>();

        int[] unlockStages = GetUnlockStageCodes();

        for( int i = 0; i < unlockStages.Length; i++ )
            unOpenedStage.Add( unlockStages[i] );

        unOpenedStage.Sort();
        
        int stage = 0; 
        int area = 0;
        int category2 = 0;
        int max = 0;

        // Pops codes from the highest down until one has an area of 1 or more and a category-2
        // value below the chosen mode's cap; that code is returned.
        do 
        {
            stage = unOpenedStage[unOpenedStage.Count-1]; //--가장 마지막 오픈 스테이지
            unOpenedStage.RemoveAt( unOpenedStage.Count-1 );

            area = Constants.StageTable.GetAreaCode( stage );
            category2 = Constants.Constans.GetCategory2( area );

            // The cap is the hard value when isHardMode is true and the normal value otherwise, so
            // the flag decides which stages are skipped as too high.
            max = isHardMode ? (int)CodeToHS.category2_value.hard : (int)CodeToHS.category2_value.normal;
        } while( category2 >= max || area < 1 );

        return stage;
    }

    public int GetMaxAreaCode()
    {
        List <int> unOpenedStage = new List<int>();

        int[] unlockStages = GetUnlockStageCodes();

        for ( int i=0; i<unlockStages.Length; i++ )
            unOpenedStage.Add( unlockStages[i] );

        // Sorted ascending so the loop below tries the highest unlocked stage first.
        unOpenedStage.Sort();

        while ( unOpenedStage.Count > 0 )
        {
            int area = Constants.StageTable.GetAreaCode( unOpenedStage[unOpenedStage.Count-1] ); 
            unOpenedStage.RemoveAt( unOpenedStage.Count-1 );

            // Returns the area of the highest unlocked stage whose area code exists in the data
            // table; if none qualifies, the method returns 0.
            if ( DataTable.Instance.HasCode(area) )
                return area;
        }

        return 0;
    }

    //--포탈에 들어가서 게임을 시작할 때
    public void StartFieldStage( int stageCode, bool partyPlay = false )
    {
        // An open difficulty-select window is closed before the scene change;
        // SetRemoveManagerData(false) is called on it before Close.
        if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( UIStagePrepare.GetDefaultName() ) )
        {
            //--난이도 선택 화면 닫기
            var prepareUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIStagePrepare.GetDefaultName() ) as UIStagePrepare; 
            prepareUI.SetRemoveManagerData( false );
            prepareUI.Close();
        }

        // Stage code and party flag must be set before ChangeState so the field scene reads the
        // new values when it loads.
        SetStageCode(stageCode);
        SetPartyPlayState(partyPlay);
        SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.Field);
    }

    public void SetAutoPlayer( Nullable<PartyMatchedPlayerInfo> autoPlayer )
    {
        // A present value copies the matched player and makes its character sequence the guest
        // too; null clears the auto-player sequence but leaves the guest sequence unchanged.
        if ( autoPlayer != null ) 
        {
            _AutoPlayer = autoPlayer.Value;
            _AutoPlayerSequence = autoPlayer.Value._CharacterSeq;
            SetGuestPlayer(_AutoPlayerSequence);
        }
        else
        {
            _AutoPlayer.Reset();
            _AutoPlayerSequence = 0;
        }
    }

    public void SetGuestPlayer( int charSeq  )
    {
        _GuestPlayerSequence = charSeq;
    }

    public void SetStageCode(int stageCode)
    {
        // Shifts the current code into _PrevStageCode, so two calls with the same code make
        // previous and current equal.
        _PrevStageCode = _CurrentStageCode;
        _CurrentStageCode = stageCode;
    }

    public void SetStageDifficulty(int difficulty)
    {
        _StageDifficulty = difficulty;
    }

    public void SetHardMode(bool isHardMode)
    {
        _IsHardMode = isHardMode;
    }

    //--데이터에서 카테고리 읽어오기
    public CodeTableCategory GetStageCategory()
    {
        // Category is derived from the current stage code, so this is only meaningful after
        // SetStageCode.
        return (CodeTableCategory)GameUtil.GetCategory(_CurrentStageCode);
    }

    //--스테이지 코드의 끝 번호가 해당 맵의 최대 스테이지 번호와 같으면 그 맵의 보스 스테이지
    public bool IsFinalStage()
    {
        // Compares the last two decimal digits of the stage code with the area's stage count; code
        // ...07 in a 7-stage area is final, ...06 is not. No current stage or no area gives false.
        if (_CurrentStageCode > 0)
        {
            int area = Constants.StageTable.GetArea(_CurrentStageCode);
            if (area == 0)
                return false;

            int arearMaxStage = Constants.AreaTable.GetStageCount(area);
            return arearMaxStage == (_CurrentStageCode%100);
        }
        return false;
    }
    
    //-- 현재는 자동으로 귀환하기 때문에 우선 예외처리 안함
    public int GetCurrentAreaCode()
    {
        // With no stage set yet, a fixed default area code is returned instead of 0.
        if( _CurrentStageCode > 0 )
            return Constants.StageTable.GetArea(_CurrentStageCode);
        else
            return 600110001; //--default;
    }

    public int GetAreaCode( int stageCode )
    {
        // Non-positive stage codes return 0 rather than consulting the stage table.
        if( stageCode > 0 )
            return Constants.StageTable.GetArea( stageCode );

        return 0;
    }

    /**!
    @brief 해당 스테이지 난이도 클리어했는지 체크
    */
    public bool IsAllClear(int stageCode, int rank = 1)
    {
        // Fails early when the stage has no area or the area's stage count is the table's
        // not-found value.
        int areaCode = Constants.StageTable.GetArea(stageCode);
        if (areaCode <= 0)
            return false;

        int areaStageCount = Constants.AreaTable.GetStageCount(areaCode);
        if (areaStageCount <= Constants.AreaTable.NotFoundData)
            return false;

        int clearCount = GetStageClearCount(areaCode, rank);
        // Requires an exact match: an area with 10 stages needs 10 records with Clear ≥ rank; 9
        // gives false, and a higher rank demands better clears.
        if (clearCount != areaStageCount)
        {
            return false;
        }

        return true;
    }

    public int GetStageClearCount( int areaCode, int rank = 1 )
    {
        int clearCount = 0;
        // Counts records whose stage maps to the given area and whose Clear is at least rank;
        // records with no area are skipped.
        foreach (var info in _stageClearInfoList)
        {
            var stageInfo = info.Value;
            int t_area = Constants.StageTable.GetArea(stageInfo.Code);
            if (t_area == 0)
                continue;

            if( t_area == areaCode && stageInfo.Clear >= rank )
            {
                ++clearCount;
            }
        }

        return clearCount;
    }
    
    public bool IsExistStageClearInfo()
    {
        // True when any record's Code equals the current stage code; the scan stops at the first
        // match.
        int countForPreventOverKey = 0;
        foreach (var info in _stageClearInfoList)
        {
            StageInfo stageInfo = info.Value;

            if (stageInfo.Code == _CurrentStageCode)
            {
                ++countForPreventOverKey;
                break;
            }
        }

        return countForPreventOverKey > 0? true : false;
        
    }

    public bool IsClearStage(int stageCode)
    {
        // True when any record exists for the code, whatever its Clear value, unlike
        // IsExistClearCount which also needs Clear above 0.
        foreach (var info in _stageClearInfoList)
        {
            StageInfo stageInfo = info.Value;
            
            if (stageInfo.Code == stageCode)
            {
                return true;
            }
        }
        return false;
    }

    public void SetPartyPlayState( bool bPartyPlay )
    {
        _IsPartyPlay = bPartyPlay;
    }

    public int GetAreaLastStageCode( int areaIndex, bool isHardMode )
    {
        int finalStageCode;

        // Builds the code prefix from the area index: 201 + index for hard, 101 + index for
        // normal; index 2 in normal mode gives 103, which is passed to GetCodes.
        int stageCode = isHardMode ? 201 + areaIndex : 101 + areaIndex;
        List<int> codes = SingletonGameObjectBase<DataTable>.Instance.GetCodes( GameUtil.GetCategoryCode( CodeTableCategory.Stage ), stageCode );
        bool bFind = false;
        int findCode = 0;
        // Scans the area's stage codes from the end, so the last unlocked one in list order wins.
        for ( int j = codes.Count - 1; j >= 0; j-- )
        {
            if ( IsExistUnlockStage( codes[j] ) )
            {
                bFind = true;
                findCode = codes[j];
                break;
            }
        }
        if ( bFind )
        {
            finalStageCode = findCode;
        }
        else
        {
            // With nothing unlocked in the area, falls back to its first code, or 0 if the area
            // has none.
            finalStageCode = codes.Count > 0 ? codes[0] : 0;
        }
        return finalStageCode;
    }

    /**!
    @brief 해당 스테이지 진행 가능한지 확인해 수행
    */
    public bool CheckStagePlay( int selectedStageCode )
    {
        // Any stage already cleared may always be replayed, skipping the other checks.
        if( IsExistClearCount( selectedStageCode ) ) return true;

        // GetNeedStage gives the prerequisite code, 0 for a starting stage, or −1 if no stage
        // leads here.
        int needStage = GetNeedStage(selectedStageCode);
        // Blocks with a popup only when a prerequisite exists and this stage is not in the unlock
        // set; the popup names the prerequisite stage and its description.
        if( needStage > 0 && !IsExistUnlockStage(selectedStageCode) )
        {
            int ment = Constants.StageTable.GetDiscriptionCode(needStage);
            string tempMent = LocalizationUtil.GetMent(ment);

            string name = LocalizationUtil.FindName(needStage);

            UISystemPopUp.Show( new SystemPopupInfo((int)SystemMentTextCode.NeedStageMent, null, UISystemPopUp.ButtonTextCode.OK, null, new[] { tempMent , name }) );

            return false;
        }


        int needCharacterLevel = Constants.StageTable.GetNeedCharacterLevel( selectedStageCode );
        // Checks the hero's first level entry against the stage's required level.
        var myLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        if( needCharacterLevel > myLevel )
        {
            UISystemPopUp.Show( new SystemPopupInfo((int)SystemMentTextCode.NotEnoughCharLevel, null, UISystemPopUp.ButtonTextCode.OK, null, new [] {needCharacterLevel.ToString()}) );
            return false;
        }

        // Reaching here, a stage with no known prerequisite (−1) is still rejected, while 0 or a
        // real prerequisite passes.
        if ( needStage >= 0 ) return true;

        return false;
    }

    /**!
    @brief : 해당 스테이지를 풀기 위한 스테이지 코드를 반환한다.
    @param : 요구 스테이지
    @return : 스테이지 코드 or 0 = 없음 or -1 = 오류
    */
    public int GetNeedStage(int stageCode)
    {
        //-- 시작 스테이지인 초원스테이지 1-1, 사막스테이지 1-1 일 경우 없음
        if (stageCode == (int)StageCode.Grassland_N || stageCode == (int)StageCode.Desert_N)
            return 0;

        // Linear scan over every stage code in the table; returns the first whose first or second
        // follow-on is this stage.
        List<int> itemStageCodes = SingletonGameObjectBase<DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(CodeTableCategory.Stage));

        int count = itemStageCodes.Count;
        for (int i = 0; i < count; ++i)
        {
            if (stageCode == Constants.StageTable.GetNextStageCode1(itemStageCodes[i]) || 
                stageCode == Constants.StageTable.GetNextStageCode2(itemStageCodes[i]))
            {
                return itemStageCodes[i];
            }
        }

        return -1;
    }
    
    
    public void ShowStageFailPopup()
    {
        // Retry replays the current stage through ReTryStage; declining returns to the village.
        UIStageFailPopup.Create(delegate(bool reTry) 
        {
            if (!reTry)
                ReturnVillage();
            else
                ReTryStage(_CurrentStageCode);
        });
    }


    public void ReturnVillage()
    {
        // The village, once loaded, puts the hero at its portal.
        SingletonGameObjectBase<SceneManager>.Instance.AddSceneLoadCompleteAction(SceneLoadCompleteAction);
        // Order matters: the load callback is registered first so it is in place when the village
        // scene finishes loading, then field sound stops before leaving.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.StopSoundByEndField();
        SingletonGameObjectBase<FieldPlayManager>.Instance.LeaveStage(); //--귀환
        SingletonGameObjectBase<FieldPlayManager>.Instance.ReturnToVillage();
    }

    //-- 던전실패로 인해서 마을로 돌아간 경우. 그 외에는 무조건 포탈지점에서 시작
    private void SceneLoadCompleteAction( SceneType sceneType )
    {
        // Only a village load is handled, and not when the previous scene was the tutorial field.
        if ( sceneType != SceneType.MyVillage ) return;
        if (SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType == SceneType.TutorialField) return; //-- 첫 로그인 화면은 예외 처리 스킵

        SingletonGameObjectBase<VillageManager>.Instance.SetPotalPosition();
    }

    public void ReTryStage( int StageCode )
    {
        int falseMent = 0;
        // Picks one blocking message: any non-bot start, then a changed level, then a pending
        // chapter reward, then full inventory, in that priority.
        var stagePlayingInfo = SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo;

        if (stagePlayingInfo._StartMatchingType != StagePlayingInfo.StartMatchingType.Bot)
            falseMent = (int)SystemMentTextCode.RetryEnableCheckCantReTryAsParty;
        else if ( stagePlayingInfo._StartLevel != SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[stagePlayingInfo._IsParagon ? 1 : 0]._Value )
            falseMent = (int)SystemMentTextCode.RetryEnableCheckChangeLevel;
        else if ( _ChapterRewardCode > 0 )
            falseMent = (int)SystemMentTextCode.RetryEnableCheckOpenChapterReward;
        else
        {
            int[] invenFullMent = { (int)SystemMentTextCode.RetryEnableCheckInventoryFullForWeapon, (int)SystemMentTextCode.RetryEnableCheckInventoryFullForArmor, (int)SystemMentTextCode.RetryEnableCheckInventoryFullForRing, (int)SystemMentTextCode.RetryEnableCheckInventoryFullForRing };
            // Walks every category from None up to, but not including, Max, and checks the
            // slot of cat + 1. invenFullMent is indexed by (int)cat, so its order must follow the
            // category order starting at None. If several categories are full, the last one
            // checked sets the message.
            for (InventoryCategory cat = InventoryCategory.None; cat < InventoryCategory.Max; ++cat)
                if (!SingletonBase<ItemManager>.Instance.IsRemainSlot(cat+1))
                    falseMent = invenFullMent[(int)cat];

        }

        // Low stamina replaces any earlier message; IsUsableStamina also shows its own popup
        // before this one.
        if (!IsUsableStamina(StageCode))
        {
            falseMent = (int)SystemMentTextCode.FieldPlayNotEnoughStamina;
        }

        // Any blocking message shows a popup whose OK returns to the village; without a ticket the
        // player goes back silently, otherwise the replay content is started.
        if ( falseMent > 0 )
        {
            var popupInfo = new SystemPopupInfo(falseMent, ReturnVillage, UISystemPopUp.ButtonTextCode.OK );    
            UISystemPopUp.Show( popupInfo );

            return;
        }
        else if (!IsStageTicketUse( StageCode ) )
        {
            ReturnVillage();
        }
        else
        {
            SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(
            ContentsExcuteManager.ContentsType.ReplayDungeon );
        }
    }

    public void EnterStaminaAply( int StageCode )
    {
        // Deducts the enter-stamina figure, a different EventManager method from the one
        // IsUsableStamina checks against.
        int enterStamina = SingletonGameObjectBase<EventManager>.Instance.GetcalculatedEnterStamina(StageCode);
        int curStamina = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount;

        SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaCount( curStamina - enterStamina );
    }

    public void DungeonEnter( int stageCode, bool bHardMode, bool bParty = false )
    {
        // Stamina is taken first and hard mode is set before StartFieldStage, so the scene change
        // already sees the mode; the mission updater starts last with the stage's area.
        EnterStaminaAply( stageCode );

        SetHardMode( bHardMode );

        StartFieldStage( stageCode, bParty);

        if( bParty ) SingletonGameObjectBase<PartyNetManager>.Instance.StartLoading();

        SingletonGameObjectBase<StageMissionManager>.Instance.StartUpdater( GetAreaCode( stageCode ), stageCode );
    }

    /**!
    @brief 스테이지 진입 조건이 다 만족하였는지 체크합니다.

    @return 진입 가능하면 true
    */
    public bool IsEnterStage( int StageCode )
    {
        // Stamina is checked first; if it fails, the stage checks and their popups do not run.
        if( !IsUsableStamina( StageCode ) ) return false;
        if( !CheckStagePlay( StageCode ) ) return false;
        
        return true;
    }

    public void SendStartStage(int buff1, int buff2, int StageCode, int buyTicket, Action<bool> afterEvent=null)
    {
        // The stage code goes first in the protocol call, ahead of the two buff arguments, unlike
        // this method's parameter order.
        ProtocolManager.Instance.stageProtocol.RequestStartStage( StageCode, buff1, buff2, buyTicket, afterEvent );
    }

    /**!
    @brief : 서버에 부활정보를 요청한다.
    */
    public void SendRevive(Action<bool> afterEvent = null )
    {
        // Revive is requested for the stage stored as current by SetStageCode.
        ProtocolManager.Instance.stageProtocol.RequestRevive( _CurrentStageCode, afterEvent );
    }

    public void ReviveProcess( Action<bool, int> afterEvent = null )
    {
        // The same afterEvent is kept when the give-up prompt reopens this popup.
        UIRevivePopup.Create(UIRevivePopup.PopupState.Revive, afterEvent);
    }

    public void AskGiveUpPopup( Action<bool, int> afterEvent = null )
    {
        SystemMentTextCode ment = SystemMentTextCode.FieldPlayAskGiveUpMent;
        // Party play uses its own give-up message; everything else uses the solo text.
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Party)
            ment = SystemMentTextCode.FieldPartyPlayAskGiveUpMent;

        Action backToVillage = delegate()
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIRevivePopup.GetDefaultName());
            ReturnVillage();
        };

        // OK closes the revive popup and returns to the village; Cancel reopens the revive popup
        // with the caller's afterEvent.
        SystemPopupInfo info = new SystemPopupInfo( (int)ment , backToVillage, ()=>ReviveProcess(afterEvent), UISystemPopUp.ButtonTextCode.OK, UISystemPopUp.ButtonTextCode.Cancel );
        UISystemPopUp.Show( info );

    }

    public void StagePause()
    {
        // Only solo local play that is not a fake party is paused; other modes keep running.
        if ( SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Local &&
            !SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty )
        {
            // A zero scale is not saved, so pausing twice still restores the speed from before the
            // first pause.
            if (Time.timeScale > 0)
                _prevTimeSacle = Time.timeScale;
            Time.timeScale = 0;
        }
    }

    public void StagePlay()
    {
        // Restores the last saved scale in every mode, including ones StagePause left running.
        Time.timeScale = _prevTimeSacle;
    }


    public void SetChargeStageTicket(Dictionary<string, object> receivedData )
    {
        // All three keys must be present; the first missing one is logged and nothing is changed.
        if (!receivedData.ContainsKey ("stage_code") )
        {
            Debug.LogError ("not contains key : stage_code");
            return;
        }
        if (!receivedData.ContainsKey ("stage_ticket_count"))
        {
            Debug.LogError ("not contains key : stage_ticket_count");
            return;
        }
        if (!receivedData.ContainsKey ("stage_ticket_daily_buy_count"))
        {
            Debug.LogError ("not contains key : stage_ticket_daily_buy_count");
            return;
        }

        // Convert.ToInt32 accepts any boxed numeric or numeric string the server sends.
        int StageCode = Convert.ToInt32 (receivedData ["stage_code"]);
        int TicketCount = Convert.ToInt32 (receivedData ["stage_ticket_count"]);
        int DailyBuyCount = Convert.ToInt32(receivedData ["stage_ticket_daily_buy_count"]);

        var stageInfo = FindStageClearInfo( StageCode );
        // Updates for stages without a record are dropped rather than creating one.
        if( stageInfo == null ) return;

        stageInfo.TicketCount = TicketCount;
        stageInfo.TicketDailyBuyCount = DailyBuyCount;
    }

    public void SetStageInfoUpdateRequest( bool bRequest )
    {        
        // The flag stays set until a refresh succeeds; ResetRequestStageInfo clears it through
        // SendUpdateStageInfo.
        _IsStageInfoUpdateRequest = bRequest;

        // When UI Open
        if (bRequest)
        {
            string UIName = UIWorldmap.GetDefaultName();
            // With the world map already open, the refresh is sent now and the map redrawn on
            // success; otherwise it waits for OpenWorldMap.
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIName) )
            {
                SendUpdateStageInfo ( delegate ( bool bOk )
                {
                        if ( bOk )
                        {
                            UIWorldmap UI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIName ) as UIWorldmap;
                            if ( UI != null )
                                UI.Refresh();
                        }
                } ) ;
            }
        }
    }

    public void OpenWorldMap(int SelectStageCode, System.Action AfterAction = null )
    {
        // A pending refresh is fetched first, and the map and AfterAction run only if it succeeds;
        // on failure nothing opens.
        if (_IsStageInfoUpdateRequest)
        {
            SendUpdateStageInfo (delegate (bool bOk)
            {
                if ( bOk )
                {
                    CreateWorldMapUI(SelectStageCode);

                    if ( AfterAction != null )
                        AfterAction();
                }
            });
        }
        else
        {
            CreateWorldMapUI(SelectStageCode);

            if ( AfterAction != null )
                AfterAction();
        }
    }

    public void SetChapterRewardCode( int  AreaCode)
    {
        // A positive code is stored, stage data is marked for refresh, and the reward popup is
        // queued; 0 or below is ignored.
        if ( AreaCode > 0 )
        {
            _ChapterRewardCode = AreaCode;
            SetStageInfoUpdateRequest(true);

            var popupData = new PopupInfo(PopupType.ChapterReward, ShowChapterReward);
            SingletonGameObjectBase<PopupManager>.Instance.AddPopupInfo(popupData);
        }
    }

    public void SetChapterStartCode(int AreaCode)
    {
        // Duplicate requests for an area already queued are ignored.
        if (AreaCode > 0 && !_AreaOpenList.Contains(AreaCode))
        {
            cmdShowChapterStart ShowIntro = new cmdShowChapterStart(AreaCode);
            var popupData = new PopupInfo(PopupType.ChapterIntro, ShowIntro.execute);
            SingletonGameObjectBase<PopupManager>.Instance.AddPopupInfo(popupData);

            _AreaOpenList.Add(AreaCode);
        }
    }

    /// <summary>
    /// Captures the chapter code so the popup queue's parameterless callback can call
    /// ShowChapterOpen with it.
    /// </summary>
    public class cmdShowChapterStart
    {
        private int _ChapterCode;

        public cmdShowChapterStart(int code)
        {
            _ChapterCode = code;
        }

        public void execute()
        {
            SingletonGameObjectBase<StageManager>.Instance.ShowChapterOpen(_ChapterCode);
        }
    }

    void ResetRequestStageInfo(bool bOk)
    {
        // Only success clears the flag, so a failed request is retried at the next OpenWorldMap or
        // refresh request.
        if (bOk)
        {
            _IsStageInfoUpdateRequest = false;
        }
    }

    void CreateWorldMapUI(int StageCode)
    {
        UIWorldmap ui = UIWorldmap.Create( StageCode );
    }

    void ShowChapterReward()
    {
        // When the popup closes, the queue is told to continue and the reward code is cleared,
        // which lets chapter start popups show again.
        UIQuestChapterEnd.Create(_ChapterRewardCode, delegate 
        {
            SingletonGameObjectBase<PopupManager>.Instance.PopupShowEnd();
            _ChapterRewardCode = 0; // On Hide reset popup data.
        });
    }

    public void ShowChapterOpen(int ChapterCode)
    {
        // The server is told the intro was watched first; the UI is created only if that succeeds,
        // and its close hands control back to the popup queue.
        SendShowChapterStart(ChapterCode, delegate (bool bOk)
        {
            if (bOk)
            {
                UIQuestChapterStart.Create(ChapterCode, delegate
                {
                    SingletonGameObjectBase<PopupManager>.Instance.PopupShowEnd();
                });
            }
        });
    }

    bool IsShowChapterPopup()
    {
        // Chapter popups wait while the current scene is still loading or is a field, PvP,
        // infinity, async PvP or boss-relay scene.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field ||
            SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeInfinity ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.AsyncPvp ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay
            )
        {
            return false;
        }

        // The world map must also be open, so chapter popups only appear over it.
        if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIWorldmap.GetDefaultName()))
        {
            return false;
        }

        return true;
    }

    public bool IsShowChapterRewardPopup()
    {
        return IsShowChapterPopup();
    }
    public bool IsShowChapterStartPopup()
    {
        if (!IsShowChapterPopup())
            return false;

        // A pending chapter reward blocks the start popup, so the reward shows first; an open
        // start popup also blocks a second one.
        if (_ChapterRewardCode > 0)
            return false;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIQuestChapterStart.GetDefaultName()))
            return false;

        return true;
    }

    public void  SendUpdateStageInfo(Action<bool> AfterAction = null) 
    {
        // Combining delegates runs the caller's callback first and ResetRequestStageInfo second,
        // so the flag is still set during the caller's callback; a null AfterAction leaves only
        // the reset.
        AfterAction += ResetRequestStageInfo;
        ProtocolManager.Instance.characterProtocol.RequestInformStagesData( AfterAction );
    }

    public void SendShowChapterStart( int ChapterCode, Action<bool> AfterAction = null )
    {
        ProtocolManager.Instance.stageProtocol.RequestChapterIntroWatched( ChapterCode, AfterAction );
    }
}
