/*
 * Runs a round-based arena mode as a singleton. It moves through a state machine whose states are
 * registered on wake, and it keeps the current round's table row, countdown, score, reward and
 * kill counters. It spawns monsters at rotating spawn points and places special and heal balls at
 * shuffled points. InitInfinity must run first: it loads the round list, builds the HUD, reads
 * tables, places stage objects and creates the hero. After that, Update ticks the state machine
 * each frame, and the public spawn, kill, time and round methods change the shared counters.
 * NextRoundInfinity folds per-round values into totals and loads the next row.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModeInfinityManager : SingletonGameObjectBase<ModeInfinityManager>
{

    #region Variable
    /// <summary>
    /// Maps each ModeInfinityStateType to its state object; AddState fills it on wake and
    /// ChangeState switches between entries.
    /// </summary>
    private StateMachine<ModeInfinityStateType, Object> _stateMachine = new StateMachine<ModeInfinityStateType, Object>();
    /// <summary>
    /// One-shot callback stored by ChangeState and consumed by AfterAction.
    /// </summary>
    public System.Action _AfterAction = null;
    /// <summary>
    /// Counts coin wads picked up this drop; SpawnWad resets it and RootingHeroCoin compares it
    /// against the row's wad count.
    /// </summary>
    private int _CurWadCount = 0;
    /// <summary>
    /// Seconds accumulated toward the next main-monster spawn; SpawnMonster zeroes it after each
    /// spawn.
    /// </summary>
    private float _calDelay;
    /// <summary>
    /// Same accumulator for sub and elite monsters, kept apart so both spawn streams run on their
    /// own timers.
    /// </summary>
    private float _calSubDelay;
    /// <summary>
    /// Minimum seconds between two spawns from the same stream.
    /// </summary>
    private float _summonDelay = 0.3f;

    /// <summary>
    /// Spawn points read from the scene in InitSpawnPosition; _CurPosition indexes into it.
    /// </summary>
    private List<Vector3> _SpawnPosition = null;
    /// <summary>
    /// Index used before the latest re-roll, so SetSpawnPostion can avoid picking the same point
    /// twice in a row.
    /// </summary>
    private int _PrePosition;
    private int _CurPosition;

    public UIModeInfinityHUD _UIModeInfinityHUD = null;

    public int _HpPotionCount;
    public int _MpPotionCount;
    public int _PetSpawnCount;
    public int _FuryCount;
    public int _SkillCount;

    #region SpecialBall
    /// <summary>
    /// Seconds left until the next special ball, re-rolled between the min and max read in
    /// SetStageObjectSetup.
    /// </summary>
    private float _spawnTime;
    private float _ballSpawnTimeMin;
    private float _ballSpawnTimeMax;
    List<Transform> _healSpawnTrans = new List<Transform>();
    List<Transform> _specialSpawnTrans = new List<Transform>();
    /// <summary>
    /// Object code passed to SpawnObject for heal balls and exposed through _HealBallCode.
    /// </summary>
    readonly int _healBallCode = 790020002;
    readonly int _specialBallCode = 790020001;
    /// <summary>
    /// Balls currently on the field; spawn code checks it so two balls never share a point, and
    /// HandleBallObjects prunes it.
    /// </summary>
    List<SpecialObject> _balls = new List<SpecialObject>();
    #endregion

    #region Formula
    private float _MonHpIncreaseCorrect;
    private float _MonAtkIncreaseCorrect;
    private float _MonDefIncreaseCorrect;
    #endregion

    #region ArenaTable
    /// <summary>
    /// Round codes in play order, indexed by _CurRound; SetModeCode trims it to the max round.
    /// </summary>
    private List<int> _ModeInfinityStage = null;
    #endregion

    #region Stage_Objects
    private ArenaFireFloor _arenaFireFloor = null;

    #endregion
    #endregion

    #region constructor
    /// <summary>
    /// Resets state and round result, registers all states, then creates the empty table holder
    /// before anything reads _TableInfo. The jump wad count is read as a float and converted, so a
    /// fractional table value is rounded to an int.
    /// </summary>
    protected override void _Awake()
    {
        _CurStateType = ModeInfinityStateType.None;
        _roundResult = RoundResult.None;

        AddState();
        _TableInfo = new InfinityTableInfo();
        _JumpWadCount = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303012, "value"));
        _UIInfinityController = new UIInfinityController();
    }

    /// <summary>
    /// Registers one state object per ModeInfinityStateType plus a global state that the state
    /// machine runs alongside the current one.
    /// </summary>
    private void AddState()
    {
        _stateMachine.SetGlobalState(new ModeInfinityGlobalState());
        ModeInfinityState defaultState = null;

        defaultState = new ModeInfinityInitState();
        _stateMachine.AddState(ModeInfinityStateType.Init, defaultState);

        defaultState = new ModeInfinityWaitAssetNundleLoadedState();
        _stateMachine.AddState(ModeInfinityStateType.WaitAssetBundleLoaded, defaultState);

        defaultState = new ModeInfinityReadyState();
        _stateMachine.AddState(ModeInfinityStateType.Ready, defaultState);

        defaultState = new ModeInfinityStartState();
        _stateMachine.AddState(ModeInfinityStateType.Start, defaultState);

        defaultState = new ModeInfinityPlayState();
        _stateMachine.AddState(ModeInfinityStateType.Play, defaultState);

        defaultState = new ModeInfinityNextStageThinkState();
        _stateMachine.AddState(ModeInfinityStateType.NextStageThink, defaultState);

        defaultState = new ModeInfinityNextStageSetup();
        _stateMachine.AddState(ModeInfinityStateType.NextStageSetup, defaultState);

        defaultState = new ModeInfinityResultState();
        _stateMachine.AddState(ModeInfinityStateType.Result, defaultState);

        defaultState = new ModeInfinityTimeOverState();
        _stateMachine.AddState(ModeInfinityStateType.TimeOver, defaultState);

        defaultState = new ModeInfinityDeathState();
        _stateMachine.AddState(ModeInfinityStateType.Death, defaultState);

        defaultState = new ModeInfinityGameOverState();
        _stateMachine.AddState(ModeInfinityStateType.GameOver, defaultState);
    }
    #endregion

    #region Property
    public ModeInfinityStateType _PrevStateType { get; protected set; }
    public ModeInfinityStateType _CurStateType { get; protected set; }
    #endregion

    #region State
    /// <summary>
    /// A request for the state already current is ignored, together with its afterAction, so the
    /// stored callback is not overwritten. The previous type is recorded before the switch so
    /// states can inspect where they came from.
    /// </summary>
    public void ChangeState(ModeInfinityStateType stateType, System.Action afterAction = null)
    {
        if (_CurStateType != stateType)
        {
            _PrevStateType = _CurStateType;
            _CurStateType = stateType;
            _AfterAction = afterAction;
            _stateMachine.ChangeState(_CurStateType);
        }
    }
    /// <summary>
    /// Invokes the pending callback at most once and then clears it, so a second call does nothing.
    /// </summary>
    public void AfterAction()
    {
        if (_AfterAction != null)
        {
            _AfterAction();
        }
        _AfterAction = null;
    }
    #endregion

    #region Update
    /// <summary>
    /// While assets are locked, or the scene is not this mode, the state machine and ball pruning
    /// are skipped. The combo manager is still advanced every frame whenever it exists.
    /// </summary>
    void Update()
    {
        if (!SingletonGameObjectBase<OBTARIX.Assets>.Instance.IsLocked())
        {
            if (SceneManager.Instance._CurrentSceneType != SceneType.ModeInfinity)
            {
                return;
            }

            _stateMachine.Update();

            HandleBallObjects();
        }

        if (FieldPlayManager.Instance._ComboManager != null)
        {
            FieldPlayManager.Instance._ComboManager.ManualUpdate();
        }
    }

    /// <summary>
    /// Counts the round timer down by the frame delta; _CurTime may go below zero.
    /// </summary>
    public void UpdateTime()
    {
        _CurTime -= Time.deltaTime;
    }

    /// <summary>
    /// A zero or negative timeScale means the game is paused, so time does not drain and input is
    /// not processed. Under 10 seconds the count sound is requested on every call. Once time is
    /// negative the mode goes to TimeOver, and repeated calls are absorbed because ChangeState
    /// ignores the same state.
    /// </summary>
    public void TimeCheck()
    {
        if (Time.timeScale <= 0)
        {
            return;
        }

        UpdateTime();

        InputProcess();

        if (_UIModeInfinityHUD != null)
        {
            _UIModeInfinityHUD.SetTime(_CurTime);
        }

        if (_CurTime < 10.0f)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.effect_count);
        }

        if (_CurTime < 0)
        {
            ChangeState(ModeInfinityStateType.TimeOver);
        }
    }

    /// <summary>
    /// Only touches in the Swipe_Excute phase are forwarded to the input controller; other phases
    /// are ignored here.
    /// </summary>
    private void InputProcess()
    {
        if (TouchManager.Instance._touches != null && TouchManager.Instance._touches.Count > 0)
        {
            for (int i = 0; i < TouchManager.Instance._touches.Count; ++i)
            {
                TouchInfoPhase state = TouchManager.Instance._touches[i]._touchState;

                switch (TouchManager.Instance._touches[i]._touchState)
                {
                    case TouchInfoPhase.Swipe_Excute:
                        InputController.Instance.UpdateScreenTouchSwipe(TouchManager.Instance._touches[i]);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The fire floor may be null if the spawned object was not an ArenaFireFloor, so both calls
    /// are guarded.
    /// </summary>
    public void ArenaFloorAtkEnable(bool isAtk)
    {
        if (_arenaFireFloor != null)
        {
            if(isAtk)
            {
                _arenaFireFloor.OnAttack();
            }
            else
            {
                _arenaFireFloor.OffAttack();
            }
        }
    }

    /// <summary>
    /// Kills or removes only actors flagged ObserverToRevive that are also monsters or minions;
    /// other actors are untouched.
    /// </summary>
    public void ClearAllActor()
    {
        List<Actor> actors = ObjectManager.Instance.GetActorsList();
        // Walking from the end keeps the indices of unvisited entries valid if a removal shrinks
        // this list.
        for (int i = actors.Count - 1; i >= 0; i--)
        {
            if (GameUtil.IsMarked((int)actors[i]._ExistType, (int)Constants.ObjectExistType.ObserverToRevive))
            {
                if (GameUtil.IsMarked((int)actors[i]._ExistType, (int)Constants.ObjectExistType.Monster) || actors[i]._IsMinion)
                {
                    // Inactive actors cannot play a death, so they are unregistered and destroyed
                    // outright; active ones get zero HP and the die state unless they are already
                    // dying.
                    if (actors[i].gameObject.activeInHierarchy == false)
                    {
                        ObjectManager.Instance.RemoveObject(actors[i]._UniqueCode);
                        ResourceManager.Instance.DestroyObject(actors[i].gameObject);
                    }
                    else
                    {
                        actors[i].SetHp(0);
                        if (actors[i]._CurrentStateKey != Constants.ObjectState.ActorDie)
                        {
                            actors[i].ChangeState(Constants.ObjectState.ActorDie, true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts one picked-up wad. When the count reaches the row's wad count it resets and the HUD
    /// plays its collection effect; the exact equality means it fires once per full set.
    /// </summary>
    public void RootingHeroCoin()
    {
        ++_CurWadCount;
        if (_CurWadCount == _TableInfo._WadCount)
        {
            _CurWadCount = 0;
            _UIModeInfinityHUD.RunEffect(false, true);
        }
    }
    #endregion

    #region Prepare Assets
    /// <summary>
    /// Queues arena, common actor, pet and pet-skill assets for loading.
    /// </summary>
    public void PrepareAssets()
    {
        OBTARIX.Assets.Instance.PrepareArenaAssets();
        OBTARIX.Assets.Instance.PrepareCommonActorAssets();
        OBTARIX.Assets.Instance.PreparePetAssets();
        OBTARIX.Assets.Instance.PreparePetSkillAssets();
    }

    #endregion

    #region Round Processing
    public bool IsLastRound()
    {
        // This is true once _CurRound equals the last valid index of the stage list.
        if (_CurRound == _ModeInfinityStage.Count - 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Why the round ended: Death or TimeOver, with None while the round is still running.
    /// </summary>
    public enum RoundResult
    {
        None = 0,
        Death = 1,
        TimeOver = 2,
    }

    public RoundResult _roundResult { get; private set; }
    public void SetRoundResultState(RoundResult roundResultType)
    {
        _roundResult = roundResultType;
    }

    public UIInfinityController _UIInfinityController { get; private set; }

    #region TableInfo
    public InfinityTableInfo _TableInfo { get; private set; }

    /// <summary>
    /// Holds one round row from the data table; SetInfo overwrites every field, so values from the
    /// previous round never linger.
    /// </summary>
    public class InfinityTableInfo
    {
        public InfinityTableInfo()
        {

        }

        public int _MonsterCode { get; private set; }
        public int _MonsterLevel { get; private set; }
        public int _StartCount { get; private set; }
        public int _MaxCount { get; private set; }

        public int _SubMonsterCode { get; private set; }
        public int _SubMonsterLevel { get; private set; }
        public int _SubStartCount { get; private set; }
        public int _SubMaxCount { get; private set; }

        public int _EliteMonsterCode { get; private set; }
        public int _EliteMonsterLevel { get; private set; }
        public float _EliteMonsterRate { get; private set; }

        public int _RoundScore { get; private set; }
        public int _TimeLimit { get; private set; }
        public int _ClearScore { get; private set; }
        public int _WadCount { get; private set; }
        public int _JumpTime { get; private set; }
        public int _JumpRound { get; private set; }
        public int _RewardHeroCoin { get; private set; }
        public int _RewardExp { get; private set; }

        /// <summary>
        /// Reads each column of the given round code by name and converts it; the elite rate is
        /// kept as a float percentage.
        /// </summary>
        public void SetInfo(int roundCode)
        {
            _MonsterCode = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster1_code"));
            _MonsterLevel = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster1_level"));
            _StartCount = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster1_start_count"));
            _MaxCount = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster1_max_count"));

            _SubMonsterCode = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster2_code"));
            _SubMonsterLevel = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster2_level"));
            _SubStartCount = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster2_start_count"));
            _SubMaxCount = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "monster2_max_count"));

            _EliteMonsterCode = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "elite_monster_code"));
            _EliteMonsterLevel = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "elite_monster_level"));
            _EliteMonsterRate = System.Convert.ToSingle(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "elite_monster_rate"));

            _RoundScore = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "round_score"));
            _TimeLimit = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "time_limit"));
            _ClearScore = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "clear_score"));
            _WadCount = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "wad_count"));
            _JumpTime = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "jump_time"));
            _JumpRound = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "jump_round"));
            _RewardHeroCoin = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "reward_herocoin"));
            _RewardExp = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "reward_exp"));
        }
    }
    #endregion

    #region JumpValue
    public int _JumpFromRound { get; private set; }
    public int _JumpToRound { get; private set; }
    /// <summary>
    /// Number of wads dropped when a jump is active, read once on wake instead of from the round
    /// row.
    /// </summary>
    private int _JumpWadCount;
    public bool _IsJump { get; private set; }

    public void ResetJump()
    {
        _JumpFromRound = 0;
        _JumpToRound = 0;
        _IsJump = false;
    }

    /// <summary>
    /// Records the round being jumped from as the current round; NextRoundInfinity then moves
    /// straight to jumpToRound, and CalculateJumpReward credits the rounds between the two.
    /// </summary>
    public void SetJumpValue(int jumpToRound, bool isJump)
    {
        _JumpFromRound = _CurRound;
        _JumpToRound = jumpToRound;
        _IsJump = isJump;
    }
    #endregion

    #region Round
    public int _StartExp { get; private set; }
    public int _StartLevel { get; private set; }
    public int _CurRound { get; private set; }
    public float _CurTime { get; private set; }
    /// <summary>
    /// Float because the per-kill score is a fractional share; it is truncated when added into
    /// _TotalScore.
    /// </summary>
    public float _CurRoundScore { get; private set; }
    public int _TotalScore { get; private set; }
    public int _CreateMonsterCount { get; private set; }
    public int _MonsterKillCount { get; private set; }
    public int _CreateSubMonsterCount { get; private set; }
    public int _SubMonsterKillCount { get; private set; }
    public int _TotalMonsterKillCount { get; private set; }

    public int _CurRoundRewardHeroCoin { get; private set; }
    public int _TotalRewardHeroCoin { get; private set; }
    public int _CurRoundRewardExp { get; private set; }
    public int _TotalRewardExp { get; private set; }

    public bool _IsFirstRound { get; private set; }
    /// <summary>
    /// True only at round index 0 or 1, while the first-round flag is set and the controller's
    /// start round is above 1. For example, start round 5 at _CurRound 1 gives true, and start
    /// round 1 gives false.
    /// </summary>
    public bool _IsFirstRoundJump
    {
        get
        {
            if (_CurRound <= 1 && _IsFirstRound == true && _UIInfinityController._StartRound > 1)
            {
                return true;
            }
            return false;
        }
    }

    public int _MaxRound { get; private set; }
    public float _MonAtkMinMaxCorrect { get; private set; }

    public int _HealBallCode
    {
        get
        {
            return _healBallCode;
        }
    }

    public int _GetHealBallCount { get; private set; }
    public int _GetSpecialObjectCount { get; private set; }
    public int _TotalPlayTime { get; private set; }

    public void SetFirstRound(bool isFirstRound)
    {
        _IsFirstRound = isFirstRound;
    }

    /// <summary>
    /// Adds the row's full round score on top of whatever the kills have already earned.
    /// </summary>
    public void AddCurrentRoundScore()
    {
        _CurRoundScore += _TableInfo._RoundScore;
    }
    #endregion

    #region Init
    /// <summary>
    /// Order matters: the round list must exist before a row is loaded, and the HUD must exist
    /// before limit times are set. The stage must be set up before the hero's callback uses spawn
    /// points. Hero creation takes a callback that builds controls, applies the pending AfterAction
    /// and finally runs completeAction.
    /// </summary>
    public void InitInfinity(System.Action completeAction = null)
    {
        SetFirstRound(true);
        _GetHealBallCount = 0;
        _GetSpecialObjectCount = 0;

        SetModeCode();
        InitUI();
        SetNewRoundTableCode();
        InitLimitTime();
        InitSpawnPosition();
        SetMonsterFormula();
        SetStageObjectSetup();
        SetStartCharacterLevel();

        EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();
        GameUtil.ContAngle(Vector3.zero, Vector3.zero);

        SingletonBase<CameraManager>.Instance.Initialize();

        CharacterManager.Instance._Hero.CreateActor(new Vector3(0f, 0f, 0f), Quaternion.identity, () =>
        {
            UIPotionSlot.Create();

            SettingCamera();
            InputController.Instance.CreateInputButtons();
            InputController.Instance.CreateMoveController();

            // Picks the starting spawn point; SetSpawnPostion re-rolls it on the first spawn
            // because the counts are then zero.
            _CurPosition = Random.Range(0, _SpawnPosition.Count + 1);

            AfterAction();

            CharacterManager.Instance._Hero._ActorRoot.SetPartsControllerCompletedAction(() =>
            {
                UIBtnAutoBattle.Create(CharacterManager.Instance._Hero._ActorRoot);
            });

            if (completeAction != null)
            {
                completeAction();
            }
        });

        // The row loaded for index 0 is credited as cleared and then rolled into the totals by
        // NextRoundInfinity, which moves play on to index 1 unless a jump is set.
        _CurRoundScore += _TableInfo._ClearScore;
        _CurRoundRewardHeroCoin += _TableInfo._RewardHeroCoin;
        _TotalRewardExp = _CurRoundRewardExp = _TableInfo._RewardExp;

        NextRoundInfinity();
    }

    /// <summary>
    /// Adds this round's coin and truncated score into the totals and zeroes them. Experience is
    /// replaced, not summed, so the total holds the latest round's value. Both kill counts are
    /// added into the total kill count and the spawn counters reset. The round index then advances
    /// by one or to the jump target, and the new row, timer and HUD round display are refreshed.
    /// </summary>
    public void NextRoundInfinity()
    {
        _TotalRewardHeroCoin += _CurRoundRewardHeroCoin;
        _CurRoundRewardHeroCoin = 0;

        _TotalScore += (int)_CurRoundScore;
        _CurRoundScore = 0;

        _TotalRewardExp = _CurRoundRewardExp;
        _CurRoundRewardExp = 0;

        _CreateMonsterCount = 0;
        _CreateSubMonsterCount = 0;

        _TotalMonsterKillCount += _MonsterKillCount;
        _MonsterKillCount = 0;
        _TotalMonsterKillCount += _SubMonsterKillCount;
        _SubMonsterKillCount = 0;

        if (_IsJump == true)
        {
            _CurRound = _JumpToRound;
        }
        else
        {
            ++_CurRound;
        }

        SetNewRoundTableCode();
        InitLimitTime();

        _UIModeInfinityHUD.SetRound();
        _UIModeInfinityHUD.RunTimeUpEffect();
    }

    /// <summary>
    /// Loads the row at _CurRound and starts its timer at the row's time limit.
    /// </summary>
    private void SetNewRoundTableCode()
    {
        _TableInfo.SetInfo(_ModeInfinityStage[_CurRound]);
        _CurTime = _TableInfo._TimeLimit;
    }

    /// <summary>
    /// Fetches the mode's round codes and takes the "round" value of the row marked round_max == 1.
    /// If several rows are marked, the last one wins; if none is marked, the value is 0. Entries
    /// whose list index is above that value are dropped, so a max of 30 keeps indices 0 through 30.
    /// The result becomes both _MaxRound and the stage list.
    /// </summary>
    private void SetModeCode()
    {
        List<int> infinityTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeInfiniteRound), 11);

        int maxRoundCode = 0;
        for (int i = 0; i < infinityTable.Count; i++)
        {
            if (System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(infinityTable[i], "round_max")) == 1)
            {
                maxRoundCode = System.Convert.ToInt32(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(infinityTable[i], "round"));
            }
        }

        for (int i = infinityTable.Count - 1; i >= 0; --i)
        {
            if (i > maxRoundCode)
            {
                infinityTable.RemoveAt(i);
            }
        }
        _MaxRound = maxRoundCode;
        _ModeInfinityStage = infinityTable;
    }

    /// <summary>
    /// Creates the HUD and hides the combo UI. Enter then marks setup as done so OnAppPause starts
    /// forwarding pauses. The InitLimitTime here runs before any row is loaded, so it uses whatever
    /// _TableInfo currently holds.
    /// </summary>
    private void InitUI()
    {
        _UIModeInfinityHUD = UIModeInfinityHUD.Create(this, ModeInfoManager.ModeType.Infinity);

        InitLimitTime();

        UICtnCombo ui = UICtnCombo.Create();
        if (ui != null)
        {
            ui.IsVisible = false;
        }

        Enter();
    }

    /// <summary>
    /// Pushes the jump and limit times to the HUD and resets the countdown to the full limit.
    /// </summary>
    private void InitLimitTime()
    {
        _UIModeInfinityHUD.SetSkipAndLimitTime(_TableInfo._JumpTime, _TableInfo._TimeLimit);
        _UIModeInfinityHUD.InitTime(_TableInfo._TimeLimit);
        _CurTime = _TableInfo._TimeLimit;
    }

    /// <summary>
    /// Uses the children of the MonsterSpawnPosition scene object in child order. Without that
    /// object, four fixed points mirrored on x and z are used.
    /// </summary>
    private void InitSpawnPosition()
    {
        _SpawnPosition = new List<Vector3>();
        GameObject go = GameObject.Find("MonsterSpawnPosition");

        if(go != null)
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                _SpawnPosition.Add(go.transform.GetChild(i).localPosition);
            }
        }
        else
        {
            _SpawnPosition.Add(new Vector3(-0.1101f, 0.008f, -0.175f));
            _SpawnPosition.Add(new Vector3(0.1101f, 0.008f, -0.175f));
            _SpawnPosition.Add(new Vector3(-0.1101f, 0.008f, 0.175f));
            _SpawnPosition.Add(new Vector3(0.1101f, 0.008f, 0.175f));
        }
    }

    /// <summary>
    /// Reads four formula values from consecutive table codes. The attack min-max value is scaled
    /// by 0.01, so 15 becomes 0.15.
    /// </summary>
    private void SetMonsterFormula()
    {
        int tableCode = 800110000;
        _MonHpIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode + 1, "value");
        _MonAtkIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode + 2, "value");
        _MonAtkMinMaxCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode + 3, "value") * 0.01f;
        _MonDefIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(tableCode + 4, "value");
    }

    /// <summary>
    /// Spawns the fire floor and seeds the first special-ball timer. It then collects heal and
    /// special spawn points by name under BallSpawnPosition, which must exist in the scene because
    /// its transform is used without a check.
    /// </summary>
    private void SetStageObjectSetup()
    {
        _arenaFireFloor = ObjectManager.Instance.SpawnObject(0, 452010102, Vector3.zero, Quaternion.identity) as ArenaFireFloor;

        _ballSpawnTimeMin = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303003, "value");
        _ballSpawnTimeMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303004, "value");

        SetSpawnTime();

        GameObject spawnPos = GameObject.Find("BallSpawnPosition");
        GameUtil.FindTransformsByName(spawnPos.transform, "healSpawnPosition", _healSpawnTrans);
        GameUtil.FindTransformsByName(spawnPos.transform, "specialSpawnPosition", _specialSpawnTrans);
    }

    /// <summary>
    /// Snapshots the hero's level and experience as they were when the mode started.
    /// </summary>
    private void SetStartCharacterLevel()
    {
        _StartLevel = CharacterManager.Instance._Hero._Info._Levels[(int)Constants.CharacterGrowthType.Level]._Value;
        _StartExp = CharacterManager.Instance._Hero._Info._Exps[(int)Constants.CharacterGrowthType.Level];
    }

    #endregion
    #endregion

    #region Stage
    /// <summary>
    /// Position of the latest kill, where SpawnWad drops coins.
    /// </summary>
    private Vector3 _killedPos = Vector3.zero;

    #region SpecialBall
    public void SetSpawnTime()
    {
        _spawnTime = Random.Range(_ballSpawnTimeMin, _ballSpawnTimeMax);
    }

    /// <summary>
    /// Drops entries that are destroyed (Unity objects compare equal to null) or marked used,
    /// iterating from the end so removals don't skip entries.
    /// </summary>
    public void HandleBallObjects()
    {
        for (int i = _balls.Count - 1; i >= 0; i--)
        {
            if (_balls[i] == null || _balls[i]._IsUsed)
            {
                _balls.Remove(_balls[i]);
            }
        }
    }
    /// <summary>
    /// When the countdown reaches zero, the timer is re-rolled first, so it resets even if no point
    /// is free. The spawn points are then shuffled by repeatedly taking a random remaining element,
    /// and one ball goes to the first point without a ball. At most one ball is placed per trigger.
    /// </summary>
    public void UpdateSpawnSpecialBall()
    {
        if (_spawnTime > 0)
        {
            _spawnTime -= Time.deltaTime;
        }

        if (_spawnTime <= 0)
        {
            SetSpawnTime();

            List<Transform> list = new List<Transform>();
            for (int i = 0; i < _specialSpawnTrans.Count; i++)
            {
                list.Add(_specialSpawnTrans[i]);
            }

            _specialSpawnTrans.Clear();
            while (list.Count > 0)
            {
                int randNum = Random.Range(0, list.Count);
                _specialSpawnTrans.Add(list[randNum]);
                list.RemoveAt(randNum);
            }

            for (int i = 0; i < _specialSpawnTrans.Count; i++)
            {
                bool isSpawn = true;
                for (int j = 0; j < _balls.Count; j++)
                {
                    // Vector3 equality in Unity is approximate, so points within a tiny distance
                    // count as occupied.
                    if (_balls[j].transform.position == _specialSpawnTrans[i].position)
                    {
                        isSpawn = false;
                        break;
                    }
                }

                if (isSpawn == true)
                {
                    UINotice ui = UINotice.Create(false);
                    ui.ShowNotice(UINotice.NoticeMent.ArenaBuff);

                    UIContainerRoot.PlayUISound(UIConstants.UISound.effect_buff);
                    SpecialObject ball = ObjectManager.Instance.SpawnObject(0, _specialBallCode, _specialSpawnTrans[i].position, Quaternion.identity) as SpecialObject;
                    // When applied, the notice is red if any cloned buff on the object is not
                    // beneficial, otherwise green; the buff is then shown on the state bar and the
                    // pickup counted.
                    ball.AttachApplyAction((applyObj, playerCode) =>
                    {
                        bool isNegative = false;
                        var buffCodeList = GameUtil.CloneBuffList(applyObj._BuffEvents);
                        for (int j=0; j < buffCodeList.Count; ++j)
                        {
                            if (Buff.IsBeneficialBuff(buffCodeList[j]._BuffCode) == false)
                            {
                                isNegative = true;
                                break;
                            }
                        }
                        UIModeNotice.NoticeType noticeType = isNegative ? UIModeNotice.NoticeType.PlayerBuffRed : UIModeNotice.NoticeType.PlayerBuffGreen;

                        UIModeNotice.Create(noticeType, 1f, null, applyObj._BuffCode);
                        UIPlayerStateBar.CallAddModeBuff(applyObj._BuffCode);
                        ++_GetSpecialObjectCount;
                    });
                    _balls.Add(ball);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same shuffle and first-free-point rule as the special ball, but with no timer, notice or
    /// sound; nothing spawns when every point is taken.
    /// </summary>
    public void SpawnHealBall()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < _healSpawnTrans.Count; i++)
        {
            list.Add(_healSpawnTrans[i]);
        }

        _healSpawnTrans.Clear();
        while (list.Count > 0)
        {
            int randNum = Random.Range(0, list.Count);
            _healSpawnTrans.Add(list[randNum]);
            list.RemoveAt(randNum);
        }

        for (int i = 0; i < _healSpawnTrans.Count; i++)
        {
            bool isSpawn = true;
            for (int j = 0; j < _balls.Count; j++)
            {
                if (_balls[j].transform.localPosition == _healSpawnTrans[i].position)
                {
                    isSpawn = false;
                    break;
                }
            }

            if (isSpawn == true)
            {
                _balls.Add(ObjectManager.Instance.SpawnObject(
                    0, _healBallCode, _healSpawnTrans[i].position, Quaternion.identity) as SpecialObject);
                break;
            }
        }
    }

    public void GetHealBall()
    {
        ++_GetHealBallCount;
    }
    #endregion

    /// <summary>
    /// Zero or negative amounts are ignored, so the total never decreases.
    /// </summary>
    public void AddTotalPlayTime(int addTime)
    {
        if(addTime > 0)
        {
            _TotalPlayTime += addTime;
        }
    }

    /// <summary>
    /// Adds the elapsed seconds of this round to the play time. With a 60 second limit and 42.7
    /// left, 60 - 42 adds 18; at -0.3 left the cast gives 0, so the full 60 is added.
    /// </summary>
    public void AddTimeBonusScore()
    {
        AddTotalPlayTime(_TableInfo._TimeLimit - (int)_CurTime);
    }

    /// <summary>
    /// Credits the clear score and coin reward and replaces the experience reward, then drops the
    /// coin split into wads at the last kill. The per-wad amount uses integer division: 100 coins
    /// over 3 wads gives 33 each, and the remainder is not dropped. A jump uses the wad count read
    /// on wake.
    /// </summary>
    public void SpawnWad()
    {
        _CurWadCount = 0;
        _CurRoundScore += _TableInfo._ClearScore;
        _CurRoundRewardHeroCoin += _TableInfo._RewardHeroCoin;
        _CurRoundRewardExp = _TableInfo._RewardExp;

        if (_IsJump)
        {
            SingletonGameObjectBase<ItemDropManager>.Instance.DropWad(_killedPos, _CurRoundRewardHeroCoin / _JumpWadCount, _JumpWadCount);
        }
        else
        {
            SingletonGameObjectBase<ItemDropManager>.Instance.DropWad(_killedPos, _CurRoundRewardHeroCoin / _TableInfo._WadCount, _TableInfo._WadCount);
        }
    }

    /// <summary>
    /// Unloads the previous zone's dynamic assets first, then queues the main monster and, when
    /// their codes are positive, the sub and elite monsters. completeAction fires only after the
    /// new zone assets have loaded.
    /// </summary>
    public void AwakeMonster(System.Action completeAction)
    {
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.UnloadDynamicStageZoneAssets(() =>
        {
            ResourceManager.Instance.UnloadUnusedAssets();

            OBTARIX.Assets.Instance.PrepareDynamicMonsterAssets(_TableInfo._MonsterCode);
            if (_TableInfo._SubMonsterCode > 0)
            {
                OBTARIX.Assets.Instance.PrepareDynamicMonsterAssets(_TableInfo._SubMonsterCode);
            }
            if (_TableInfo._EliteMonsterCode > 0)
            {
                OBTARIX.Assets.Instance.PrepareDynamicMonsterAssets(_TableInfo._EliteMonsterCode);
            }
            OBTARIX.Assets.Instance.LoadDynamicStageZoneAssets(completeAction);
        });
    }

    /// <summary>
    /// Every fifth combined spawn, including the very first when both counts are zero, moves to a
    /// random point different from the previous one. The retry loop depends on there being at least
    /// two spawn points.
    /// </summary>
    private void SetSpawnPostion()
    {
        if ((_CreateMonsterCount + _CreateSubMonsterCount) % 5 == 0)
        {
            _PrePosition = _CurPosition;
            _CurPosition = Random.Range(0, _SpawnPosition.Count);
            while (_CurPosition == _PrePosition)
            {
                _CurPosition = Random.Range(0, _SpawnPosition.Count);
            }
        }
    }

    /// <summary>
    /// Spawns at most one main monster per call, once more than 0.3 seconds have accumulated; the
    /// accumulator resets to zero, so any overshoot is discarded. The tiny x and z jitter keeps
    /// monsters from sharing an exact position.
    /// </summary>
    public void SpawnMonster()
    {
        _calDelay += Time.deltaTime;
        if (_calDelay > _summonDelay)
        {
            SetSpawnPostion();

            SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0,
                   _TableInfo._MonsterCode,
                   _SpawnPosition[_CurPosition] + new Vector3(Random.Range(-0.00001f, 0.00001f), 0f, Random.Range(-0.00001f, 0.00001f)),
                   Quaternion.identity, 0, true);

            ++_CreateMonsterCount;

            // The trumpet plays only for the first main monster of a round, because
            // NextRoundInfinity zeroes the count.
            if (_CreateMonsterCount == 1)
            {
                UIContainerRoot.PlayUISound(UIConstants.UISound.effect_trumpet);
            }
            _calDelay = 0f;

        }
    }

    public void SpawnSubMonster()
    {
        _calSubDelay += Time.deltaTime;
        if (_calSubDelay > _summonDelay)
        {
            SetSpawnPostion();

            // The elite rate acts as a percentage: with rate 20, rolls above 20 (about 80%) spawn
            // the sub monster and the rest spawn the elite.
            if (_TableInfo._EliteMonsterRate < Random.Range(0f, 100f))
            {
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0,
                        _TableInfo._SubMonsterCode,
                        _SpawnPosition[_CurPosition] + new Vector3(Random.Range(-0.00001f, 0.00001f), 0f, Random.Range(-0.00001f, 0.00001f)),
                        Quaternion.identity, true);
            }
            else
            {
                SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0,
                        _TableInfo._EliteMonsterCode,
                        _SpawnPosition[_CurPosition] + new Vector3(Random.Range(-0.00001f, 0.00001f), 0f, Random.Range(-0.00001f, 0.00001f)),
                        Quaternion.identity, true);
            }

            ++_CreateSubMonsterCount;

            _calSubDelay = 0f;
        }
    }

    /// <summary>
    /// Any code other than the main monster, including elites, counts as a sub kill. The round
    /// score is recomputed from scratch as an equal share per kill: 1000 points over 8 + 2 max
    /// monsters gives 100 per kill, so 3 kills set it to 300. This replaces any score added earlier
    /// in the round.
    /// </summary>
    public void UpdateKillMonsterCount(int monsterCode, Vector3 killedPos)
    {
        if (_TableInfo._MonsterCode == monsterCode)
        {
            ++_MonsterKillCount;
        }
        else
        {
            ++_SubMonsterKillCount;
        }

        _killedPos = killedPos;
        _CurRoundScore = (float)_TableInfo._RoundScore / (_TableInfo._MaxCount + _TableInfo._SubMaxCount) * (_MonsterKillCount + _SubMonsterKillCount);
        _UIModeInfinityHUD.RunEffect(true);
    }

    /// <summary>
    /// Switches the main camera to follow the field object and sets its shake options.
    /// </summary>
    public void SettingCamera()
    {
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(
            Constants.CameraModeState.FieldFollowObject);
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
    }

    #region Step
    /// <summary>
    /// Stays false until Enter runs at the end of InitUI; OnAppPause does nothing before then.
    /// </summary>
    private bool _isStepEnd = false;

    public void Enter()
    {
        _isStepEnd = true;
    }

    public void CreateCurrentRoundUI(int round, Constants.ModeUIType uiType)
    {
        UIModeRound.Create(round, uiType);
    }

    public void CreateUIModeResultInfinity()
    {
        UIModeResultInfinity.Create();
    }

    public void CreateUIModeGameOverTxt(int txtCode)
    {
        UIModeGameOverTxt.Create(txtCode, Constants.ModeUIType.ModeInfinity);
    }

    public void CreateUIModeGameOver()
    {
        UIModeGameOver.Create(Constants.ModeUIType.ModeInfinity);
    }
    #endregion

    
    /// <summary>
    /// Forwards the app pause flag to the HUD's option handler, but only once setup has finished
    /// and the HUD is active in the hierarchy.
    /// </summary>
    public void OnAppPause(bool pauseStatus)
    {
        if (!_isStepEnd)
        {
            return;
        }

        if(_UIModeInfinityHUD != null && _UIModeInfinityHUD.gameObject.activeInHierarchy == true)
        {
            _UIModeInfinityHUD.OnClickOption(pauseStatus);
        }
    }


    /// <summary>
    /// Credits only the rounds strictly between the jump's start and target: a jump from 3 to 7
    /// adds rounds 4, 5 and 6. Coins and round plus clear score accumulate, while experience is
    /// overwritten each pass and ends as the last skipped round's value.
    /// </summary>
    public void CalculateJumpReward()
    {
        for (int i = _JumpFromRound + 1; i < _JumpToRound; i++)
        {
            int roundCode = SingletonGameObjectBase<ModeInfinityManager>.Instance._ModeInfinityStage[i];
            int roundScore = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "round_score");
            int timeLimit = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "time_limit");
            int timeScore = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "time_score");
            int clearScore = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "clear_score");
            int rewardHeroCoin = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "reward_herocoin");
            int rewardExp = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(roundCode, "reward_exp");

            _CurRoundRewardHeroCoin += rewardHeroCoin;
            _CurRoundScore += (roundScore + clearScore);
            _CurRoundRewardExp = rewardExp;
        }
    }


    #endregion

}
