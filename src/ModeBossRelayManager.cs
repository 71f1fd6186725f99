/*
 * Runs a boss-relay arena mode: bosses from a table-defined round list spawn one after another
 * against a shared countdown, and the run ends when all are cleared, when too many are alive at
 * once, when the last timer runs out, or when the hero dies. Setup reads the round, score and
 * formula tables, builds the HUD and ball manager, and starts three loads whose callbacks count
 * toward one completion callback. Enter then starts play. Timeouts, kills and ClickButton requests
 * all pass through NextRound, which either starts the SpawnMonster coroutine or calls End. End
 * freezes the arena, waits, then hands kills and remaining boss HP to the UI controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModeBossRelayManager : SingletonGameObjectBase<ModeBossRelayManager>
{
    public enum BossRelayState
    {
        Ready = 0
        , Play
        , End
    }

    public enum EndType
    {
        Exit = 0
        , Complete
        , OverSpawn
        , TimeLimit
        , Die
    }

    /// <summary>
    /// One row of the round table, copied into _monsterInfos so spawning and level lookups don't
    /// have to query the data table again.
    /// </summary>
    private class MonsterInfo
    {
        public int _BossRelayCode;
        public int _MonCode;
        public int _Level;
        public int _TimeLimit;
    }

    /// <summary>
    /// Per-run counters reset in Setup. This class advances only _PlayTime (while the countdown
    /// runs) and _GetSpecialObject (when a special ball is eaten).
    /// </summary>
    public struct ServerLog
    {
        public float _PlayTime;
        public int _UsedHpPotion;
        public int _UsedMpPotion;
        public int _UsedPet;
        public int _UsedFury;
        public int _UsedSkill;
        public int _GetSpecialObject;
        public int _GetHealObject;
    }

    /// <summary>
    /// Exposes the private MaxPocketCount constant read-only.
    /// </summary>
    public int _MaxPocketCount { get { return MaxPocketCount; } }
    public float _MonHpIncreaseCorrect { get; private set; }
    public float _MonAtkIncreaseCorrect { get; private set; }
    public float _MonAtkMinMaxCorrect { get; private set; }
    public float _MonDefIncreaseCorrect { get; private set; }

    public int _StartExp { get; private set; }
    public int _StartLevel { get; private set; }

    public BossRelayState _State { get { return _state; } }
    public LeagueType _League { get { return _league; } }
    public EndType _EndType { get { return _endType; } }

    public int _DiedMonster { get { return _diedMonster; } }

    public UIBossRelayController _UIBossRelayController { get; private set; }

    public BossRelayResult _BossRelayResult { get; private set; }

    /// <summary>
    /// Grey progress-timer tint that SetHudTimeEtc uses when no further boss can be called, either
    /// because MaxSpawnMonster are alive or because every round has spawned.
    /// </summary>
    private readonly Color MaxSpawnMonsetrProgressTimeColor = new Color(149f / 255f, 149f / 255f, 149f / 255f);
    /// <summary>
    /// Cyan tint used while another boss can still be called.
    /// </summary>
    private readonly Color NormalProgressTimeColor = new Color(0f, 240f / 255f, 1f);

    private readonly float SpawnEffectTimeSec = 1f;
    /// <summary>
    /// Cap on bosses alive at once. Reaching it turns a timeout into an OverSpawn end and blocks
    /// ClickButton requests.
    /// </summary>
    private readonly int MaxSpawnMonster = 4;
    private readonly int MaxSpawnMonsterIconPathKey = 150532;
    /// <summary>
    /// Number of SetupBundleLoad callbacks (hero, effect, sound) that must arrive before the Setup
    /// callback fires.
    /// </summary>
    private readonly int MaxSetupBundleCount = 3;
    private readonly int SpawnEffectPathKey = 550404;
    private readonly int SpawnSoundPathKey = 454558;
    /// <summary>
    /// Divisor in SetPocket when splitting a monster_value into opened pockets and kills in the
    /// last pocket.
    /// </summary>
    private readonly int PocketMaxLevel = 5;
    private readonly int MaxPocketCount = 4;
    private readonly int SpecialBallCode = 790030001;

    private BossRelayState _state;
    private LeagueType _league;
    private EndType _endType;
    private System.Action _setupCompletedCallback;
    private int _setupBundleLoadedCount;
    private int _category;
    private int _category2;
    private int _curRound;
    private int _maxRound;
    private float _score;
    private int _totalScore;
    private bool _isTimeUpdate;
    /// <summary>
    /// True from the first frame of SpawnMonster until its spawn finishes. NextRound starts no
    /// second spawn while it is set, and DieMonster won't end the run during it.
    /// </summary>
    private bool _isSpawnWait;
    /// <summary>
    /// Countdown shared by all alive bosses. Every successful spawn resets it to the new boss's
    /// time limit, so earlier bosses' remaining time is discarded.
    /// </summary>
    private float _curTime;
    private float _maxTime;
    private int _diedMonster;
    private float _nextSpawnWaitTime;
    private MonsterInfo[] _monsterInfos;
    /// <summary>
    /// Alive bosses mapped to their round rows. Its Count is what MaxSpawnMonster, the timer and
    /// the end-of-run checks test.
    /// </summary>
    private Dictionary<NpcRootBase, MonsterInfo> _spawnedMonsters;
    /// <summary>
    /// Maps a kill count (monster_value) to the score added when that many bosses have died, so the
    /// Nth kill adds the Nth entry.
    /// </summary>
    private Dictionary<int, int> _clearScoreDic;
    private ModeSpeicalBallManager _ballManager;
    private ArenaFireFloor _arenaFireFloor;
    private UIModeBossRelayHUD _uiHUD;
    private FiveRocksLog _fiveRocksLog;

    public ServerLog _ServerLog;

    public enum NextRoundType
    {
        Start = 0
        , Complete
        , TimeLimit
        , ClickButton
    }

    /// <summary>
    /// Set by Enter. Until then OnAppPause does nothing, so pausing during setup never touches the
    /// HUD.
    /// </summary>
    protected bool _isStepEnd = false;

    protected override void _Awake()
    {
        _UIBossRelayController = new UIBossRelayController();
    }

    void Update()
    {
        // TimeUpdate returns early outside Play, so the HUD still updates here before and after a
        // run.
        TimeUpdate();

        if (_uiHUD != null)
        {
            _uiHUD.Update();
        }
    }

    void TimeUpdate()
    {
        // Input and the countdown both stop once End has set the End state.
        if (_state != BossRelayState.Play)
            return;

        InputProcess();

        // The countdown runs only while at least one boss is alive, and not during a spawn wait,
        // because SpawnMonster clears _isTimeUpdate until the new boss is in.
        if (_spawnedMonsters.Count <= 0)
            return;

        if (!_isTimeUpdate)
            return;
        _ServerLog._PlayTime += Time.deltaTime;
        _curTime -= Time.deltaTime;
        _uiHUD.SetTime(_curTime, _maxTime);

        // NextRound(TimeLimit) starts SpawnMonster, which clears _isTimeUpdate before its first
        // yield. This branch therefore fires once per timeout rather than every frame the timer
        // stays negative. It may also end the run instead.
        if (_curTime < 0f)
        {
            NextRound(NextRoundType.TimeLimit);
        }
    }

    /// <summary>
    /// Forwards only Swipe_Excute touches to the InputController; every other touch phase is
    /// ignored here.
    /// </summary>
    protected void InputProcess()
    {
        if (SingletonGameObjectBase<TouchManager>.Instance._touches != null
            && SingletonGameObjectBase<TouchManager>.Instance._touches.Count > 0)
        {
            for (int i = 0; i < SingletonGameObjectBase<TouchManager>.Instance._touches.Count; i++)
            {
                TouchInfoPhase phase = SingletonGameObjectBase<TouchManager>.Instance._touches[i]._touchState;
                switch (phase)
                {
                    case TouchInfoPhase.Swipe_Excute:
                        {
                            SingletonGameObjectBase<InputController>.Instance.UpdateScreenTouchSwipe(SingletonGameObjectBase<TouchManager>.Instance._touches[i]);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Registers the shared stage, arena, actor, pet and pet-skill assets before the mode is set
    /// up. Monster assets are prepared per round later, in SpawnMonster.
    /// </summary>
    public void PrepareAssets()
    {
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonStageAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadCommonAssets(null);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareArenaAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
    }

    /// <summary>
    /// Needs the rank info to be set first; without it Setup logs and returns before anything is
    /// created, so the callback never fires. Its score becomes the base that SetResultBossRelay
    /// adds this run's score to.
    /// </summary>
    public void Setup(System.Action callback)
    {
        if (_UIBossRelayController._MyRankInfo == null)
        {
            Debug.LogError("_UIBossRelayController._MyRankInfo = null");
            return;
        }

        _totalScore = _UIBossRelayController._MyRankInfo._Score;
        _setupCompletedCallback = callback;
        _spawnedMonsters = new Dictionary<NpcRootBase, MonsterInfo>();
        _ballManager = gameObject.AddComponent<ModeSpeicalBallManager>();
        _ballManager.Setup(SpecialBallCode, EatSpeicalObj);
        _uiHUD = UIModeBossRelayHUD.Create();
        _fiveRocksLog = new FiveRocksLog();
        _ServerLog = new ServerLog();

        // The order matters. The league feeds _category2, the category feeds the round count, and
        // the round count sizes the monster and score tables.
        SetState(BossRelayState.Ready);
        SetLeague();
        SetCategory();
        SetRound();
        SetMonsterFormula();
        SetMonsterInfos();
        SetScoreInfos();
        SetNextSpawnWaitTime();
        SetStartCharacterLevel();
        // The three loads run in parallel. Each reports to SetupBundleLoad, which fires the stored
        // callback once all three have reported.
        SetHero(SetupBundleLoad);
        SetEffect(SetupBundleLoad);
        SetSound(SetupBundleLoad);
    }

    public void Enter()
    {
        _isStepEnd = true;

        SingletonGameObjectBase<AchievementManager>.Instance.UpdateDailyAchieveInfo(
                AchieveType.DailyRelayJoin,
                1);

        // Play needs the ball manager and HUD that Setup created, so Enter must follow a completed
        // Setup.
        Play();
    }

    /// <summary>
    /// Decides what a round trigger does. With MaxSpawnMonster bosses alive, a timeout ends with
    /// OverSpawn, a click shows a notice, and Complete ends the run; Start does nothing. With every
    /// round spawned, a timeout ends with TimeLimit and other triggers are ignored. Otherwise the
    /// next boss is spawned unless a spawn is already waiting.
    /// </summary>
    public void NextRound(NextRoundType nextType)
    {
        if (_state != BossRelayState.Play)
            return;

        if (MaxSpawnMonster <= _spawnedMonsters.Count)
        {
            switch (nextType)
            {
                case NextRoundType.TimeLimit:
                    {
                        End(EndType.OverSpawn);
                    }
                    break;
                case NextRoundType.ClickButton:
                    {
                        UINotice notice = UINotice.Create();
                        notice.ShowNotice(UINotice.NoticeMent.BossRelay_MaxSpawn);
                    }
                    break;
                case NextRoundType.Complete:
                    {
                        End(EndType.Complete);
                    }
                    break;
            }
            return;
        }

        // After SpawnMonster has advanced _curRound to _maxRound no more rows remain, so only a
        // timeout changes anything here.
        if (_curRound == _maxRound)
        {
            switch (nextType)
            {
                case NextRoundType.TimeLimit:
                    {
                        End(EndType.TimeLimit);
                    }
                    return;
                case NextRoundType.ClickButton:
                case NextRoundType.Complete:
                    return;
            }
        }

        if (!_isSpawnWait)
        {
            StartCoroutine(SpawnMonster(nextType));
        }
    }

    /// <summary>
    /// Linear search over the round rows. If a code appears in several rounds, the first row's
    /// level wins. An unknown code logs and yields level 1.
    /// </summary>
    public int GetMonsterLevel(int monsterCode)
    {
        for (int i = 0; i < _monsterInfos.Length; i++)
        {
            if (_monsterInfos[i]._MonCode == monsterCode)
            {
                return _monsterInfos[i]._Level;
            }
        }
        Debug.LogError("find monsterCode failed. monCode : " + monsterCode);
        return 1;
    }

    /// <summary>
    /// Weighted draw over the mode buff table rows of group 110. For example, rates 30, 50 and 20
    /// accumulate to 30, 80 and 100; a draw of 45 fails 30 and stops at 80, returning the second
    /// code. Returns 0 when there are no rows or no cumulative weight exceeds the draw.
    /// </summary>
    public int GetRandomBuff()
    {
        int code = 0;
        List<int> buffCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBuff), 110);
        int buffCount = buffCodes.Count;
        if (0 < buffCount)
        {
            int i = 0;
            float[] accRates = new float[buffCount];
            for (i = 0; i < buffCount; i++)
            {
                // Each rate is truncated to int before it is added to the running total, so
                // fractional weights lose their fraction.
                accRates[i] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCodes[i], "rate");
                if (i != 0)
                {
                    accRates[i] += accRates[i - 1];
                }
            }

            float randVal = Random.Range(0, accRates[buffCount - 1]);
            for (i = 0; i < buffCount; i++)
            {
                if (accRates[i] > randVal)
                {
                    return buffCodes[i];
                }
            }
        }
        return code;
    }

    /// <summary>
    /// Runs one round. It reserves the round index up front, pauses the countdown, loads that
    /// boss's bundles, waits out the spawn delay, plays the spawn effect and sound, then spawns the
    /// boss and restarts the timer from the boss's limit.
    /// </summary>
    IEnumerator SpawnMonster(NextRoundType nextType)
    {
        int round = _curRound;
        // Advanced before the first yield, so any NextRound or DieMonster check made during the
        // wait already counts this round as spawned.
        _curRound++;

        if (round < _monsterInfos.Length)
        {
            _uiHUD.SetSpawnLockTime(_nextSpawnWaitTime);
            _isSpawnWait = true;
            _isTimeUpdate = false;
            float waitTime = _nextSpawnWaitTime;
            // A timeout skips the delay, so the next boss follows immediately after its assets
            // load.
            if (nextType == NextRoundType.TimeLimit)
            {
                waitTime = 0f;
            }

            // The collected keys are counted only after PrepareMonsterAssets returns. The loop
            // below therefore covers only keys reported during that call.
            List<int> pathKeys = new List<int>();
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareMonsterAssets(_monsterInfos[round]._MonCode, (int pathKey) =>
                {
                    pathKeys.Add(pathKey);
                });

            int loadedCount = 0;

            for (int i = 0; i < pathKeys.Count; i++)
            {
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(pathKeys[i]
                    , () =>
                    {
                        ++loadedCount;
                    });
            }

            // Load time is taken off the delay. For example, with a 5 s delay and a 2 s load, the
            // loop below waits about 3 s more.
            while (loadedCount != pathKeys.Count)
            {
                waitTime -= Time.deltaTime;
                yield return null;
            }

            while (0f < waitTime)
            {
                waitTime -= Time.deltaTime;
                yield return null;
            }
            SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(SpawnEffectPathKey, null, Vector3.zero);
            SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(SpawnSoundPathKey);
            yield return new WaitForSeconds(SpawnEffectTimeSec);

            MonsterRootBase monBase = SingletonGameObjectBase<ObjectManager>.Instance.SpawnMonster(0, _monsterInfos[round]._MonCode, Vector3.zero, Quaternion.identity);
            // On a failed spawn the round is still used up, and _isTimeUpdate stays false, so the
            // countdown stays paused until another spawn succeeds.
            if (monBase == null)
            {
                Debug.LogError("monBase is null");
            }
            else
            {
                _spawnedMonsters.Add(monBase, _monsterInfos[round]);
                _maxTime = _monsterInfos[round]._TimeLimit;
                _curTime = _monsterInfos[round]._TimeLimit;
                _uiHUD.SetTime(_curTime, _maxTime);

                int dataCode = (int)OBTARIX.DataTable.Instance.GetData(monBase._ObjectCode, "easy_data_code");
                string name = LocalizationUtil.FindName(dataCode);

                // A boss with a default buff is announced with the buff's name in front of its
                // own, separated by a space.
                if (0 < monBase._DefaultBuffCode)
                {
                    string buffName = LocalizationUtil.FindName(monBase._DefaultBuffCode);
                    name = buffName + " " + name;
                }

                _uiHUD.ShowNotice(UIModeBossRelayHUD.NoticeType.SpawnBoss, name);
                SetHudTimeEtc();
                _isTimeUpdate = true;
            }

            _isSpawnWait = false;
        }
    }

    /// <summary>
    /// Callback passed to the ball manager in Setup. It counts special balls eaten in both logs.
    /// </summary>
    void EatSpeicalObj()
    {
        _ServerLog._GetSpecialObject++;
        _fiveRocksLog._GetSpecialObject++;
    }

    /// <summary>
    /// Kill handler for a tracked boss. It adds the score for the new kill total and updates the
    /// HUD. Once no boss remains, it ends the run if every round has spawned and none is waiting;
    /// otherwise it calls the next round. animTime delays the end screen so the death animation can
    /// play.
    /// </summary>
    public void DieMonster(NpcRootBase monBase, float animTime)
    {
        if (!IsExistMonster(monBase))
            return;

        if (_uiHUD == null)
        {
            Debug.LogError("_uiHUD is null");
            return;
        }

        // The count is raised before AddScore, so the first kill reads _clearScoreDic[1], the
        // second [2], and so on.
        _diedMonster++;
        AddScore(_diedMonster);
        _spawnedMonsters.Remove(monBase);
        monBase.DestroyHpBar();
        _uiHUD.SetBossKill(_diedMonster);

        // After the final round the HUD switches to the grey no-next-boss icon.
        if (_maxRound <= _curRound)
        {
            SetHudTimeEtc();
        }

        if (_spawnedMonsters.Count == 0)
        {
            // The !_isSpawnWait check keeps a kill made during the last round's spawn delay from
            // ending the run before that boss appears.
            if (_maxRound <= _curRound && !_isSpawnWait)
            {
                End(EndType.Complete, animTime);
            }
            else
            {
                NextRound(NextRoundType.Complete);

                if (_maxRound <= _curRound)
                {
                    _uiHUD.SetSpawnLock(true);
                }
                else
                {
                    _uiHUD.SetSpawnLockTime(_nextSpawnWaitTime);

                }
            }
        }
        else if (_spawnedMonsters.Count == 3)
        {
            SetHudTimeEtc();
        }
    }

    public void DieHero()
    {
        End(EndType.Die);
    }

    /// <summary>
    /// Splits monster_value into pockets of PocketMaxLevel kills. For example, 12 gives remainder 1
    /// and openCount 2 + 1 = 3, then 12 - 2 * 5 = 2 kills in the last pocket. A value of 10 gives 2
    /// pockets, with 5 kills in the last.
    /// </summary>
    public BossRelayPocket SetPocket(int rewardCode, int itemCode, int itemCount)
    {
        int monsterValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rewardCode, "monster_value");
        int remaider = (int)(monsterValue % 5f) == 0 ? 0 : 1;
        int openCount = (int)(monsterValue / 5f) + remaider; // 오픈한 주머니 수
        int monsterKillCount = monsterValue - ((openCount - 1) * PocketMaxLevel); // 죽인 보스 몬스터 수

        TempItemInfo tempItemInfo = SingletonBase<ItemManager>.Instance.GetTempItemInfo_SerchInven(itemCode, itemCount);

        BossRelayPocket pocket = new BossRelayPocket(rewardCode, openCount, monsterKillCount, tempItemInfo);

        return pocket;
    }

    /// <summary>
    /// Guard shared by DieMonster and the end-of-run HP collection. It logs which check failed and
    /// rejects bosses this mode did not spawn.
    /// </summary>
    private bool IsExistMonster(NpcRootBase monBase)
    {
        if (_spawnedMonsters == null)
        {
            Debug.LogError("_spawnedMonsters is null");
            return false;
        }

        if (monBase == null)
        {
            Debug.LogError("monBase is null");
            return false;
        }

        if (!_spawnedMonsters.ContainsKey(monBase))
        {
            Debug.LogError("not contains monBase.\nname :" + monBase.name);
            return false;
        }

        return true;
    }

    /// <summary>
    /// The false case matches the HUD's grey state: either the alive cap is reached or _curRound
    /// has passed the last row. That also keeps the _monsterInfos[_curRound] read in SetHudTimeEtc
    /// in range.
    /// </summary>
    private bool IsEnableNext()
    {
        if (_spawnedMonsters.Count == MaxSpawnMonster || _curRound == _maxRound)
        {
            return false;
        }
        return true;
    }

    private void SetState(BossRelayState state)
    {
        _state = state;
    }

    private void SetLeague()
    {
        _league = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.GetLeagueType();
    }

    /// <summary>
    /// _category2 encodes the league. For example, a league value of 2 gives 21, which selects that
    /// league's rows in the round and score tables.
    /// </summary>
    private void SetCategory()
    {
        _category = GameUtil.GetCategoryCode(Constants.CodeTableCategory.ModeBossRelayRound);
        _category2 = 10 * (int)_league + 1;
    }

    private void SetRound()
    {
        _curRound = 0;
        // The round count equals the number of rows for this league, so adding a row to the table
        // adds a round.
        _maxRound = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(_category, _category2).Count;
    }

    /// <summary>
    /// Reads four consecutive table rows after the base code. The pre-increment means the first
    /// read is base + 1, and the rest follow in the order of the four properties.
    /// </summary>
    private void SetMonsterFormula()
    {
        int code = 800110000;

        _MonHpIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(++code, "value");
        _MonAtkIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(++code, "value");
        _MonAtkMinMaxCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(++code, "value");
        _MonDefIncreaseCorrect = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(++code, "value");
    }

    /// <summary>
    /// Round rows sit at consecutive codes. With _category2 = 21 they are _category * 10000000 +
    /// 210001, 210002 and so on. A missing row stops the fill and leaves later slots null.
    /// </summary>
    private void SetMonsterInfos()
    {
        if (_maxRound <= 0)
        {
            Debug.LogError("maxRound error");
            return;
        }

        _monsterInfos = new MonsterInfo[_maxRound];

        int startCode = _category * 10000000 + _category2 * 10000 + 1;
        for (int i = 0; i < _maxRound; i++)
        {
            int code = startCode + i;
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code))
            {
                Debug.LogError("not contains code.\ncode : " + code);
                return;
            }

            int monCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code
                , "monster_code");
            int monLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code
                , "monster_level");
            int timeLimit = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code
                , "time_limit");

            MonsterInfo info = new MonsterInfo();
            info._BossRelayCode = code;
            info._MonCode = monCode;
            info._Level = monLevel;
            info._TimeLimit = timeLimit;
            _monsterInfos[i] = info;
        }
    }

    /// <summary>
    /// Reads _maxRound + 1 consecutive rows starting at the league's offset and keys each clear
    /// score by its monster_value. A missing row or a repeated monster_value logs and stops, so
    /// later kill counts get no entry.
    /// </summary>
    private void SetScoreInfos()
    {
        _clearScoreDic = new Dictionary<int, int>();

        int startCode = 740000000 + _category2 * 10000 + 1;
        for (int i = 0; i <= _maxRound; i++)
        {
            int code = startCode + i;
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code))
            {
                Debug.LogError("not contains code.\ncode : " + code);
                return;
            }

            int monValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code
                , "monster_value");
            int clearScore = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code
                , "clear_score");

            if (_clearScoreDic.ContainsKey(monValue))
            {
                Debug.LogError("containskey error : " + monValue);
                return;
            }
            _clearScoreDic.Add(monValue, clearScore);
        }
    }

    private void SetNextSpawnWaitTime()
    {
        _nextSpawnWaitTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800303009, "value");
    }

    private void SetStartCharacterLevel()
    {
        _StartLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        _StartExp = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Exps[0];
    }

    /// <summary>
    /// The hero is spawned slightly off the arena origin, where bosses appear. Potion UI, camera
    /// and input are built only once the actor exists, and only then is the setup counter advanced.
    /// </summary>
    void SetHero(System.Action callback)
    {
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(
            new Vector3(.05f, 0f, 0f), Quaternion.identity,
            () =>
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetPartsControllerCompletedAction(
                    () =>
                    {
                        UIBtnAutoBattle.Create(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
                    });
                SetPotion();
                SetCamera();
                SetInputController();

                if (callback != null)
                {
                    callback();
                }
            });
    }

    void SetEffect(System.Action callback)
    {
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(SpawnEffectPathKey, () =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    void SetSound(System.Action callback)
    {
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(SpawnSoundPathKey, () =>
        {
            if (callback != null)
            {
                callback();
            }
        });
    }

    /// <summary>
    /// Fires the completion callback once three loads have reported. The counter is not reset, so
    /// it also runs on any later call.
    /// </summary>
    void SetupBundleLoad()
    {
        ++_setupBundleLoadedCount;

        if (MaxSetupBundleCount <= _setupBundleLoadedCount
            && _setupCompletedCallback != null)
        {
            _setupCompletedCallback();
        }
    }

    void SetPotion()
    {
        UIPotionSlot.Create();
    }

    void SetCamera()
    {
        SingletonBase<CameraManager>.Instance.Initialize();
        SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.FieldFollowObject);
        SingletonBase<CameraManager>.Instance._mainCamera.SetCameraShakeOption(0.1f, 0.01f);
    }

    void SetInputController()
    {
        SingletonGameObjectBase<InputController>.Instance.CreateInputButtons();
        SingletonGameObjectBase<InputController>.Instance.CreateMoveController();
    }

    /// <summary>
    /// Shows the next boss's icon in cyan while another boss can be called, or the max-spawn icon
    /// in grey otherwise.
    /// </summary>
    void SetHudTimeEtc()
    {
        int iconPathKey = -1;
        Color color;

        if (IsEnableNext())
        {
            iconPathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_monsterInfos[_curRound]._BossRelayCode
                , "icon_img_key");
            color = NormalProgressTimeColor;
        }
        else
        {
            iconPathKey = MaxSpawnMonsterIconPathKey;
            color = MaxSpawnMonsetrProgressTimeColor;
        }

        _uiHUD.SetNextMonsterIcon(iconPathKey);
        _uiHUD.SetProgressTimeColor(color);
    }

    /// <summary>
    /// Throws KeyNotFoundException if the score table has no entry for this kill count.
    /// </summary>
    void AddScore(int dieMonsterCount)
    {
        _score += _clearScoreDic[dieMonsterCount];
        if (_uiHUD != null)
        {
            _uiHUD.SetScore((int)Mathf.Round(_score));
        }
    }

    /// <summary>
    /// The HUD is refreshed and the state set to Play before NextRound, because NextRound ignores
    /// calls outside Play. The first boss is called with type Start, which gets the full spawn
    /// delay.
    /// </summary>
    void Play()
    {
        SetHudTimeEtc();
        SetState(BossRelayState.Play);
        NextRound(NextRoundType.Start);
        _ballManager.Enter();
        _arenaFireFloor = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, 452010103) as ArenaFireFloor;
        _arenaFireFloor.OnAttack();
    }

    /// <summary>
    /// Only the first end reason is kept; later calls return at once. The arena is frozen
    /// immediately, while the end screen waits waitTime seconds in the coroutine overload.
    /// </summary>
    void End(EndType endType, float waitTime = 0f)
    {
        if (_state == BossRelayState.End)
        {
            return;
        }
        _endType = endType;
        SetState(BossRelayState.End);
        _ballManager.End();
        _arenaFireFloor.OffAttack();
        MonsterAllStop();
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.Arrange();
        StartCoroutine(End(waitTime));
    }

    /// <summary>
    /// After the HUD's end sequence finishes, this closes the HUD and plays the win pose for every
    /// end reason except Exit and Die. It then reports kills and the HP left on each surviving
    /// boss.
    /// </summary>
    IEnumerator End(float waitTimeSec)
    {
        yield return new WaitForSeconds(waitTimeSec);
        _uiHUD.End(_endType,
            () =>
            {
                _uiHUD.Close();
                _uiHUD = null;
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyHud();

                switch (_endType)
                {
                    case EndType.Complete:
                    case EndType.OverSpawn:
                    case EndType.TimeLimit:
                        {
                            SingletonBase<CameraManager>.Instance._mainCamera.ChangeMode(Constants.CameraModeState.WinPose);
                            SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorWinpose);
                        }
                        break;
                }

                ArrayList hpRemainMonsterArr = new ArrayList();
                _spawnedMonsters.ExForeach((NpcRootBase monBase, MonsterInfo info) =>
                {
                    if (!IsExistMonster(monBase))
                        return;

                    // This is the current HP, the share of HP still left.
                    float remainHp = monBase._CurrentHp;
                    // Floored to a whole percent. For example, 350 of 1000 HP gives 35.
                    int hpPercent = Mathf.FloorToInt(remainHp / monBase._MaxHp * 100f);
                    hpRemainMonsterArr.Add(hpPercent);
                });
                _UIBossRelayController.EndBossRelay(_DiedMonster, hpRemainMonsterArr);
            });
    }

    /// <summary>
    /// Locks combat, grants super armor and forces idle on every tracked boss so none can act after
    /// the run ends. Entries whose key is null are skipped.
    /// </summary>
    void MonsterAllStop()
    {
        foreach (var pair in _spawnedMonsters)
        {
            if (pair.Key != null)
            {
                pair.Key.LockCombat(true);
                pair.Key.SetSuperArmor(true);

                pair.Key.ChangeState(Constants.ObjectState.ActorIdle);
            }
        }
    }

    /// <summary>
    /// Forwards the app pause state to the HUD's option button, but only while the HUD is active in
    /// the scene.
    /// </summary>
    public void OnAppPause(bool pauseStatus)
    {
        if (!_isStepEnd)
            return;

        // Pause hud only.
        if (_uiHUD != null && _uiHUD.gameObject.activeInHierarchy)
            _uiHUD.OnClickOption(pauseStatus);
    } // OnAppPause

    /// <summary>
    /// The total adds this run's score to the rank score captured in Setup. The result is stored
    /// for later reads through _BossRelayResult.
    /// </summary>
    public void SetResultBossRelay(int score, int monsterKillCount, List<BossRelayPocket> pockets, int exp)
    {
        int totalScore = _totalScore + score;
        _BossRelayResult = new BossRelayResult(score, totalScore, monsterKillCount, exp, pockets);
    }

    /// <summary>
    /// Separate counter for the special-object pickups that EatSpeicalObj increments alongside
    /// _ServerLog.
    /// </summary>
    private struct FiveRocksLog
    {
        public int _GetSpecialObject;
    }
}
