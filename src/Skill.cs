/*
 * Base class for skills whose owner GameObject has a Player component. Init loads effect level,
 * buffs, cooldown, AI parameters and MP cost from the data table by skill code; the owner's state
 * machine then calls Enter once, Update every frame and Leave on exit. Enter spends MP, plays the
 * clip, starts the cooldown and opens a follow-up input window near the clip's end. Update
 * advances that window, changes state when the clip stops and counts down the hit freeze.
 * OnMessage turns input and animation events into the next state, camera shake, freeze length and
 * per-hit damage buffs.
 */
using System.Collections.Generic;
using UnityEngine;
using OBTARIX;
using System;

public class Skill
{

    /// <summary>
    /// Static, so it multiplies the total cooldown of every skill instance in SetTotalCoolTime.
    /// </summary>
    public static float _testRatio = 1f;
    public static float _TestDamageRatio = 1f;

    // 0이면 사용 가능. 초과 or 같다면 사용 불가
    public float _RemainCoolTime;
    /// <summary>
    /// Filled by SetTotalCoolTime: the table cooldown plus the clip length, then scaled by the
    /// owner's cooldown reduction.
    /// </summary>
    public float _TotalCoolTime;

    /// <summary>
    /// A template list: OnMessage clones it for each Attack event, so the damage fields filled per
    /// hit never change these entries.
    /// </summary>
    public List<BuffEvent> _BuffEvents = new List<BuffEvent>();

    // 이펙트가 재생되는 시간
    public float _SkillPlayTime
    {
        get;
        protected set;
    }

    // 실제 애니메이션 이름
    public string _AnimationFileName
    {
        // Enter plays this clip and GetSkillPlayTime measures it, so it must be set before either
        // runs.
        get;
        protected set;
    }

    // 고유 쿨타임
    public float _TableCoolTime
    {
        get;
        protected set;
    }

    // 스킬 사정거리
    public float _AiSkillUseRange
    {
        get;
        protected set;
    }

    // 스킬 딜레이
    public float _AiSkillDelay
    {
        get;
        protected set;
    }

    // 스킬 고유 코드
    public int _MyCode
    {
        get;
        protected set;
    }

    /// <summary>
    /// Raw MP cost from the table; _NeedMp applies the owner's reductions on every read.
    /// </summary>
    protected int _oriNeedMp;
    public int _NeedMp
    {
        get
        {
            if (_ownerRoot != null)
            {
                // Computed on each read: 50 raw MP with SkillMpCost 0.2 gives 50 × 0.8 = 40; any
                // status of 1 or more is capped to 1, which makes the skill free.
                float needDecreaseRatio = 1f - Mathf.Min(_ownerRoot._StatusRenewal.GetStatus(ObjectStatusType.SkillMpCost), 1f);
                if(SingletonGameObjectBase<FieldPlayManager>.Instance._IsNonNeedMp)
                {
                    needDecreaseRatio = 0;
                }
                float newMp = _oriNeedMp * needDecreaseRatio;
                // The cast truncates, so 33 × 0.7 = 23.1 becomes 23.
                return (int)newMp;
            }

            else
            {
                // Without an owning Player, the unreduced table cost is returned.
                return _oriNeedMp;
            }
        }
    }

    public UnityEngine.GameObject _owner
    {
        get;
        protected set;
    }

    public Player _ownerRoot
    {
        get;
        protected set;
    }

    // 이펙트 만들 때 필요한 변수
    protected int _effectLevel = 1;
    public int _EffectLevel { get { return _effectLevel; } }


    public bool _waitInputNextStepNoMP
    {
        get;
        protected set;
    }

    /// <summary>
    /// 추가적으로 파라미터가 있을 경우 상속받은 곳에서 오버라이딩
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="skillCode"></param>
    public virtual void Init(UnityEngine.GameObject owner, int skillCode)
    {
        _owner = owner;
        _MyCode = skillCode;
        _ownerRoot = _owner.GetComponent<Player>() ;
        SetEffectLevel();
        SetTableData();
        SetBuffInfo();
        SetNeedParameter();
        PrepareAssets(); // 스킬에서 사용하는 에셋 로드 (애니메이션 등)
        _waitInputNextStepNoMP = false;
    }

    public virtual void PrepareAssets()
    {
    }

    public virtual void PreLoadEffects()
    {

    }

    public void SetEffectLevel(int customCode = -1)
    {
        int myCode = _MyCode;
        // Only a positive custom code reads another row; 0 or the default -1 keeps this skill's
        // own code.
        if (customCode > 0)
            myCode = customCode;

        _effectLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(myCode, "effect_level");
    }

    protected void SetNeedParameter()
    {

        // The table value is unboxed as float, so it must be stored as one; the int cast then
        // drops the fraction, so 12.7 becomes 12.
        _oriNeedMp = (int)((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "need_mp_value"));
    }

    //
    // 스킬 정보 (Table 에서 읽어들인 데이터)
    // NotePad 에서 Skills.xml 열어서 찾으면 됨
    public virtual void SetTableData()
    {
        // Table 에 정의된 Buff_ 시작 칼럼의 이펙트 정보 목록을 얻어온다.
        // 따로 이펙트의 정보를 코드에서 정의할 필요가 없다.
        _BuffEvents = GameUtil.GetBuffs(_MyCode, _ownerRoot);

        _TableCoolTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "cooltime_value");

        string aiSkill = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "ai_skill");
        // The string needs at least seven '/'-separated fields; field 0 gives the delay and field
        // 2 the range, so "1.5/a/8/b/c/d/e" yields a delay of 1.5 and a range of 8.
        string[] aiSkillValue = aiSkill.Split('/');

        if (aiSkillValue.Length > 6)
        {
            _AiSkillDelay = Convert.ToSingle(aiSkillValue[0]);
            _AiSkillUseRange = Convert.ToSingle(aiSkillValue[2]);
        }
        else
        {
            // Shorter strings leave the AI with zero range and zero delay.
            _AiSkillUseRange = 0f;
            _AiSkillDelay = 0f;
        }
    }

    //
    // 스킬 정보 (Table 에 정의한 Buff)
    // ----
    // 스킬을 사용하면 생기는 버프 이펙트 목록
    // ----
    // 상속받은 클래스에서 상속하여 추가적으로 원하는 버프 이펙트가 있으면 추가해서 사용
    protected virtual void SetBuffInfo()
    {
        SetSourceType(_BuffEvents);
    }

    protected void SetSourceType(List<BuffEvent> evts)
    {
        for (int a = 0; a < evts.Count; ++a)
        {
            // Tags every loaded buff as coming from a skill before any copy is handed out.
            evts[a]._SourceType = BuffSourceType.Skill;
        }
    }



    #region UpdateMethods

    //
    // GameManager 에서 각 스킬에 맞게 호출하는 각종 Update 함수
    public void CoolTimeIconUpdate()
    {
        if (_RemainCoolTime > 0f)
        {
            // The upper clamp bound is the current value and the lower is 0, so 0.01 remaining
            // with a 0.016 frame lands on exactly 0 and never goes negative.
            _RemainCoolTime = Mathf.Clamp(_RemainCoolTime - Time.deltaTime, 0f, _RemainCoolTime);
        }
    }

    public virtual bool IsUseAble()
    {
        bool use = true;
        // A running cooldown always blocks use; only the MP check below can be waived.
        if (_RemainCoolTime > 0f)
        {
            use = false;
        }

        // If _CurrentMp is fractional, Convert.ToInt32 rounds it to the nearest integer with ties
        // to even before the compare, so 39.5 MP counts as 40.
        if (_NeedMp > Convert.ToInt32(_ownerRoot._CurrentMp))
        {
            use = false;
            // This flag overrides only the MP shortfall, not the cooldown.
            if (_waitInputNextStepNoMP)
            {
                use = true;
            }
        }
        return use;
    }

    /// <summary>
    /// 스킬마다 Projectile을 만들려면 오버라이딩해서 구현
    /// </summary>
    public virtual Projectile CreateProjectile()
    {
        return null;
    }

    public virtual void CreateEffectProjectile(ObjectBase obj)
    {

    }

    // 각 스킬마다 연타 입력을 받아서 처리할 때. 다음 스텝으로 넘어갈 수 있는지를 체크
    public void StartInputCheckForNextState(float minTime, float maxTime)
    {
        // Window times are compared against _elapsedTime, which only Leave sets back to zero.
        _isSkillInputCheck = true;
        _isSkillInputAllow = false;
        _allowMinTime = Mathf.Max(minTime, 0f); // 입력을 받기 시작하는 시간
        _allowMaxTime = Mathf.Max(maxTime, 0f); // 입력을 받는 시간의 한립
    }

    #endregion Update Methods

    public virtual void Reset()
    {
    }

    public virtual void Enter()
    {
        // Clears leftover effects and stops move input before MP is spent and the clip starts.
        CleanEffect();
        _ownerRoot.MoveInputProcess(null);  // 영웅캐릭 이동입력처리시 강제로 이동입력끔
        // MP 소모
        AddMp(-_NeedMp);

        // The cooldown below reads the clip length, so it is set after the clip starts playing.
        _ownerRoot._MoveController.Stop();
        // 애니메이션 재생
        _ownerRoot._AnimationController.Play(_AnimationFileName, _ownerRoot._AtkSpeed);

        // 쿨타임은 지금 안되도록
        SetCoolTime();

        // 캔슬가능시간 셋팅.
        float playTime = _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName) * (1 / _ownerRoot._AtkSpeed);
        // The clip length is divided by attack speed: a 1.2 s clip at speed 1.5 runs 0.8 s, so
        // input is accepted from 0.4 s to 0.8 s; a run shorter than 0.4 s clamps the start to 0,
        // so the window is open from the start.
        StartInputCheckForNextState(playTime - _skillInputAllowTime, playTime);
    }

    protected void AddMp(int deltaMp)
    {
        // Logs an error and changes nothing when there is no owning Player.
        if (_ownerRoot == null)
        {
            Debug.LogError("_ownerRoot is null");
            return;
        }
        // Puppet owners only gain or spend MP in asynchronous PvP scenes; elsewhere the call is
        // ignored.
        if (_ownerRoot.IsPuppet() && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.AsyncPvp)
        {
            // 비동기 pvp에서만 MP 상승 허용
            return;
        }

        _ownerRoot.AddMp(deltaMp);
    }

    //
    // 각 State 마다 Update
    public virtual void Update()
    {
        // Input is read first, so a choice made this frame already counts when the clip-end check
        // below picks the next state.
        CheckSKillInput();

        // 애니메이션이 끝나면 다음 idle 이나 run 상태로 변경되도록
        if (_ownerRoot._AnimationController._IsPlaying == false)
        {
            ChangeNextState();
        }

        // The freeze countdown runs even on the frame the state changes.
        UpdateStiff();
    }

    protected void ChangeNextState()
    {
        bool bAutoPlay = false;
        // Heroes in auto-play always return to the auto-play idle state and ignore the queued
        // follow-up.
        if (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType == AutoPlayType.Auto)
        {
            bAutoPlay = true;
        }

        // Both flag bits must be set in _ExistType; one alone does not force auto-play.
        if (GameUtil.IsMarked((int)_ownerRoot._ExistType, 16)
            &&
            GameUtil.IsMarked((int)_ownerRoot._ExistType, 256))
        {
            bAutoPlay = true;
        }

        if (bAutoPlay)
        {
            _ownerRoot.ChangeState(Constants.ObjectState.AutoPlayerIdle, true);
        }
        else
        {
            // Otherwise goes to the state queued in _nextStateID: idle by default, Attack from an
            // input event, or Run from movement.
            _ownerRoot.ChangeState(_nextStateID, true);
        }
    }

    protected void UpdateStiff()
    {
        if (_bStiff == true)
        {
            _stiffTime -= Time.deltaTime;

            // Reaching zero or below ends the freeze; with a 0.1 s freeze at 60 fps that happens
            // on about the sixth frame.
            if (_stiffTime <= 0f)
            {
                UnapplyStiff();
            }
        }
    }

    protected void CheckSKillInput()
    {
        // 입력에 대한 위치를 체크하여 다음 State 나 현재 State 가 유지된다
        if (_isSkillInputCheck)
        {
            _elapsedTime += Time.deltaTime;

            // With min 0.4 and max 0.8, input is allowed from 0.4 s; at 0.8 s the window closes
            // and checking stops. If min is not below max, both flags clear in the same frame, so
            // no input is ever taken.
            if (_elapsedTime >= _allowMinTime)
            {
                _isSkillInputAllow = true;
            }

            if (_elapsedTime >= _allowMaxTime)
            {
                _isSkillInputAllow = false;
                _isSkillInputCheck = false;
            }

            if (_ownerRoot.IsHero() && _isSkillInputAllow)
            {
                // Any stick input longer than 0.01 queues Run, replacing an Attack queued earlier
                // in the window; a later attack input can switch it back.
                if (SingletonGameObjectBase<InputController>.Instance.GetMovementDirection().sqrMagnitude > 0.0001f)
                {
                    _nextStateID = Constants.ObjectState.ActorRun;
                }
            }
        }
    }

    // 연타 입력이 가능한 시점
    protected bool _isSkillInputCheck = false;
    protected bool _isSkillInputAllow = false;
    /// <summary>
    /// How long before the clip end the follow-up window opens; Leave puts it back to 0.4.
    /// </summary>
    protected float _skillInputAllowTime = 0.4f;
    protected float _allowMaxTime = 0f;
    protected float _allowMinTime = 0f;
    protected float _elapsedTime = 0f;

    //
    // 대기 상태로 변경은 연타 입력이 없으면 ActorIdle, 연타 입력이 있으면 ActorAttack
    //
    protected Constants.ObjectState _nextStateID = Constants.ObjectState.ActorIdle;

    //
    // 각 State 마다 Leave
    public virtual void Leave()
    {
        // Puts every per-use field back to its default, so the next Enter starts with a closed
        // input window and idle as the next state.
        CleanEffect();

        // 무적 스킬이면 풀어주기
        _ownerRoot.SetSkillInvincible(false);

        _ownerRoot._MoveController.Stop();
        // -1 is the value that marks the owner as using no skill.
        _ownerRoot.SetUsingSkill(-1);
        _isSkillInputCheck = false;
        _isSkillInputAllow = false;
        _skillInputAllowTime = 0.4f;
        _allowMaxTime = 0f;
        _allowMinTime = 0f;
        _elapsedTime = 0f;
        _nextStateID = Constants.ObjectState.ActorIdle;
        _ownerRoot.MoveInputProcess(null); // 강제로 이동 끝 처리...
        SingletonGameObjectBase<InputController>.Instance._IsSwipeInput = false;
    }

    /// <summary>
    /// 스킬에 해당되는 이펙트 및 애니메이션 연출(게임 진행에 영향을 줄 수 있으므로) 및
    /// 버프 정보를 넘기기 위한 이벤트를 뿌림
    /// 각각의 이벤트는 이벤트를 받는 객체(ObjectBase)의 OnDamage 에 작용하게 된다.
    /// </summary>
    /// <param name="senderObj"></param>
    /// <param name="evt"></param>
    /// <returns></returns>
    public virtual bool OnMessage(object senderObj, BaseEvent evt)
    {
        // Returns true only for events this class acted on, so callers can tell whether the event
        // was handled.
        bool processed = false;

        if (evt != null)
        {
            switch (evt._commonEventType)
            {
                case CommonEventType.InputActionEvent:
                    //영웅이면서 대상이 로컬유저라면
                    if (_ownerRoot.IsHero())
                    {
                        InputActionEvnet actionEvt = evt as InputActionEvnet;
                        if (actionEvt != null)
                        {
                            // 각 스킬에서 정의한 ActionCode 인 경우를 체크
                            if (actionEvt._actionCode == 1 && _isSkillInputAllow)
                            {
                                // 다음에 MovingState로 들어갈지 Idle로 갈 지는 Update 에서 처리
                                _nextStateID = Constants.ObjectState.ActorAttack;
                                processed = true;
                            }
                        }
                    }
                    break;

                case CommonEventType.AnimationEvent:
                    AnimationEvent animationEvt = evt as AnimationEvent;
                    switch (animationEvt._AniEventType)
                    {
                        case AnimationEventType.Attack:
                            // Works on a clone each hit, so per-hit damage values never build up
                            // in the template list.
                            List<BuffEvent> cloneBuffs = GameUtil.CloneBuffList(_BuffEvents);
                            SetDamageValue(cloneBuffs);
                            SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(cloneBuffs);
                            processed = true;
                            break;
                        case AnimationEventType.SetShakeValue:
                            // 영상처럼 강 중 약 조정
                            if (animationEvt._KeyIndex == 0 )
                            {

                                _shakeCameraMode = Constants.ShakeCameraMode.Weak;
                            }
                            else if (animationEvt._KeyIndex == -1)
                            {
                                _shakeCameraMode = Constants.ShakeCameraMode.VeryWeak;
                            }
                            else if (animationEvt._KeyIndex == -2)
                            {
                                _shakeCameraMode = Constants.ShakeCameraMode.VeryWeak2;
                            }
                            else
                            {
                                _shakeCameraMode = Constants.ShakeCameraMode.Strong;
                            }

                            processed = true;
                            break;

                        case AnimationEventType.SetStiffTime:
                            // Sets both the reload value and the running countdown, so the next
                            // ApplyStiff freezes for exactly this long.
                            _stiffInitTime = animationEvt._KeyValue;
                            _stiffTime = _stiffInitTime;
                            processed = true;
                            break;

                        case AnimationEventType.OustTest:
                            // Defaults are applied only on the first such event; later events
                            // overwrite whatever values the last one left.
                            if (_oustInfo == null)
                            {
                                //default : 0.01f, 0.1f, 0.05f
                                _oustInfo = new float[] { 0.01f, 0.1f, 0.05f };
                            }

                            string keyName = animationEvt._KeyName;
                            string[] keyData = keyName.Split(',');
                            // Comma-separated values replace entries in order, and any past the
                            // third are dropped: "0.02,0.2" gives {0.02, 0.2, 0.05}.
                            for (int a = 0; a < keyData.Length; ++a)
                            {
                                if (a < _oustInfo.Length)
                                {
                                    _oustInfo[a] = Convert.ToSingle(keyData[a]);
                                }
                            }
                            processed = true;
                            break;
                    }
                    break;
            }
        }
        return processed;
    }

    //
    // 스킬 타격감 (이펙트 정지, 공격 대상 쉐이크 등)
    protected void PlayHittingSense(List<ObjectBase> hitTargetList = null, bool bUseStiffOnce = true, bool bUseShakeOnce = false)
    {
        // The camera shakes even when no targets were hit; the freeze needs a target list.
        ShakeCamera(bUseShakeOnce);

        if (hitTargetList != null)
        {
            ApplyStiff(hitTargetList, bUseStiffOnce);
        }
    }

    protected void ApplyStiff(List<ObjectBase> hitTargetList = null, bool bUseStiffOnce = true)
    {
        // Does nothing until a SetStiffTime event has supplied a positive duration, or after a
        // once-only freeze has used it up.
        if (_stiffInitTime <= 0f)
        {
            return;
        }

        AnimationState state = _ownerRoot._AnimationController._CurClip; ;
        if (state == null)
        {
            return;
        }

        _ownerRoot._MoveController.SetStiff(true);
        // The owner's real speed is saved only at the start of a freeze, so a second hit does not
        // save the already slowed 0.01.
        if (_bStiff == false)
        {
            _stiffOldAniSpeed = state.speed;
        }
        // 0.01 nearly halts the clip without setting it to zero.
        state.speed = 0.01f;

        if (_stiffTargetList == null)
        {
            _stiffTargetList = new List<Constants.StiffInfo>();
        }

        if (hitTargetList != null && hitTargetList.Count > 0)
        {
            for (int a = 0; a < hitTargetList.Count; ++a)
            {
                // Traps, stage objects, targets without an animation controller and targets
                // already frozen are all skipped.
                if (hitTargetList[a] as TrapBase != null)
                {
                    continue;
                }
                if (hitTargetList[a] as StageObjectBase != null)
                {
                    continue;
                }
                if (hitTargetList[a]._AnimationController == null)
                {
                    continue;
                }
                ObjectBase hitTarget = hitTargetList[a];
                if (_stiffTargetList.Exists(s => s._targetObj == hitTarget))
                {
                    continue;
                }
                AnimationState targetAniState = hitTargetList[a]._AnimationController._CurClip;
                if (targetAniState != null)
                {
                    Constants.StiffInfo info = new Constants.StiffInfo();
                    // Chasing targets are stopped and flagged, so UnapplyStiff can send them back
                    // to action selection afterwards.
                    if (hitTargetList[a]._CurrentStateKey == Constants.ObjectState.ActorChase ||
                         hitTargetList[a]._CurrentStateKey == Constants.ObjectState.ActorDetourChase)
                    {
                        hitTargetList[a]._MoveController.Stop();
                        info._prevMove = true;
                    }

                    info._targetObj = hitTargetList[a];
                    info._orgAniSpeed = targetAniState.speed;
                    _stiffTargetList.Add(info);
                    targetAniState.speed = 0.01f;
                }
            }
        }

        // This restarts the timer even when a freeze is already running; the owner's saved speed
        // and already frozen targets keep their speeds from the first freeze.
        _stiffTime = _stiffInitTime;
        _bStiff = true;
        if (bUseStiffOnce)
        {
            // Consumes the duration, so another ApplyStiff does nothing until the next
            // SetStiffTime event.
            _stiffInitTime = 0f;
        }
    }

    public void UnapplyStiff()
    {
        if (_bStiff == false)
        {
            return;
        }

        AnimationState state = _ownerRoot._AnimationController._CurClip;
        // Without a current owner clip this returns before clearing _bStiff, so UpdateStiff calls
        // it again on later frames.
        if (state == null)
        {
            return;
        }

        _ownerRoot._MoveController.SetStiff(false);
        // Restores the speed saved at the start of the freeze, not a fixed value.
        state.speed = _stiffOldAniSpeed;

        if (_stiffTargetList == null)
        {
            _stiffTargetList = new List<Constants.StiffInfo>();
        }

        if (_stiffTargetList.Count > 0)
        {
            for (int a = 0; a < _stiffTargetList.Count; ++a)
            {
                if (_stiffTargetList[a]._targetObj == null)
                {
                    continue;
                }

                if (_stiffTargetList[a]._targetObj as TrapBase != null)
                {
                    continue;
                }

                if (_stiffTargetList[a]._targetObj._AnimationController == null)
                {
                    continue;
                }

                AnimationState targetAniState = _stiffTargetList[a]._targetObj._AnimationController._CurClip;
                // Each target gets back the speed it had when it was first frozen.
                targetAniState.speed = _stiffTargetList[a]._orgAniSpeed;

                // Only targets that were chasing and are still alive are sent back to action
                // selection.
                if (_stiffTargetList[a]._prevMove && _stiffTargetList[a]._targetObj != null && _stiffTargetList[a]._targetObj._IsDie == false)
                {
                    _stiffTargetList[a]._targetObj.ChangeState(Constants.ObjectState.ActorNextActionThink, true);
                }
            }

            // Emptying the list lets the next freeze save fresh speeds for the same targets.
            _stiffTargetList.Clear();
        }

        // Reloads the countdown from the duration, which is 0 if the freeze was once-only.
        _stiffTime = _stiffInitTime;
        _bStiff = false;
    }

    public void ShakeCamera(bool bUseShakeOnce = false)
    {
        if(_ownerRoot != null)
        {
            // AI-controlled heroes never shake the camera.
            if( _ownerRoot.IsAIHero())
                return;
        }
        if (_shakeCameraMode == Constants.ShakeCameraMode.None)
        {
            return;
        }

        SingletonBase<CameraManager>.Instance._mainCamera.PlayShakeCamera(_shakeCameraMode);

        if (bUseShakeOnce)
        {
            // A one-shot shake clears the mode, so the next shake waits for a new SetShakeValue
            // event.
            _shakeCameraMode = Constants.ShakeCameraMode.None;
        }
    }

    protected void SetHighLightEffect(bool on)
    {
        if (SingletonGameObjectBase<InputController>.Instance.SkillBar != null)
        {
            SingletonGameObjectBase<InputController>.Instance.SkillBar.SetHighlight(_MyCode, on);
        }
    }

    public void SetDamageValue(List<BuffEvent> buffs, float ratio = 1f)
    {
        foreach (var buff in buffs)
        {
            SetDamageValue(buff, ratio);
            // Every buff is tagged as skill-sourced, including buffs that are not damage events.
            buff._SourceType = BuffSourceType.Skill;
        }
    }

    protected void SetDamageValue(BuffEvent buff, float ratio = 1f)
    {
        // Buffs that are not damage events pass through with their values unchanged.
        DamageEvent damage = buff as DamageEvent;
        if (damage != null)
        {
            // The ratio scales the buff value and both normal attack bounds but not the crit
            // fields; ratio 0.5 with a minimum attack of 100 sets the minimum to 50.
            damage._BuffValue *= ratio;
            damage._NormalAtkMin = _ownerRoot._MinNormalAtk * ratio ;
            damage._NormalAtkMax = _ownerRoot._MaxNormalAtk * ratio;
            damage._SkillAtkAddRatio = _ownerRoot._SkillAttackAddPercent;

            float skillDamage = GameUtil.GetSkillDamage(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _MyCode);
            damage._CriProbability = _ownerRoot._SkillCriProbability;
            damage._CriAtkAddRatio = _ownerRoot._SkillCriAtk;
        }
    }

    protected void SetCoolTime(float rate = 1f)
    {
        SetTotalCoolTime(rate);
        // The rate multiplies the computed total before it becomes the remaining time, so 0.5
        // starts a half-length cooldown.
        _RemainCoolTime = _TotalCoolTime;
    }

    // 상속받은 애들이 사용
    /// <summary>
    /// 각 스킬마다 연출 이펙트 삭제
    /// </summary>
    protected virtual void CleanEffect()
    {
    }

    public virtual void InputAction()
    {

    }

    public virtual void ManualUpdate()
    {

    }

    #region 스킬 겹치기 금지


    public virtual bool IsOverLap()
    {
        return false;
    }

    #endregion 스킬 겹치기 금지

    public void RefreshCoolTime()
    {
        if (_RemainCoolTime > 0f)
        {
            // 이 쿨타임 초기화 함수가 외부(보스 몬스터가 쓰는 skill planner)에서 호출되므로
            // 자신의 indi 버프가 반영되도록 한다.
            SetTotalCoolTime(1f);

            // Can only shorten a running cooldown: 8 s remaining with a new total of 6 s becomes
            // 6, while 3 s remaining stays 3.
            if (_RemainCoolTime > _TotalCoolTime)
            {
                _RemainCoolTime = _TotalCoolTime;
            }
        }
    }

    protected void SetTotalCoolTime(float rate)
    {
        // Also refreshes _SkillPlayTime as a side effect of computing the cooldown.
        _SkillPlayTime = GetSkillPlayTime();
        float DecreaseRatio = 1f - Mathf.Min(_ownerRoot._StatusRenewal.GetStatus(ObjectStatusType.SkillCoolTime), 1f);
        // A 10 s table value plus a 2 s clip with a 0.25 reduction gives 12 × 0.75 = 9 s; any
        // reduction of 1 or more gives a cooldown of 0.
        _TotalCoolTime = (_TableCoolTime + _SkillPlayTime) * DecreaseRatio * _testRatio;
        _TotalCoolTime *= rate;
    }

    /// <summary>
    /// 클립별로 쿨타임 다를 경우 함수 구현
    /// </summary>
    /// <returns></returns>
    protected virtual float GetSkillPlayTime()
    {
        if (_ownerRoot._AnimationController != null)
        {
            // The raw clip length, not divided by attack speed as the input window in Enter is.
            return _ownerRoot._AnimationController.GetClipPlayTime(_AnimationFileName);
        }

        return 0f;
    }

    public void UpdateTargetObject()
    {
        // #28678 공격대상은 auto 모드에서 변경
        // 나머지 모드에서는 maincamera 에서 UpdateNearestTarget 함수 호출
        if (_ownerRoot.IsHero() && SingletonBase<GameInfo>.Instance._autoPlayType != AutoPlayType.Auto)
        {
            return;
        }

        // The current target is kept until it is gone or dead; only then does a full 360° search
        // within the sight range run.
        if (_ownerRoot._TargetObject == null || _ownerRoot._TargetObject._IsDie)
        {
            _ownerRoot._TargetObject = GameUtil.SearchEnemy(_ownerRoot, _ownerRoot._NotifySight, 360f, false);
            if (_ownerRoot._TargetObject != null)
            {
                // Turns the owner to face the new target right away, before any attack runs.
                _ownerRoot.transform.LookAt(_ownerRoot._TargetObject.transform);
            }
        }
    }

    //
    // 스킬 준비 (몬스터가 빌드업 하는 문구)
    public void SkillReady()
    {
        int path = _ownerRoot.GetEffectPathKey("skill_ready");
        SimpleEffect readyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(path, "AssetBundleCacheNoDelete", _ownerRoot.transform, null);
        if (readyEffect != null)
        {
            // Reparenting under the effect manager keeps the effect in place instead of moving
            // with the owner, and it removes itself after one clip length.
            readyEffect.transform.parent = SingletonGameObjectBase<EffectManager>.Instance.transform;
            float clipPlayTime = readyEffect.GetClipLength();
            readyEffect.SelfDestroy(clipPlayTime);

            List<BuffEvent> readyBuffs = GameUtil.GetBuffs(_MyCode + 900, _ownerRoot);
            // Ready buffs come from another table row and go out only if the effect was created
            // and the row has buffs.
            if(readyBuffs != null && readyBuffs.Count > 0)
            {
                SetDamageValue(readyBuffs);
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(readyBuffs);
            }
        }
    }

    // 공격 시 쉐이크 카메라 사용?
    protected Constants.ShakeCameraMode _shakeCameraMode = Constants.ShakeCameraMode.None;

    // 히트시에 stiff로 설정할지?
    protected bool _bStiff = false;
    /// <summary>
    /// Counts down in UpdateStiff while a freeze runs.
    /// </summary>
    protected float _stiffTime = 0f;
    /// <summary>
    /// Freeze length from the last SetStiffTime event; 0 means ApplyStiff does nothing.
    /// </summary>
    protected float _stiffInitTime = 0f;
    /// <summary>
    /// The owner clip speed saved at the start of a freeze, which UnapplyStiff restores.
    /// </summary>
    protected float _stiffOldAniSpeed = 0f;
    /// <summary>
    /// Targets frozen by the current freeze, with their saved speeds; UnapplyStiff clears it.
    /// </summary>
    protected List<Constants.StiffInfo> _stiffTargetList = null;

    /// <summary>
    /// Three values, created with defaults by the first OustTest event and overwritten by later
    /// ones.
    /// </summary>
    protected float[] _oustInfo = null;

    protected bool _isOn = true;
}
