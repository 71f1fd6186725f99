/*
 * Defines the states of a hero Player. UserPlayerGlobalState can start fever automatically in
 * Update, and its OnMessage routes buffs, touch moves, skill input and sound animation events. The
 * idle, fishing and move-to-position states drive the owner's move and animation controllers and
 * switch states through _owner.ChangeState. Fishing runs Ready, Start, Loop and End phases from
 * Update. Rod, timing and a weighted item table come from the data table, and bait use and rewards
 * go through the fishing protocol.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UserPlayerStateBase : State<object>
{
    /// <summary>
    /// Assigned only when the constructor's owner passes IsHero; otherwise null.
    /// </summary>
    protected Player _owner;

    #region c&d
    public UserPlayerStateBase(Player owner)
    {
        if (owner.IsHero())
        {
            _owner = owner;
        }
    }
	#endregion

    #region Derived Method
    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        // The base claims no event; derived states override this and return true for the events
        // they handle.
        return false;
    }
	#endregion
}

public class UserPlayerGlobalState : UserPlayerStateBase
{
    /// <summary>
    /// Looked up lazily in Update and looked up again on each frame while it is still null.
    /// </summary>
    protected UISkillBar _uiSkillBar;

    #region c&d
    public UserPlayerGlobalState(Player owner)
        : base(owner)
    {
    }
    #endregion

    #region DerivedMethod
    public override void Update()
    {
        // Automatic fever is skipped while _Isfever or _IsDie is set.
        if (_owner._Isfever || _owner._IsDie) 
        { 
            return; 
        }

        // Also skipped during boss direction in a field scene.
        if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene()
            && SingletonGameObjectBase<FieldPlayManager>.Instance._IsBossDirection)
        {
            return;
        } 

        if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto
            && SingletonBase<GameInfo>.Instance._autoUseSkill)
        {
            if(_uiSkillBar == null)
            {
                _uiSkillBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISkillBar.GetDefaultName()) as UISkillBar;
            }

            // Fever starts only in auto play with auto skill on, when the skill bar reports fever
            // as available and SearchEnemy with the arguments shown finds a target.
            if (_uiSkillBar != null && _uiSkillBar._IsFeverAble)
            {
                if (GameUtil.SearchEnemy(_owner, 0.099999994f, 360f, false) != null)
                {
                    _uiSkillBar.AutoStartFever();
                }
            }
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.BuffEvent:
                {
                    BuffEvent buffEvent = evt as BuffEvent;
                    TakeBuff(buffEvent);
                }
                break;
            case CommonEventType.TouchMoveEvent:
                {
                    // Touch moves count only under ScreenTouch control, and only if
                    // CheckChangeDirectionState allows a change; otherwise the event returns
                    // false.
                    if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
                    {
                        if (_owner.CheckChangeDirectionState() == false)
                        {
                            return false;
                        }

                        TouchMoveEvent touchMoveEvent = evt as TouchMoveEvent;
                        // TakeTouchMove runs before the type check, so non-Position touch moves
                        // still reach the owner but never change state.
                        _owner.TakeTouchMove(touchMoveEvent);

                        if (touchMoveEvent._TouchMoveType == TouchMoveType.Position)
                        {
                            // A zero target after TakeTouchMove means no destination, so the state
                            // is left unchanged.
                            if (_owner._TargetPosition != new Vector3(0f, 0f, 0f))
                            {
                                _owner.ChangeState(Constants.ObjectState.AutoPlayerMoveToPosition);
                            }
                        }
                    }
                }
                break;
            case CommonEventType.InputActionEvent:
                {
                    // In auto play any non-punch action tries to start a skill. The current state
                    // must not be a skill action or fury start, the owner must be alive and not
                    // abnormal, and SetUsingSkill must accept the code. The event returns true
                    // even when no skill starts, while punch falls through and returns false.
                    if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
                    {
                        InputActionEvnet inputActionEvent = evt as InputActionEvnet;
                        if (inputActionEvent._actionCode != Constants.IMKeyDefaultAction.punch)
                        {
                            if (_owner._StateMachine._CurrentKey != Constants.ObjectState.ActorSkillAction
                                && _owner._StateMachine._CurrentKey != Constants.ObjectState.ActorFuryStart
                                && _owner._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerSkillAction
                                && !_owner._IsDie
                                && !ActorValueDetector.IsStateAbnormal(_owner)
                                && _owner.SetUsingSkill(inputActionEvent._actionCode))
                            {
                                _owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction);
                            }

                            return true;
                        }
                    }
                    else
                    {
                        // Manual ScreenTouch control runs the same checks except IsStateAbnormal,
                        // gated by CheckChangeDirectionState. Other control types leave the event
                        // unhandled.
                        if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
                        {
                            if (_owner.CheckChangeDirectionState() == false)
                            {
                                return false;
                            }
                            InputActionEvnet inputActionEvent = evt as InputActionEvnet;
                            if (inputActionEvent._actionCode != Constants.IMKeyDefaultAction.punch)
                            {
                                if (_owner._StateMachine._CurrentKey != Constants.ObjectState.ActorSkillAction
                                    && _owner._StateMachine._CurrentKey != Constants.ObjectState.ActorFuryStart
                                    && _owner._StateMachine._CurrentKey != Constants.ObjectState.AutoPlayerSkillAction
                                    && !_owner._IsDie
                                    && _owner.SetUsingSkill(inputActionEvent._actionCode))
                                {
                                    _owner.ChangeState(Constants.ObjectState.AutoPlayerSkillAction);
                                }

                                return true;
                            }
                        }
                    }
                }
                break;
            case CommonEventType.AnimationEvent:
                {
                    AnimationEvent animationEvent = evt as AnimationEvent;

                    // Only PlaySound is handled, through the owner's audio controller; other
                    // animation event types return false.
                    switch (animationEvent._AniEventType)
                    {
                        case AnimationEventType.PlaySound:
                            {
                                _owner._ObjectAudioController.PlaySound(animationEvent);
                            }
                            return true;
                    }
                }
                break;
        }
        return false;
    }

    protected void TakeBuff(BuffEvent buffEvent)
    {
        // Ignored for a null event, in either die state, or when CheckTakeBuff rejects it.
        if (buffEvent == null) { return; }
        if (_owner._CurrentStateKey == Constants.ObjectState.ActorDie ||
            _owner._CurrentStateKey == Constants.ObjectState.AutoPlayerDie) { return; }
        if (!_owner.CheckTakeBuff(buffEvent)) { return; }

        // In PVP, buffs from a non-trap source are dropped when Buff.IsOustBuff matches or the
        // code is 330120001.
        if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
        {
            if (!buffEvent._Owner.IsTrap())
            {
                if (Buff.IsOustBuff(buffEvent._BuffCode)
                    || buffEvent._BuffCode == 330120001) // 죽음
                {
                    return;
                }
            }
        }

        Buff buff = _owner.TakeBuff(buffEvent);
        // The debuff UI appears only when TakeBuff returns a buff instance.
        if (buff != null)
        {
            _owner.ShowDebuffUI(buffEvent);
        }

        // After code 330120001 is applied to a dead owner, the state becomes AutoPlayerDie in auto
        // play or with ScreenTouch, and ActorDie with MoveController. Any other control type keeps
        // the state.
        if (buffEvent._BuffCode == 330120001)
        {
            if (_owner._IsDie)
            {
                if (SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
                {
                    _owner.ChangeState(Constants.ObjectState.AutoPlayerDie);
                }
                else if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.MoveController)
                {
                    _owner.ChangeState(Constants.ObjectState.ActorDie);
                }
                else if (SingletonBase<GameInfo>.Instance._ControlTtype == GameControlType.ScreenTouch)
                {
                    _owner.ChangeState(Constants.ObjectState.AutoPlayerDie);
                }
            }
        }
    }
    #endregion
}

public class UserPlayerIdleState : UserPlayerStateBase
{
    #region c&d
    public UserPlayerIdleState(Player owner)
        : base(owner)
    { 
    }
    #endregion

    #region Derived Method
    public override void Enter()
    {
        base.Enter();

        // 이동, 스킬 사용을 멈춘다
        _owner._MoveController.Stop();
        // Update replays this clip whenever _IsPlaying turns false, so idle repeats without a
        // looping wrap mode.
        _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);
    }

    public override void Update()
    {
        base.Update();

        // 대기모션 끝나면 다시 플레이
        if (!_owner._AnimationController._IsPlaying)
        {
            _owner._AnimationController.Play(Constants.ActorCommonAniName.idle_001.ToString(), false);
        }

        // 이동키 체크
        if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
        {
            // Movement input with a squared length above 0.0001, a length above 0.01, switches to
            // ActorRun.
            _owner.ChangeState(Constants.ObjectState.ActorRun);
        }
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        if (evt._commonEventType == CommonEventType.InputActionEvent)
        {
            InputActionEvnet inputActionEvent = evt as InputActionEvnet;
            if (inputActionEvent._actionCode == Constants.IMKeyDefaultAction.punch)
            {
                // Punch always enters ActorAttack, and passes true, false as extra arguments only
                // when input is allowed and the next combo is enabled.
                if (SingletonGameObjectBase<InputController>.Instance._IsInputAllow && _owner.IsEnabledNextCombo())
                {
                    _owner.ChangeState(Constants.ObjectState.ActorAttack, true, false);
                }
                else
                {
                    _owner.ChangeState(Constants.ObjectState.ActorAttack);
                }
            }
            else
            {
                // Other actions enter ActorSkillAction only if SetUsingSkill accepts the code.
                // Either way the input event returns true.
                if (_owner.SetUsingSkill(inputActionEvent._actionCode))
                {
                    _owner.ChangeState(Constants.ObjectState.ActorSkillAction);
                }
            }


            return true;
        }

        return false;
    }
	#endregion
}

public class UserPlayerFishingState : UserPlayerStateBase
{
    protected int _fishCode;
    protected float _timeMin;
    protected float _timeMax;
    /// <summary>
    /// Seconds spent in the Loop phase, compared with _getItemTIme to end the wait.
    /// </summary>
    protected float _accumulateTime;
    /// <summary>
    /// Wait time drawn in Ready from the rod's min and max. It stays zero until the first draw,
    /// which keeps the gauge at 0.
    /// </summary>
    protected float _getItemTIme;
    protected int _getItemCode;
    /// <summary>
    /// Running totals of the rates, index-aligned with _listItem, so a draw in 1.._totalRate picks
    /// the first entry whose total reaches it.
    /// </summary>
    protected int _totalRate;
    protected List<int> _listRateCheck = new List<int>();
    protected List<int> _listItem = new List<int>();

    /// <summary>
    /// Phase cycle: Ready, Start, Loop, End, then back to Ready.
    /// </summary>
    public Constants.FishState _fishState { get; protected set; }

    #region c&d
    public UserPlayerFishingState(Player owner)
        : base(owner)
    {
    }
    #endregion

    #region Derived Method
    public override void Enter()
    {
        // 낚시 유지 체크 플래그 처리
        SingletonBase<FishingManager>.Instance._isFishStateAlive = true;
        SingletonBase<FishingManager>.Instance._fishProcess = true;
        // The 'value' column of row 800200003 is read as a float and then converted to int.
        SingletonBase<FishingManager>.Instance._maxLogCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800200003, "value"));
        
        // 낚시 알람처리
        SingletonBase<GameInfo>.Instance._userInfo.SetAlarm(0);   // 알람 숨기기

        // 탈것이 있다면 보이지 않게 처리(낚시중에는 탈것이 보이지 않음)
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[2] != null)
        {
            // Entries 2 and 3 of _HeroGameObjects are hidden here and shown again in Leave.
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[2].SetActive(false);
        }

        // 탈것이 탑승중이라면 보이지 않게 처리(낚시중에는 탈것이 보이지 않음)
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[3] != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[3].SetActive(false);
        }

        // 낚시 준비
        _fishState = Constants.FishState.Ready;
        // Starting in Ready makes the first Update check the item and draw a new catch.
        _accumulateTime = 0f;
        _owner._MoveController.Stop();

        // UI세팅
        SingletonBase<FishingManager>.Instance.ShowGaugeBar(false);
        // The camera goes to Fishing mode here and back to VillageFollowObject in Leave.
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.Fishing);

        // 낚시 애니메이션 로드
        LoadFishingAnimation();

        // 캐릭터 포지션 고정
        SetCharacterPosition();

        //HUD이벤트 숨기기,  village menu 숨기기
        HideUI();

        // Item 110720001 is looked up for the hero here and again in every Ready phase.
        ItemBase itemBase = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 110720001);

        // 처음 탈때 먹이 총량을 준다.
        if (itemBase != null)
        {
            SingletonBase<FishingManager>.Instance._maxBaitAmount = itemBase._Amount;               
        }
    }

    public override void Leave()
    {
        base.Leave();

        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.VillageFollowObject);

        // Leave reverses Enter: it detaches the rod, shows entries 2 and 3 again and recreates the
        // UI and input controllers that HideUI destroyed. It also restores the alarm and clears
        // _isFishStateAlive last.
        HeroActorPartsController partsController = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._PartsController as
            HeroActorPartsController;
        partsController.DetachFishRodParts();

        // 탈것이 있다면 보이도록 처리(낚시상태가 풀리면 탈것 보이기)
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[2] != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[2].SetActive(true);
        }

        // 탈것이 탑승중이라면 보이도록 처리(낚시중에는 탈것 보이지 않음)
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[3] != null)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._HeroGameObjects[3].SetActive(true);
        }

        // UI세팅
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = true;
        SingletonGameObjectBase<InterectionObjectSelecter>.Instance.UpdateSelecter();
        UIHUDEvent.Create();
        UIVillageMenu.Create();
        UIProperty.CallPropertyLock(false);

        SingletonGameObjectBase<InputController>.Instance.CreateUIInterection();

        SingletonGameObjectBase<InputController>.Instance.CreateMoveController();

        // 낚시상태가 플레이 셋팅
        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);

        // 낚시 기록 UI Close
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIFishingLog.GetDefaultName());

        // 낚시 알람처리
        SingletonBase<GameInfo>.Instance._userInfo.SetAlarm(1);   // 알람 복구
        SingletonGameObjectBase<AlertManager>.Instance.RefreshAll();

        // 낚시 알람 체크 플래그 처리
        SingletonBase<FishingManager>.Instance._isFishStateAlive = false;
    }

    public override void Update()
    {
        // Update does nothing while FishingManager._fishProcess is false; Enter sets it true.
        if (!SingletonBase<FishingManager>.Instance._fishProcess)
        {
            return;
        }
        // Bless info refreshes on every processed frame, whatever the phase.
        SingletonBase<FishingManager>.Instance.UpdateBlessInfo();

        // The gauge shows _accumulateTime / _getItemTIme, so 3 of 6 seconds gives 0.5. The zero
        // check avoids dividing before any wait has been drawn.
        if (_getItemTIme == 0f)
        {
            SingletonBase<FishingManager>.Instance.UpdateGaugeBar(0f);
        }
        else
        {
            SingletonBase<FishingManager>.Instance.UpdateGaugeBar(_accumulateTime / _getItemTIme);
        }

        if (_fishState == Constants.FishState.Ready)
        {
            ItemBase itemInfo = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 110720001);
            // Without the item, the owner returns to ActorIdle and a popup is shown.
            if (itemInfo == null)
            {
                _owner.ChangeState(Constants.ObjectState.ActorIdle);
                UISystemPopUp.Show(new SystemPopupInfo(920877003, null, UISystemPopUp.ButtonTextCode.OK), isAbsolute: false);
                return;
            }

            _fishState = Constants.FishState.Start;

            // For the "pc_archer_" prefix, NoBowPlay is used when the controller is an
            // ArcherAnimationController. The loop and end clips repeat this three-way choice.
            if (_owner._AnimationController._ClipNamePrefix == "pc_archer_")
            {
                ArcherAnimationController archerAnimationController = _owner._AnimationController as ArcherAnimationController;
                if (archerAnimationController == null)
                {
                    _owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_start_001.FastToString(), WrapMode.ClampForever, false);
                }
                else
                {
                    archerAnimationController.NoBowPlay(Constants.ActorCommonAniName.fishing_start_001.FastToString(), 1f, WrapMode.ClampForever, false);
                }
            }
            else
            {
                _owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_start_001.FastToString(), WrapMode.ClampForever, false);
            }

            // Bait use is requested through the fishing protocol and _isRecieveConsumeBait is
            // cleared. The reward at the End transition is requested only if that flag is true
            // again by then.
            ProtocolManager.Instance.fishingProtocol.RequestConsumeBait(itemInfo._ItemSequence);
            SingletonBase<FishingManager>.Instance.SetBaitAmount(itemInfo._Amount);
            SingletonBase<FishingManager>.Instance._isRecieveConsumeBait = false;

            SingletonBase<FishingManager>.Instance._blessInfo = SingletonGameObjectBase<BlessManager>.Instance.GetBlessInfo(BlessInfo.BlessType.FishingRod);

            // The rod code comes from the FishingRod bless buff. 330220001 and 330220002 map to
            // their own rods, while no bless or any other buff maps to 280110001.
            if (SingletonBase<FishingManager>.Instance._blessInfo == null)
            {
                _fishCode = 280110001;
                SingletonBase<FishingManager>.Instance.SetFishRodBuff(280110001);
            }
            else
            {
                switch (SingletonBase<FishingManager>.Instance._blessInfo._BuffCode)
                {
                    case 330220001:
                        _fishCode = 280110002;
                        SingletonBase<FishingManager>.Instance.SetFishRodBuff(280110002);
                        break;
                    case 330220002:
                        _fishCode = 280110003;
                        SingletonBase<FishingManager>.Instance.SetFishRodBuff(280110003);
                        break;
                    default:
                        _fishCode = 280110001;
                        SingletonBase<FishingManager>.Instance.SetFishRodBuff(280110001);
                        break;
                }
            }
            
            // 낚시대 생성
            HeroActorPartsController partsController = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._PartsController as
                HeroActorPartsController;
            // The rod object and the min and max wait times share _fishCode, so each rod has its
            // own timing and catch table.
            partsController.CreateFishRodObjectExistence(_fishCode, null, false);
            _timeMin = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_fishCode, "time_min");
            _timeMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_fishCode, "time_max");

            // 받을 아이템 랜덤하게 결정
            _totalRate = 0;
            // The item lists and total are rebuilt every cycle, so a bless change between cycles
            // takes effect.
            _listItem.Clear();
            _listRateCheck.Clear();

            // The 'fish' column alternates item code and rate. For example, "A,30,B,70" gives
            // _listItem [A,B], _listRateCheck [30,100] and _totalRate 100.
            string strData = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_fishCode, "fish");
            string[] arrayData = strData.Split(',');
            for (int i = 0; i < arrayData.Length; ++i)
            {
                if (i % 2 == 0)
                {
                    _listItem.Add(System.Convert.ToInt32(arrayData[i]));
                }
                else
                {
                    int rate = System.Convert.ToInt32(arrayData[i]);
                    _totalRate += rate;
                    _listRateCheck.Add(_totalRate);
                }
            }

            // The wait is drawn once per cycle; float Random.Range can return either bound.
            _getItemTIme = UnityEngine.Random.Range(_timeMin, _timeMax);
        }
        else if (_fishState == Constants.FishState.Start)
        {
            // Start holds until the start clip reports not playing, then shows the gauge and
            // switches to the looping clip.
            if(!_owner._AnimationController._IsPlaying)
            {
                _fishState = Constants.FishState.Loop;
                SingletonBase<FishingManager>.Instance.ShowGaugeBar(true);

                if (_owner._AnimationController._ClipNamePrefix == "pc_archer_")
                {
                    ArcherAnimationController archerAnimationController = _owner._AnimationController as ArcherAnimationController;
                    if (archerAnimationController == null)
                    {
                        _owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_loop_001.FastToString(), WrapMode.Loop, false);
                    }
                    else
                    {
                        archerAnimationController.NoBowPlay(Constants.ActorCommonAniName.fishing_loop_001.FastToString(), 1f, WrapMode.Loop, false);
                    }
                }
                else
                {
                    _owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_loop_001.FastToString(), WrapMode.Loop, false);
                }
            }
        }
        else if (_fishState == Constants.FishState.Loop)
        {
            _accumulateTime += Time.deltaTime;
            // Strictly greater: the catch ends on the first frame whose accumulated time passes
            // the drawn wait.
            if (_accumulateTime > _getItemTIme)
            {
                _fishState = Constants.FishState.End;
                SingletonBase<FishingManager>.Instance.ShowGaugeBar(false);

                if (_owner._AnimationController._ClipNamePrefix == "pc_archer_")
                {
                    ArcherAnimationController archerAnimationController = _owner._AnimationController as ArcherAnimationController;
                    if (archerAnimationController == null)
                    {
                        _owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_end_001.FastToString(), WrapMode.ClampForever, false);
                    }
                    else
                    {
                        archerAnimationController.NoBowPlay(Constants.ActorCommonAniName.fishing_end_001.FastToString(), 1f, WrapMode.ClampForever, false);
                    }
                }
                else
                {
                    _owner._AnimationController.Play(Constants.ActorCommonAniName.fishing_end_001.FastToString(), WrapMode.ClampForever, false);
                }

                // 낚시대의 레어리티의 대한 아이템 랜덤 획득
                int getRate = UnityEngine.Random.Range(1, _totalRate + 1);
                for (int i = 0; i < _listRateCheck.Count; ++i)
                {
                    if (getRate <= _listRateCheck[i])
                    {
                        _getItemCode = _listItem[i];
                        break;
                    }
                }

                // The flag is cleared after the request, so one bait reply yields at most one
                // reward request.
                if (SingletonBase<FishingManager>.Instance._isRecieveConsumeBait)
                {
                    ProtocolManager.Instance.fishingProtocol.RequestRewardItem(_getItemCode);
                    SingletonBase<FishingManager>.Instance._isRecieveConsumeBait = false;
                }
            }
        }
        else if (_fishState == Constants.FishState.End)
        {
            // 낚시 마무리 이벤트 끝나면 다시 처음부터 새로 시작
            if (!_owner._AnimationController._IsPlaying)
            {
                // After the end clip, the cycle restarts from Ready with a fresh item check, rod
                // choice and draw.
                _fishState = Constants.FishState.Ready;
                _accumulateTime = 0f;
            }
        }
    }

    protected void SetCharacterPosition()
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.localPosition = new Vector3(-0.003f, -0.0305f, -0.04f);
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.localEulerAngles = new Vector3(0f, 200f, 0f);
    }

    /// <summary>
    /// 낚시용 애니메이션을 로드합니다.
    /// </summary>
    protected void LoadFishingAnimation()
    {
        // Loads the start, loop and end clips for the hero's class, and for Wizard and Hammerlin
        // also hair clips when the controller has the matching type. Other class codes load
        // nothing.
        switch ((Constants.HeroClassCode)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode)
        {
            case Constants.HeroClassCode.Knight:
                _owner._AnimationController.LoadFishingAnimation("pc_knight_fishing_start_001", 567943);
                _owner._AnimationController.LoadFishingAnimation("pc_knight_fishing_loop_001", 567944);
                _owner._AnimationController.LoadFishingAnimation("pc_knight_fishing_end_001", 567945);
                break;
            case Constants.HeroClassCode.Archer:
                _owner._AnimationController.LoadFishingAnimation("pc_archer_fishing_start_001", 567940);
                _owner._AnimationController.LoadFishingAnimation("pc_archer_fishing_loop_001", 567941);
                _owner._AnimationController.LoadFishingAnimation("pc_archer_fishing_end_001", 567942);
                break;
            case Constants.HeroClassCode.Wizard:
                _owner._AnimationController.LoadFishingAnimation("pc_wizard_fishing_start_001", 567946);
                _owner._AnimationController.LoadFishingAnimation("pc_wizard_fishing_loop_001", 567947);
                _owner._AnimationController.LoadFishingAnimation("pc_wizard_fishing_end_001", 567948);
                WizardAnimationController wizardAnimationController = _owner._AnimationController as WizardAnimationController;
                if (wizardAnimationController)
                {
                    wizardAnimationController.LoadHairAnimation("hair_fishing_start_001", 567949);
                    wizardAnimationController.LoadHairAnimation("hair_fishing_loop_001", 567950);
                    wizardAnimationController.LoadHairAnimation("hair_fishing_end_001", 567951);
                }
                break;
            case Constants.HeroClassCode.Hammerlin:
                _owner._AnimationController.LoadFishingAnimation("pc_hammerlin_fishing_start_001", 568088);
                _owner._AnimationController.LoadFishingAnimation("pc_hammerlin_fishing_loop_001", 568089);
                _owner._AnimationController.LoadFishingAnimation("pc_hammerlin_fishing_end_001", 568090);
                HammerlinAnimationController hammerlinAnimationController = _owner._AnimationController as HammerlinAnimationController;
                if(hammerlinAnimationController)
                {
                    hammerlinAnimationController.LoadHairAnimation("hair_fishing_start_001", 568091);
                    hammerlinAnimationController.LoadHairAnimation("hair_fishing_loop_001", 568092);
                    hammerlinAnimationController.LoadHairAnimation("hair_fishing_end_001", 568093);
                }
                break;
        }
    }

    /// <summary>
    /// 낚시상태에서 숨겨지는 UI같은 것은 여기서 구현해 줍니다.
    /// </summary>
    protected void HideUI()
    {
        //  HUD 말풍선 표시 숨김
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._uiPlayerStateBar.IsVisible = false;
        
        // 마을 커맨드 메뉴 제거
        SingletonGameObjectBase<InputController>.Instance.DestroyUIInterection();
        // 탭 무브먼트 제거
        SingletonGameObjectBase<InputController>.Instance.DestroyMoveController();

        // 마을 커맨드 메뉴 숨김
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIVillageMenu.GetDefaultName());

        // HUD이벤트 UI 숨김
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIHUDEvent.GetDefaultName());

        // 우하단 인터렉션 숨김
        UIProperty.CallPropertyLock(true);

        // 낚시 누적 목록 비움
        SingletonBase<FishingManager>.Instance._listAccumulatedItemCode.Clear();

        // 낚시 기록 UI Close
        SingletonBase<FishingManager>.Instance.LogWindowOff();

        // HUD 얼럿 숨김기
        SingletonGameObjectBase<AlertManager>.Instance.Hide();
    }
	#endregion
}

public class UserPlayerMoveToPositionState : UserPlayerStateBase
{
    /// <summary>
    /// Optional speed for MoveToTargetPosition; zero or less uses the overload without a speed.
    /// </summary>
    protected float _speed;

    #region c&d
    public UserPlayerMoveToPositionState(Player owner)
        : base(owner)
    {
    }
    #endregion

    #region Derived Method
    public override void SetActionValue(params object[] args)
    {
        // Only the first argument is read, and it must be a boxed float for the cast to succeed.
        if (args.Length > 0)
        {
            _speed = (float)args[0];
        }
    }

    public override void Enter()
    {
        // 이동, 스킬 사용을 멈춘다
        _owner._MoveController.Stop();
        _owner._AnimationController.Play(Constants.ActorCommonAniName.run_001.ToString(), WrapMode.Loop);

        // Faces the target before moving, and passes the nav agent radius to the move controller.
        _owner.transform.LookAt(_owner._TargetPosition);

        if (_speed > 0)
        {
            _owner._MoveController.MoveToTargetPosition(_owner._TargetPosition, _owner._NavAgentController.radius, _speed);
        }
        else
        {
            _owner._MoveController.MoveToTargetPosition(_owner._TargetPosition, _owner._NavAgentController.radius);
        }
    }

    public override void Leave()
    {
        // Reset so a later entry without SetActionValue uses the overload without a speed.
        _speed = 0;
    }

    public override bool OnMessage(object senderObj, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {
            case CommonEventType.MoveEvent:
                {
                    MoveEvent moveEvent = evt as MoveEvent;
                    switch (moveEvent._moveEventType)
                    {
                        // A cancelled or completed move returns to ActorIdle; the event still
                        // returns false.
                        case MoveEventType.Cancel:
                        case MoveEventType.Complete:
                            _owner.ChangeState(Constants.ObjectState.ActorIdle);
                            break;
                    }
                }
                break;
        }
        return false;
    }
	#endregion
}
