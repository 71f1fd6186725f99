/*
 * Sets up and runs hostile non-player actors from table data, including an armor meter that forces
 * a down state when broken. SetObjectCode drives setup: Preset picks the stat row, then
 * InitActorParameter sets the level, fills base stats through InitFieldNpc and ends in
 * InitNpcParameter with remote-play scaling, resistances, armor and an asynchronous tactic load.
 * Update counts down an observation delay that gates SightObservation and _IsAbleCombat. Damage
 * feeds the down meter, armor, threat list, combo and kill counts, and the armor callbacks swap
 * the resistance values that the down check reads.
 */
using UnityEngine;
using System;
using OBTARIX;

using System.Collections.Generic;

public class NpcRootBase : Actor
{
    public System.Action _DieEvent;

    /// <summary>
    /// Replaced as a whole by the SetTactic load callback; each entry gets Init(this) after it is
    /// added.
    /// </summary>
    public List<NpcTactic> _Tactics = new List<NpcTactic>();

    /// <summary>
    /// Set to true by Direction; nothing in this class sets it back.
    /// </summary>
    public bool _DirectionTrigger = false;

    public List<SimpleEffect> _additoryEffects = new List<SimpleEffect>();

    /// <summary>
    /// Chooses the red-tinted hit flash in BeatenEffect instead of the gray one; SetObjectCode
    /// resets it to false.
    /// </summary>
    public bool _bFuryState = false;

    /// <summary>
    /// Update calls Calculate on each value once per frame with that frame's delta time, in
    /// dictionary enumeration order.
    /// </summary>
    public Dictionary<string, Constants.NpcCalculateValus> _NpcCalculateValus = new Dictionary<string, Constants.NpcCalculateValus>();

    /// <summary>
    /// Read from the stat row's change_ment_code in SetObjectCode; stays 0 when no stat row was
    /// chosen or the table lacks it.
    /// </summary>
    public int _furyMentCode = 0;

    /// <summary>
    /// HP threshold set in SetObjectCode as MaxHp times change_value, e.g. 10000 max HP with
    /// change_value 0.3 gives 3000; stays 0 when change_value is not positive.
    /// </summary>
    public float _changeFuryHp = 0f;

    #region PROPERTY
    /// <summary>
    /// Stat table row chosen by Preset from the hard or easy column of the object row.
    /// InitFieldNpc, InitNpcParameter, EndCombat and the fury setup all read through it, so it must
    /// be set before InitActorParameter runs.
    /// </summary>
    protected int _statDataTableCode;
    /// <summary>
    /// Reads the four bubble_ment_code columns of the object row and keeps only positive codes, in
    /// column order. Returns null rather than an empty list when no code is positive, so callers
    /// must check for null.
    /// </summary>
    public List<int> BubbleMentCodes
    {
        get
        {
            List<int> bubbleCodes = null;
            for (int i = 0; i < _bubbleMentKeys.Length; i++)
            {
                int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, _bubbleMentKeys[i]);
                if (0 < code)
                {
                    if (bubbleCodes == null)
                        bubbleCodes = new List<int>();
                    bubbleCodes.Add(code);
                }
            }
            return bubbleCodes;
        }
    }

    /// <summary>
    /// Set either by SetHpBar or lazily by RefreshHpBar, and cleared by DestroyHpBar.
    /// </summary>
    public UICtnHpBarBase _UIHpbar { get; protected set; }

    /// <summary>
    /// Seventh decimal digit of the object code, parsed in InitNpcParameter.
    /// </summary>
    public int _DropCategory
    {
        get;
        protected set;
    }

    /// <summary>
    /// Cleared in Awake; the public setter lets other code turn it on.
    /// </summary>
    public bool _IsLookAttacker
    {
        get;
        set;
    }

    /// <summary>
    /// When true, CheckTakeBuff refuses Magnet, Oust, Magnet2 and Oust2 whatever the boss status;
    /// toggled through IgnoreMovingDebuff.
    /// </summary>
    public bool _IsIgnoreMovingDebuff
    {
        get;
        protected set;
    }

    /// <summary>
    /// Read from the stat row's chase column in InitNpcParameter.
    /// </summary>
    public float _ChasePathResetCycle
    {
        get;
        protected set;
    }

    /// <summary>
    /// Combat is possible only when not locked, the observation delay has run out and at least one
    /// threat is listed; a null threat list counts as none.
    /// </summary>
    public override bool _IsAbleCombat
    {
        get
        {
            if (_isLockCombat == true)
                return false;

            if (this._observationDelay <= 0f)
            {
                if (null != this._ThreatLevelList && 0 < this._ThreatLevelList.Count)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Selects the HP bar kind: 1 is queued through AsyncCreateManager in Preset, 2 and 3 are
    /// created in RefreshHpBar, 4 refreshes the raid manager's bar, and 0 creates nothing.
    /// </summary>
    protected int _hpBarCategory;

    /// <summary>
    /// Starts at half a second and is counted down by Update; while it is positive SightObservation
    /// returns at once and _IsAbleCombat is false.
    /// </summary>
    protected float _observationDelay = 0.5f;
    /// <summary>
    /// Column names read by BubbleMentCodes, in this order.
    /// </summary>
    private static readonly string[] _bubbleMentKeys = new string[] { "bubble_ment_code1", "bubble_ment_code2", "bubble_ment_code3", "bubble_ment_code4" };
    #endregion PROPERTY

    #region METHODS

    //------------------------------------------------------------------------
    public static Vector3 GetSpawnPos(NpcRootBase owner, float radius)
    {
        // If the requested radius fits inside the owner's own radius, the search is skipped and
        // the result is 0.01 in front of the owner.
        if (radius <= owner._Radius)
            return owner.transform.position + owner.transform.forward * 0.01f;
        // Result when no candidate passes the NavMesh test within 100 tries: the owner's current
        // position.
        Vector3 newSpawnPos = owner.transform.position;
        int searchCount = 100;
        for (int i = 0; i < searchCount; i++)
        {
            // Only the random factor changes between tries: each candidate lies on the line from
            // the spawn point toward the owner, between half and full distance. Example: spawn
            // (0,0,0) and owner (10,0,0) give a point from (5,0,0) to (10,0,0). If the owner
            // stands on its spawn point, the offset is zero and the candidate is the spawn point
            // itself.
            Vector3 ownerDir = (owner.transform.position - owner._SpawnPosition).normalized;
            float dis = Vector3.Distance(owner.transform.position, owner._SpawnPosition);
            Vector3 randomOffset = ownerDir * UnityEngine.Random.Range(dis * 0.5f, dis);
            Vector3 tempSpawnPos = owner._SpawnPosition + randomOffset;
            NavMeshPath path = new NavMeshPath();
            // The first candidate for which NavMesh.CalculatePath from the spawn point succeeds,
            // using the agent's walkable mask, is taken.
            if (NavMesh.CalculatePath(owner._SpawnPosition, tempSpawnPos, owner._NavAgentController.walkableMask, path))
            {
                newSpawnPos = tempSpawnPos;
                break;
            }
        }
        return newSpawnPos;
    }

    //------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // Status and StatusRenewal are created here but get their values only when SetObjectCode
        // runs the table setup.
        _Status = new MonsterStatus(this);
        _StatusRenewal = new NpcStatusRenewal(this);
        // The spawn position is captured from where the object stands at Awake; Reset and _Spawn
        // move the actor back to it.
        this._SpawnPosition = this.transform.position;
        // The parts controller receives this class's completion and removal callbacks.
        this._PartsController = new MonsterActorPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);

        _ObjectAudioController = new ObjectAudioController(this);	// AudioController 초기화
        _DirectionController = new ObjectDirectionController(this);
        this.InitInterectionController();
        _IsLookAttacker = false;

        // Five slots for reused hit effects; BeatenEffect uses slot 0 for the damage burst and
        // slots 1 to 3 for the hit spark.
        _beatenEffects = new GameObject[5];

        this._IsIgnoreMovingDebuff = false;
    }

    //------------------------------------------------------------------------
    protected override void Update()
    {
        // Nothing runs, not even base.Update, until creation has completed and the actor is
        // active.
        if (false == _IsCompleteCreate)
            return;

        if (false == _IsActive)
            return;

        base.Update();

        // The delay may end slightly below zero; the checks that read it treat any value of 0 or
        // less as elapsed.
        if (_observationDelay > 0f)
            _observationDelay -= Time.deltaTime;

        var nenumerator = this._NpcCalculateValus.GetEnumerator();
        while (nenumerator.MoveNext())
            nenumerator.Current.Value.Calculate(Time.deltaTime);

        // Advances the armor set up in InitNpcParameter by the frame time.
        this.armor.Update(Time.deltaTime);
    }

    //------------------------------------------------------------------------
    private void Start()
    {
        // Unity's Start forwards to _Start.
        this._Start();
    }

    //------------------------------------------------------------------------
    protected void Preset()
    {
        // 함정은 프리셋 끝
        if (this as TrapBase)
            return;

        // Hard data is used only on a Field scene in hard mode; any other scene, even in hard
        // mode, takes the easy data column.
        if (SingletonGameObjectBase<StageManager>.Instance._IsHardMode && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field)
            this._statDataTableCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "hard_data_code");
        else
            this._statDataTableCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "easy_data_code");

        // Category 1 is the only kind queued here; categories 2 to 4 are handled in RefreshHpBar.
        this._hpBarCategory = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "hpbar_type");

        switch (this._hpBarCategory)
        {
            case 1:
                // Passes the actor height and GetHpbarRatio, which is 1 unless a subclass
                // overrides it.
                SingletonGameObjectBase<AsyncCreateManager>.Instance.AddHpbar(this, _Height, this.GetHpbarRatio());
                break;
        }
    }

    //------------------------------------------------------------------------
    public override void Reset()
    {
        // Restores full HP and MP and returns to the spawn point captured in Awake.
        _CurrentHp = _MaxHp;
        _CurrentMp = _MaxMp;
        this.transform.position = this._SpawnPosition;

        if (this._StateMachine != null)
        {
            // Death is detected by comparing the die state object with the current state; only a
            // dead actor goes through ResurrectionObject.
            State<object> dieState = this._StateMachine.GetState(Constants.ObjectState.ActorDie);
            if (dieState == this._StateMachine._CurrentState)
                SingletonGameObjectBase<ObjectManager>.Instance.ResurrectionObject(this);

            // This class's ChangeState drops every request while the current key is ActorDie, so
            // the idle change takes hold only once the machine has left that state.
            this.ChangeState(Constants.ObjectState.ActorIdle);
        }
    }

    /// <summary>
    /// 몬스터는 OBJECT CODE에 따라 데이터가 달라짐. 그러므로 이곳에서 정보A 를 처리함.
    /// </summary>
    public override void SetObjectCode(int code)
    {
        // Order matters: Preset needs _ObjectCode to choose _statDataTableCode, and
        // InitActorParameter reads its stats through that code.
        _ObjectCode = code;
        this.Preset();

        this.InitActorParameter();

        _IsSetParameter = true;

        // Fury values are cleared before being read again, so reusing the actor with a new code
        // drops the previous code's values.
        this._bFuryState = false;
        this._changeFuryHp = 0f;
        this._furyMentCode = 0;
        // Fury data is read only when a stat row was chosen and the table contains it; a trap,
        // whose Preset returns early, keeps whatever stat code it already had.
        if (this._statDataTableCode != 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(this._statDataTableCode))
        {
            float chanceValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "change_value");
            if (0f < chanceValue)
                this._changeFuryHp = this._MaxHp * chanceValue;

            this._furyMentCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "change_ment_code");
        }
    }

    //------------------------------------------------------------------------
    protected override void SetForceGroup()
    {
        // The hostile group set here is the one SightObservation searches for.
        this._ForceGroup = Constants.ForceGroupType.Npc;
        this._HostileForceGroup = Constants.ForceGroupType.Player;
    }

    protected void SetTactic(int pathKey)
    {
        // A zero or negative key means no tactic, and the current list is kept.
        if (0 >= pathKey)
            return;

        // The bundle is registered with the stage zone and then loaded; the callback runs later,
        // so _Tactics keeps its old contents until then.
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicStageZoneAsset(pathKey);
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadAssetBundle(pathKey, () =>
            {
                // UnityEngine.Object overloads the null comparison, so this is false once the
                // actor has been destroyed and a late callback does nothing.
                if (null != this)
                {
                    // The loaded object is only a source: its TacticSet entries are copied into a
                    // fresh list, each is initialised with this actor, and the object is then
                    // destroyed.
                    GameObject tacticSetClone = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, "AssetBundleNoCache", true) as GameObject;
                    if (tacticSetClone != null)
                    {
                        GameObject tacticSet = tacticSetClone;
                        if (null != tacticSet)
                        {
                            TacticSet tacticSetComp = tacticSet.GetComponent<TacticSet>();
                            // Without a TacticSet or its list, _Tactics is left as it was, but the
                            // loaded object is still destroyed.
                            if (null != tacticSetComp && null != tacticSetComp.monsterTactic)
                            {
                                this._Tactics = new List<NpcTactic>();
                                for (int i = 0, cnt = tacticSetComp.monsterTactic.Count; i < cnt; i++)
                                    this._Tactics.Add(tacticSetComp.monsterTactic[i]);
                                // Init runs in a second pass, after every entry is already in the
                                // list.
                                for (int i = 0, cnt = this._Tactics.Count; i < cnt; i++)
                                    this._Tactics[i].Init(this);
                            }
                            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(tacticSet);
                        }
                    }
                }
            }
        );
    }

    public int GetStatDataTableCode()
    {
        // Traps always report 0, since Preset skips them.
        if (this as TrapBase)
            return 0;

        return this._statDataTableCode;
    }

    /// <summary>
    /// 시야탐색
    /// </summary>
    public override void SightObservation()
    {
        // Nothing is seen until the observation delay counted down in Update has run out.
        if (this._observationDelay > 0f)
            return;

        // Searches all 360 degrees within the current _NotifySight value for objects of the
        // hostile force group.
        List<ObjectBase> foundEventOwners = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(
            this, _NotifySight, _HostileForceGroup, 360f, 0.1f, Constants.ObjectType.All, true);

        for (int i = 0, cnt = foundEventOwners.Count; i < cnt; i++)
        {
            // Inactive objects and dead actors are skipped; found objects that are not actors are
            // still added.
            if (false == foundEventOwners[i].isActiveAndEnabled)
                continue;

            Actor actor = foundEventOwners[i] as Actor;
            if (null != actor && actor._IsDie)
                continue;

            // Each object seen is added with a threat amount of 0, unlike the damage path, which
            // passes the damage dealt.
            this.SetThreat(foundEventOwners[i], 0, true);
        }
    }

    //------------------------------------------------------------------------
    public override void EndCombat()
    {
        base.EndCombat();

        // After combat the sight value returns to the table vision, read as an integer and scaled
        // by 0.01, e.g. vision 800 gives 8; both status stores are set.
        this._Status.SetStatus(Constants.ObjectStatType.NotifySight, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "vision") * 0.01f, Constants.ObjectStatValueType.Constant);
        this._StatusRenewal.SetStatus(ObjectStatusType.AddConstNotifySight, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_statDataTableCode, "vision") * 0.01f);
    }

    //------------------------------------------------------------------------
    protected override void _Spawn()
    {
        base._Spawn();

        // 몬스터 스폰 VFX
        if (_IsPlaySpawnEffect)
        {
            // The effect plays only when the actor is on screen: viewport x and y within 0 to 1
            // and z positive, which means in front of the camera.
            Vector3 viewPos = SingletonBase<CameraManager>.Instance._mainCamera._camera.WorldToViewportPoint(this.transform.position);
            if (viewPos.x >= 0f && viewPos.x <= 1f && viewPos.y >= 0f && viewPos.y <= 1f && viewPos.z > 0f)
            {
                // The starting key covers Small, Undefined and any size not listed below; Medium
                // and the two largest sizes get their own keys.
                int effectKey = 550110;
                switch (this._SizeType)
                {

                    case Constants.ActorSizeType.Medium:
                        effectKey = 550112;
                        break;

                    case Constants.ActorSizeType.Large:
                    case Constants.ActorSizeType.SuperLarge:
                        effectKey = 550111;
                        break;
                }

                SimpleParticle effectParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(effectKey, "AssetBundleCacheAutoDelete", this.transform.position, this.transform.rotation);
                // The effect is sized to the actor height plus 20 percent, e.g. height 2.5 gives
                // 3.
                float particleScale = this._Height;
                SingletonGameObjectBase<ParticleManager>.Instance.ChangeParticleSize(effectParticle.transform, particleScale + (particleScale * 0.2f));   // VFX 0.2f 만큼 키우기
                SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(effectParticle.GetHashCode(), 1f);    // 1초 뒤 삭제
            }
        }

        // Whatever base._Spawn did, the actor ends on its spawn position and rotation.
        this.transform.position = this._SpawnPosition;
        this.transform.rotation = this._SpawnRotation;
    }

    //------------------------------------------------------------------------
    public void RotationTrace(ObjectBase target, float speed = 48.5f)
    {
        if (null != target)
        {
            // Only yaw changes. The angle from ContAngle is folded so values of 180 or more become
            // negative, and its sign alone picks which way to turn.
            Vector3 toDir = target.transform.position - this.transform.position;
            float angle = GameUtil.ContAngle(this.transform.forward, toDir.normalized);
            if (angle >= 180)
                angle -= 360;
            int leftRight = 1;
            if (angle < 0)
                leftRight = -1;

            // Quaternion.Euler takes degrees, so the turn is speed degrees per second whatever the
            // remaining angle; with the default 48.5 and a 0.02 second frame that is 0.97 degrees.
            float radian = (leftRight * speed * Time.deltaTime);
            this.transform.rotation *= Quaternion.Euler(new Vector3(0, radian, 0));
        }
    }

    public virtual bool IsPlayingByOrder()
    {
        // The base answer is false; subclasses may override it.
        return false;
    }


    public override void DieProcess()
    {
        base.DieProcess();
    }

    protected override void InitNavMeshAgent()
    {
        // High acceleration, full angular speed and no auto braking let the agent reach speed and
        // turn at once and keep speed to the end of its path.
        this._NavAgentController.baseOffset = 0.0001f;
        this._NavAgentController.angularSpeed = 360.0f;
        this._NavAgentController.acceleration = 10000.0f;
        this._NavAgentController.autoBraking = false;
        // The priority comes from GetNavMeshAgentAvoidancePriority, and a copy is kept in
        // _OriAvoidancePriority.
        int avoidancePriority = this.GetNavMeshAgentAvoidancePriority();
        this._NavAgentController.avoidancePriority = avoidancePriority;
        this._OriAvoidancePriority = avoidancePriority;
        this._NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        // The radius goes through GameUtil.GetRadius with the agent's current radius and this
        // actor; the agent height is the actor's _Height.
        this._NavAgentController.radius = GameUtil.GetRadius(this._NavAgentController.radius, this);
        this._NavAgentController._Agent.height = this._Height;
    }

    //------------------------------------------------------------------------
    public override void InitActorParameter()
    {
        // This method always uses InitFieldNpc as its base stat step, so the delegate is never
        // null here.
        System.Action afterInitParameter = this.InitFieldNpc;

        // In test play without a stage code the level is fixed at 1; otherwise it is the
        // monster_level column of the current stage row.
        if (SingletonBase<GameInfo>.Instance._GamePlayType == GamePlayType.Test && 0 >= SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode)
        {
            this._Level = 1;
        }
        else
        {
            int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
            int posadmSeq = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, "monster_level");
            this._Level = posadmSeq;
        }

        // InitFieldNpc must follow the level assignment, since every stat it computes takes
        // _Level, and must precede InitNpcParameter, which rescales the HP, attack and defense it
        // adds.
        if (null != afterInitParameter)
            afterInitParameter();

        this.InitNpcParameter();
    }

    //------------------------------------------------------------------------
    protected void InitNpcParameter()
    {
        // Speed and vision columns are scaled by 0.01, e.g. walk_spd 350 becomes 3.5; critical is
        // stored as read and attack speed starts at 1.
        this._Status.AddStatusInfo(Constants.ObjectStatType.CriProbability, new ObjectStatusInfo((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "critical")));
        this._Status.AddStatusInfo(Constants.ObjectStatType.NotifySight, new ObjectStatusInfo((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "vision") * 0.01f));
        this._Status.AddStatusInfo(Constants.ObjectStatType.WalkSpeed, new ObjectStatusInfo((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "walk_spd") * 0.01f));
        this._Status.AddStatusInfo(Constants.ObjectStatType.RunSpeed, new ObjectStatusInfo((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "run_spd") * 0.01f));
        this._Status.AddStatusInfo(Constants.ObjectStatType.AttackSpeed, new ObjectStatusInfo(1f));

        // StatusRenewal receives the same values as _Status above, plus a critical attack value
        // from a fixed table row.
        this._StatusRenewal.SetStatus(ObjectStatusType.CriProbability, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "critical"));
        this._StatusRenewal.SetStatus(ObjectStatusType.CriAtk, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800100001, "value"));
        this._StatusRenewal.SetStatus(ObjectStatusType.NotifySight, (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "vision") * 0.01f);
        this._StatusRenewal.SetStatus(ObjectStatusType.WalkSpeed, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "walk_spd") * 0.01f);
        this._StatusRenewal.SetStatus(ObjectStatusType.RunSpeed, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "run_spd") * 0.01f);
        this._StatusRenewal.SetStatus(ObjectStatusType.AtkSpeed, 1f);

        // In Puppet and FakeHero plays, HP, attack and defense from InitFieldNpc are rescaled in
        // both stores by percentage factors from fixed table rows, e.g. max HP 5000 with a factor
        // of 150 becomes 7500. Other remote types leave them unchanged.
        switch (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartRemoteType)
        {
            case Constants.StagePlayingInfo.StartRemoteType.Puppet:
                {
                    {
                        Constants.ObjectStatType statType = Constants.ObjectStatType.MaxHp;
                        float prevStat = this._Status.GetStatus(statType, Constants.ObjectStatValueType.Original);
                        float valueFactor = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700101, "value");
                        this._Status.SetStatus(statType, prevStat * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);

                        ObjectStatusType statType2 = ObjectStatusType.BasicHp;
                        prevStat = this._StatusRenewal.GetStatus(statType2);
                        this._StatusRenewal.SetStatus(statType2, prevStat * valueFactor * 0.01f);
                    }
                    {
                        Constants.ObjectStatType statTypeMin = Constants.ObjectStatType.MinNormalAtk;
                        Constants.ObjectStatType statTypeMax = Constants.ObjectStatType.MaxNormalAtk;
                        float prevStatMin = this._Status.GetStatus(statTypeMin, Constants.ObjectStatValueType.Original);
                        float prevStatMax = this._Status.GetStatus(statTypeMax, Constants.ObjectStatValueType.Original);
                        float valueFactor = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700102, "value");
                        this._Status.SetStatus(statTypeMin, prevStatMin * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);
                        this._Status.SetStatus(statTypeMax, prevStatMax * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);

                        ObjectStatusType statTypeMin2 = ObjectStatusType.BasicAtkMin;
                        ObjectStatusType statTypeMax2 = ObjectStatusType.BasicAtkMax;
                        prevStatMin = this._StatusRenewal.GetStatus(statTypeMin2);
                        prevStatMax = this._StatusRenewal.GetStatus(statTypeMax2);
                        this._StatusRenewal.SetStatus(statTypeMin2, prevStatMin * valueFactor * 0.01f);
                        this._StatusRenewal.SetStatus(statTypeMax2, prevStatMax * valueFactor * 0.01f);
                    }
                    {
                        Constants.ObjectStatType statType = Constants.ObjectStatType.NormalDefense;
                        float prevStat = this._Status.GetStatus(statType, Constants.ObjectStatValueType.Original);
                        float valueFactor = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700103, "value");
                        this._Status.SetStatus(statType, prevStat * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);

                        ObjectStatusType statType2 = ObjectStatusType.BasicDef;
                        prevStat = this._StatusRenewal.GetStatus(statType2);
                        this._StatusRenewal.SetStatus(statType2, prevStat * valueFactor * 0.01f);
                    }
                }
                break;

            // Same scaling as the Puppet branch, with its own three factor rows.
            case Constants.StagePlayingInfo.StartRemoteType.FakeHero:
                {
                    {
                        Constants.ObjectStatType statType = Constants.ObjectStatType.MaxHp;
                        float prevStat = this._Status.GetStatus(statType, Constants.ObjectStatValueType.Original);
                        float valueFactor = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700201, "value");
                        this._Status.SetStatus(statType, prevStat * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);

                        ObjectStatusType statType2 = ObjectStatusType.BasicHp;
                        prevStat = this._StatusRenewal.GetStatus(statType2);
                        this._StatusRenewal.SetStatus(statType2, prevStat * valueFactor * 0.01f);
                    }
                    {
                        Constants.ObjectStatType statTypeMin = Constants.ObjectStatType.MinNormalAtk;
                        Constants.ObjectStatType statTypeMax = Constants.ObjectStatType.MaxNormalAtk;
                        float prevStatMin = this._Status.GetStatus(statTypeMin, Constants.ObjectStatValueType.Original);
                        float prevStatMax = this._Status.GetStatus(statTypeMax, Constants.ObjectStatValueType.Original);
                        float valueFactor = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700202, "value");
                        this._Status.SetStatus(statTypeMin, prevStatMin * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);
                        this._Status.SetStatus(statTypeMax, prevStatMax * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);

                        ObjectStatusType statTypeMin2 = ObjectStatusType.BasicAtkMin;
                        ObjectStatusType statTypeMax2 = ObjectStatusType.BasicAtkMax;
                        prevStatMin = this._StatusRenewal.GetStatus(statTypeMin2);
                        prevStatMax = this._StatusRenewal.GetStatus(statTypeMax2);
                        this._StatusRenewal.SetStatus(statTypeMin2, prevStatMin * valueFactor * 0.01f);
                        this._StatusRenewal.SetStatus(statTypeMax2, prevStatMax * valueFactor * 0.01f);
                    }
                    {
                        Constants.ObjectStatType statType = Constants.ObjectStatType.NormalDefense;
                        float prevStat = this._Status.GetStatus(statType, Constants.ObjectStatValueType.Original);
                        float valueFactor = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700203, "value");
                        this._Status.SetStatus(statType, prevStat * valueFactor * 0.01f, Constants.ObjectStatValueType.Original, true);

                        ObjectStatusType statType2 = ObjectStatusType.BasicDef;
                        prevStat = this._StatusRenewal.GetStatus(statType2);
                        this._StatusRenewal.SetStatus(statType2, prevStat * valueFactor * 0.01f);
                    }
                }
                break;
        }

        // Current HP is filled from _MaxHp only after the scaling above.
        _CurrentHp = this._MaxHp;

        // Uniform scale from the object row, applied to all three axes.
        this._Scale = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, "scale");
        this.transform.localScale = Vector3.one * this._Scale;

        int sizeType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "size_type");
        this._SizeType = (Constants.ActorSizeType)sizeType;
        float armorValue;
        float breakTime;

        int objectIdx = this._ObjectCode;
        // Seventh decimal digit of the object code, e.g. 123456789 gives 7; a code with fewer than
        // seven digits makes Substring throw.
        this._DropCategory = int.Parse(objectIdx.ToString().Substring(6, 1));

        // Oust resistance and oust distance are scaled by 0.01. Stun, knockback and down values
        // are kept as read and also copied into their Orig fields, which OnArmorRecovered restores
        // from.
        this._OustResistance = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "oust_res") * 0.01f;
        this._StunResistance = this._StunResistanceOrig = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "stun_res");
        this._KnockBackResistance = this._KnockBackResistanceOrig = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "knockback_res");
        this._DefaultOustDistance = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "oust_dis") * 0.01f;
        this._DefaultOustTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "oust_time");
        this._MaxDownValue = this._MaxDownValueOrig = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "down_res");
        // Armor is multiplied by a party factor in party play, or else by an auto-player factor
        // when an auto player sequence is set, never by both.
        armorValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "res_def");
        if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
            armorValue *= (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700007, "value");
        else if (0 < SingletonGameObjectBase<StageManager>.Instance._AutoPlayerSequence)
            armorValue *= (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700008, "value");
        breakTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "res_breaktime");
        // The armor receives this class's break, recover and damage callbacks.
        this.armor.Init(armorValue, breakTime, this.OnArmorBreaked, this.OnArmorRecovered, this.OnArmorDamaged);

        this._ChasePathResetCycle = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "chase");

        // Tactic loading starts last and completes asynchronously, after this method has returned.
        this.SetTactic((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "tactic_key"));
    }

    protected void InitFieldNpc()
    {
        //-- HP
        float basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value1");
        float basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value2");
        float basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value3");

        // HP, defense and attack are each computed by MonsterStatCalculator from the level and
        // three columns of the stat row, and written to both status stores.
        float npcHp = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Hp);
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxHp, new ObjectStatusInfo(npcHp));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicHp, npcHp);
        //-- HP

        //-- DEF
        basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value1");
        basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value2");
        basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value3");

        float npcDef = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Def);
        this._Status.AddStatusInfo(Constants.ObjectStatType.NormalDefense, new ObjectStatusInfo(npcDef));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicDef, npcDef);
        //-- DEF

        //-- ATTACK
        basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value1");
        basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value2");
        basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value3");

        float npcAtk = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Attack);
        // Attack is widened into a range around the computed value by the current stage
        // controller's correction, e.g. attack 1000 with correction 0.1 gives 900 to 1100.
        this._Status.AddStatusInfo(Constants.ObjectStatType.MinNormalAtk, new ObjectStatusInfo(npcAtk * (1 - SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._MonAtkMinMaxCorrect)));
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxNormalAtk, new ObjectStatusInfo(npcAtk * (1 + SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._MonAtkMinMaxCorrect)));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMin, npcAtk * (1 - SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._MonAtkMinMaxCorrect));
        // The renewed maximum attack uses (1 + correction), which matches the maximum set above.
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMax, npcAtk * (1 + SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController._MonAtkMinMaxCorrect));
        //-- ATTACK

        //-- Exp
        if (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._StartRemoteType != Constants.StagePlayingInfo.StartRemoteType.None)
        {
            // In any remote-start play experience grows by a percentage from a fixed table row,
            // e.g. 200 with a value of 50 becomes 300.
            float ratio = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800700002, "value") * 0.01f;
            this._Exp += this._Exp * ratio;
        }
        //-- Exp
    }

    /// <summary>
    /// Same computation as InitFieldNpc, but the attack spread comes from ModeInfinityManager and
    /// experience is untouched; InitActorParameter does not call it.
    /// </summary>
    protected void InitModeInfinity()
    {
        //-- HP
        float basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value1");
        float basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value2");
        float basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value3");

        float npcHp = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Hp);
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxHp, new ObjectStatusInfo(npcHp));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicHp, npcHp);
        //-- HP

        //-- DEF
        basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value1");
        basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value2");
        basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value3");

        float npcDef = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Def);
        this._Status.AddStatusInfo(Constants.ObjectStatType.NormalDefense, new ObjectStatusInfo(npcDef));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicDef, npcDef);
        //-- DEF

        //-- ATTACK
        basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value1");
        basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value2");
        basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value3");

        float npcAtk = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Attack);
        this._Status.AddStatusInfo(Constants.ObjectStatType.MinNormalAtk, new ObjectStatusInfo(npcAtk * (1 - SingletonGameObjectBase<ModeInfinityManager>.Instance._MonAtkMinMaxCorrect)));
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxNormalAtk, new ObjectStatusInfo(npcAtk * (1 + SingletonGameObjectBase<ModeInfinityManager>.Instance._MonAtkMinMaxCorrect)));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMin, npcAtk * (1 - SingletonGameObjectBase<ModeInfinityManager>.Instance._MonAtkMinMaxCorrect));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMax, npcAtk * (1 + SingletonGameObjectBase<ModeInfinityManager>.Instance._MonAtkMinMaxCorrect));
        //-- ATTACK
    }

    /// <summary>
    /// Same as InitModeInfinity, with the attack spread taken from ModeBossRelayManager.
    /// </summary>
    protected void InitModeBossRelay()
    {
        //-- HP
        float basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value1");
        float basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value2");
        float basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value3");

        float npcHp = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Hp);
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxHp, new ObjectStatusInfo(npcHp));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicHp, npcHp);
        //-- HP

        //-- DEF
        basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value1");
        basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value2");
        basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "def_value3");

        float npcDef = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Def);
        this._Status.AddStatusInfo(Constants.ObjectStatType.NormalDefense, new ObjectStatusInfo(npcDef));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicDef, npcDef);
        //-- DEF

        //-- ATTACK
        basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value1");
        basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value2");
        basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value3");

        float npcAtk = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Attack);
        this._Status.AddStatusInfo(Constants.ObjectStatType.MinNormalAtk, new ObjectStatusInfo(npcAtk * (1 - SingletonGameObjectBase<ModeBossRelayManager>.Instance._MonAtkMinMaxCorrect)));
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxNormalAtk, new ObjectStatusInfo(npcAtk * (1 + SingletonGameObjectBase<ModeBossRelayManager>.Instance._MonAtkMinMaxCorrect)));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMin, npcAtk * (1 - SingletonGameObjectBase<ModeBossRelayManager>.Instance._MonAtkMinMaxCorrect));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMax, npcAtk * (1 + SingletonGameObjectBase<ModeBossRelayManager>.Instance._MonAtkMinMaxCorrect));
        //-- ATTACK
    }

    //------------------------------------------------------------------------
    protected void InitBossRaid()
    {
        //-- HP
        float basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value1");
        float basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value2");
        float basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "hp_value3");

        // Boss raid stats: HP from the table as usual, defense fixed at 0 and attack with no
        // spread, so minimum and maximum are equal.
        float npcHp = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Hp);
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxHp, new ObjectStatusInfo(npcHp));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicHp, npcHp);
        //-- HP

        //-- DEF
        this._Status.AddStatusInfo(Constants.ObjectStatType.NormalDefense, new ObjectStatusInfo(0));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicDef, 0);
        //-- DEF

        //-- ATTACK
        basic_value1 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value1");
        basic_value2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value2");
        basic_value3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._statDataTableCode, "atk_value3");

        float npcAtk = MonsterStatCalculator.GetStat(this._Level, basic_value1, basic_value2, basic_value3, MonsterStatCalculator.MonsterStatType.Attack);
        this._Status.AddStatusInfo(Constants.ObjectStatType.MinNormalAtk, new ObjectStatusInfo(npcAtk * (1)));
        this._Status.AddStatusInfo(Constants.ObjectStatType.MaxNormalAtk, new ObjectStatusInfo(npcAtk * (1)));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMin, npcAtk * (1));
        this._StatusRenewal.SetStatus(ObjectStatusType.BasicAtkMax, npcAtk * (1));
        //-- ATTACK
    }

    //------------------------------------------------------------------------
    public override void BeatenEffect(BuffEvent buffEvent, bool isCritical)
    {
        // Only Damage and ProjectileDamage events produce effects; every other type falls through
        // and nothing happens.
        switch (buffEvent._BuffEventType)
        {
            case BuffEventType.Damage:
            case BuffEventType.ProjectileDamage:
                // Stone and frozen actors get neither flash nor shake.
                if (this._StateMachine._CurrentKey != Constants.ObjectState.ActorStone && this._StateMachine._CurrentKey != Constants.ObjectState.ActorFrozen)
                {
                    // Fake single damage skips the flash; otherwise the tint is gray from the
                    // flash ratio, or full red with the ratio on green and blue in the fury state.
                    if (buffEvent._BuffCode != (int)BuffCodes.FakeDamageSingle)
                    {
                        if (this._bFuryState == false)
                        {
                            float flashRatio = SingletonGameObjectBase<FieldPlayManager>.Instance._FlashRatio;
                            this._ColorFader.Fade(0f, SingletonGameObjectBase<FieldPlayManager>.Instance._ColorStayTime, SingletonGameObjectBase<FieldPlayManager>.Instance._ColorFadeTime, new Color(flashRatio, flashRatio, flashRatio), 1, ColorFader.FadeColor.BasicDamageGray);
                        }
                        else
                        {
                            float damageRatio = SingletonGameObjectBase<FieldPlayManager>.Instance._FlashRatio;
                            this._ColorFader.Fade(0f, SingletonGameObjectBase<FieldPlayManager>.Instance._ColorStayTime, SingletonGameObjectBase<FieldPlayManager>.Instance._ColorFadeTime, new Color(1.0f, damageRatio, damageRatio), 1, ColorFader.FadeColor.BasicDamageGray);
                        }
                    }

                    // A stunned actor does not shake. Fake damage calls Shake with zero time,
                    // delta and tick, bosses use the large settings and everyone else the normal
                    // ones.
                    if (this._StateMachine._CurrentKey != Constants.ObjectState.ActorStun)
                    {
                        if (buffEvent._BuffCode == (int)BuffCodes.FakeDamageSingle)
                        {
                            ShakeSupporter.Shake(_PartsController._MeshObject, 0, 0, 0, ShakeSupporter.ShakeType.Constant);
                        }
                        else
                        {
                            if (GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.Boss))
                            {
                                ShakeSupporter.Shake(_PartsController._MeshObject, SingletonGameObjectBase<FieldPlayManager>.Instance._TotalShakeTime_Large, SingletonGameObjectBase<FieldPlayManager>.Instance._MaxShakeDelta_Large, SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeTick_Large, SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeType_Large);
                            }
                            else
                            {
                                ShakeSupporter.Shake(_PartsController._MeshObject, SingletonGameObjectBase<FieldPlayManager>.Instance._TotalShakeTime_Normal, SingletonGameObjectBase<FieldPlayManager>.Instance._MaxShakeDelta_Normal, SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeTick_Normal, SingletonGameObjectBase<FieldPlayManager>.Instance._ShakeType_Normal);
                            }
                        }
                    }
                }

                // The effects below need a DamageEvent; any other Damage-type event returns here
                // after flash and shake.
                DamageEvent damageEvt = buffEvent as DamageEvent;
                if (damageEvt == null)
                    return;

                Vector3 offsetPos = new Vector3(0.0f, 0.0f, 0.0f);
                // The offset points from the hit source to this actor, and the event's target
                // position takes precedence over its owner's position.
                if (damageEvt._TargetPos.HasValue)
                {
                    offsetPos = this.transform.position - damageEvt._TargetPos.Value;
                }
                else if (null != damageEvt._Owner)
                {
                    offsetPos = this.transform.position - damageEvt._Owner.transform.position;
                }

                if (offsetPos == Vector3.zero)
                {
                    offsetPos = -(this.transform.forward);                                          // 이팩트가 네모삘로 생성되지 않도록 이펙트 생성 위치를 정면 반대방향으로 결정함.
                }

                // Flattened to the ground plane and normalised; offsetRot faces along this
                // direction.
                offsetPos.y = 0f;
                offsetPos.Normalize();

                Quaternion offsetRot = Quaternion.LookRotation(offsetPos, this.transform.up);
                // Sideways swings turn the effect direction 55 degrees either way from the hit
                // line; offsetRot keeps the unturned direction and is used for the second effect.
                switch (damageEvt._Direction)
                {
                    case ProgressDirection.RightToLeft:
                        offsetPos = offsetRot * Quaternion.Euler(new Vector3(0.0f, -55f, 0.0f)) * Vector3.forward;
                        break;
                    case ProgressDirection.LeftToRight:
                        offsetPos = offsetRot * Quaternion.Euler(new Vector3(0.0f, 55f, 0.0f)) * Vector3.forward;
                        break;
                }

                Vector3 createPos = transform.position;
                // The effect point is pushed out along the direction and raised by a share of the
                // height, both shrinking with size; e.g. a Small actor with radius 1 and height 2
                // gets 1.2 out and 1.6 up. A size outside these cases keeps the actor position.
                switch (this._SizeType)
                {
                    case Constants.ActorSizeType.Undefined:
                    case Constants.ActorSizeType.Small:
                        createPos += offsetPos * _Radius * 1.2f;
                        createPos.y += _Height * 0.8f;
                        break;
                    case Constants.ActorSizeType.Medium:
                        createPos += offsetPos * _Radius * 1.05f;
                        createPos.y += _Height * 0.65f;
                        break;
                    case Constants.ActorSizeType.Large:
                    case Constants.ActorSizeType.SuperLarge:
                        createPos += offsetPos * _Radius * 0.9f;
                        createPos.y += _Height * 0.5f;
                        break;
                }

                // While this type is the one being cached, the effect is placed at y -100, out of
                // sight.
                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
                    createPos = new Vector3(0f, -100f, 0f);

                // Slot 0 reuses a stored damage effect object when there is one; otherwise
                // AsyncCreateManager is asked to create it for this actor.
                if (this._beatenEffects[0] != null)
                {
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[0], createPos, this._Scale, offsetPos, this.transform, this.transform.position);
                }
                else
                {
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(this, 0, Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.NormalDamage), "AssetBundleCacheAutoDelete", createPos, this._Scale, offsetPos, this.transform, this.transform.position);
                }

                int effectPathKey;
                int index = -1;
                // Second effect: a wizard source's own defaultatk effect in slot 1, otherwise the
                // common critical hit spark in slot 2 or the normal one in slot 3.
                WizardBase wizard = buffEvent.GetRealOwner() as WizardBase;
                if (wizard != null)
                {
                    effectPathKey = wizard.GetEffectPathKey("defaultatk");
                    index = 1;
                }
                else
                {
                    if (isCritical)
                    {
                        effectPathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.CriAtkHit);
                        index = 2;
                    }
                    else
                    {
                        effectPathKey = Constants.CommonActorEffectPath.EffectPath(Constants.CommonActorEffectPrefab.NorAtkHit);
                        index = 3;
                    }
                }

                // This spark sits on the side facing the hit source, along offsetRot's backward
                // direction; at every size it is pushed out less and placed higher than the first
                // effect.
                Vector3 createPos2 = this.transform.position;
                switch (this._SizeType)
                {
                    case Constants.ActorSizeType.Undefined:
                    case Constants.ActorSizeType.Small:
                        createPos2 += ((offsetRot * Vector3.back) * _Radius * 0.3f);
                        createPos2.y += this._Height * 0.9f;
                        break;
                    case Constants.ActorSizeType.Medium:
                        createPos2 += ((offsetRot * Vector3.back) * _Radius * 0.45f);
                        createPos2.y += this._Height * 0.75f;
                        break;
                    case Constants.ActorSizeType.Large:
                    case Constants.ActorSizeType.SuperLarge:
                        createPos2 += ((offsetRot * Vector3.back) * _Radius * 0.6f);
                        createPos2.y += this._Height * 0.6f;
                        break;
                }

                if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
                    createPos2 = new Vector3(0f, -100f, 0f);

                // A stored spark is reset with only position and scale.
                if (this._beatenEffects[index] != null)
                {
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.ResetBeatenEffect(_beatenEffects[index], createPos2, this._Scale);
                }
                else
                {
                    SingletonGameObjectBase<AsyncCreateManager>.Instance.AddBeatenEffect(this, index, effectPathKey, "AssetBundleCacheAutoDelete", createPos2, this._Scale);
                }

                break;
        }
    }

    //------------------------------------------------------------------------
    public override int GetBeatenEffectPathKey(string hitTypeName, DamageEvent damageEvent = null)
    {
        int effectID = 0;

        // Names are matched case-insensitively, so the name must not be null; only two names have
        // fixed keys, and all others fall back to the base lookup.
        switch (hitTypeName.ToLower())
        {
            case "normal_001":
                effectID = 550115;
                break;

            case "sword_001":
                effectID = 550118;
                break;
        }

        if (effectID == 0)
            return base.GetBeatenEffectPathKey(hitTypeName, damageEvent);

        return effectID;
    }

    public override int GetEffectPathKey(string effectName)
    {
        return base.GetEffectPathKey(effectName);
    }



    //------------------------------------------------------
    //----- 연출
    //------------------------------------------------------
    public virtual string GetDirectionSkillActionClipName()
    {
        // The direction skill clip is skill animation 1 unless a subclass overrides it.
        return this.GetSkillAnimationName(1);
    }

    protected Constants.NpcSkillInfo GetSkillInfo(string columnName)
    {
        // Two-step lookup: the named column of the object row holds a skill row code, and every
        // timing and indicator field is read from that row.
        int skill_value = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(this._ObjectCode, columnName);
        Constants.NpcSkillInfo skillInfo = new Constants.NpcSkillInfo
        {
            _SkillAtferDelayMin = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "delay_min"),
            _SkillAtferDelayMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "delay_max"),
            _SkillCoolTime = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "cooltime"),
            _startDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "start_delay"),
            _targetDelay = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "target_delay"),
            _indicator_key = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "indicator_key"),
            _indicator_target = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "indicator_target"),
            _indicator_offset = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "indicator_offset"),
            _indicator_time = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "indicator_time"),
            _indicator_scaleX = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "indicator_x-scale"),
            _indicator_scaleY = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(skill_value, "indicator_y-scale")
        };

        return skillInfo;
    }

    protected bool IsVaildSkillCode(int objectCode, string columnName)
    {
        bool isVaild = true;
        // Valid means the column is non-zero, so negative codes also count; the row read is the
        // one given by objectCode, not this actor's own code.
        int skill_value = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(objectCode, columnName);
        if (skill_value == 0)
            isVaild = false;

        return isVaild;
    }

    public virtual string GetDirectionIdleClipName()
    {
        return Constants.ActorCommonAniName.idle_001.FastToString();
    }

    public virtual void Direction()
    {
        // Raises _DirectionTrigger before looping the idle animation from GetIdleAnimationName.
        _DirectionTrigger = true;
        string aniName = this.GetIdleAnimationName();
        this._AnimationController.Play(aniName, WrapMode.Loop);
    }

    public virtual void PreDirection()
    {

    }

    protected bool IsNoDirection()
    {
        // Direction is skipped in boss relay scenes and for object codes whose tens digit is 1,
        // e.g. 1234512 gives 123451 and then 1.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.ModeBossRelay)
            return true;

        if ((this._ObjectCode / 10) % 10 == 1)
            return true;

        return false;
    }

    //------------------------------------------------------
    // Status Apply
    //------------------------------------------------------
    public override void AddHp(int deltaHp, bool dontSendToNetwork)
    {
        base.AddHp(deltaHp, dontSendToNetwork);
    }

    //------------------------------------------------------
    public override void SetHp(int hp)
    {
        base.SetHp(hp);
    }

    //------------------------------------------------------
    // HP BAR
    //------------------------------------------------------
    public override void RefreshHpBar()
    {
        // A bar is created only for categories 2 and 3, when none is attached and this type is not
        // being cached. Category 4 has no bar of its own and asks BossRaidManager to refresh on
        // each call.
        if (this._hpBarCategory != 0 && null == this._UIHpbar && SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
        {
            switch (this._hpBarCategory)
            {
                case 2: this._UIHpbar = UICtnHpBarBoss.Create(this); break;
                case 3: this._UIHpbar = UICtnHpBarBossRelay.Create(this); break;
                case 4: SingletonGameObjectBase<BossRaidManager>.Instance.RefreshHp(); break;
            }
        }

        // An attached bar is refreshed, then hidden during caching and made invisible while the
        // HUD is switched off.
        if (null != this._UIHpbar)
        {
            this._UIHpbar.Refresh();
            if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType == GetType())
                this._UIHpbar.Hide();
            if (SingletonGameObjectBase<UIControlManager>.Instance._IsVisibleHUD == false)
                this._UIHpbar.IsVisible = false;
        }
    }

    //------------------------------------------------------
    public void SetHpBar(UICtnHpBarBase hpbar)
    {
        // Null bars are ignored and the first bar attached stays; another call cannot replace it
        // until DestroyHpBar clears the field.
        if (null == hpbar)
            return;

        if (null != this._UIHpbar)
            return;

        this._UIHpbar = hpbar;

        // The bar starts visible only for actors with a default buff code; others start hidden.
        if (this._DefaultBuffCode != 0)
            this._UIHpbar.IsVisible = true;
        else
            this._UIHpbar.Hide();
    }

    public virtual void DestroyHpBar()
    {
        if (null != this._UIHpbar)
        {
            // The UI container is destroyed by name and the reference cleared, so RefreshHpBar may
            // create a new bar later.
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(this._UIHpbar._name);
            this._UIHpbar = null;
        }
    }

    protected virtual float GetHpbarRatio()
    {
        // Ratio handed to AddHpbar for category 1 bars in Preset.
        return 1f;
    }

    //------------------------------------------------------
    // Buff
    //------------------------------------------------------
    public override bool CheckTakeBuff(BuffEvent buffEvt)
    {
        bool isTakeBuff = true;
        // Bosses and medium bosses refuse sleep, fear, stone, Magnet2 and frozen, then any
        // damage-motion or oust buff.
        if (GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.MediumBoss) || GameUtil.IsMarked((int)this._ExistType, (int)Constants.ActorExistType.Boss))
        {
            // Codes with no named enum member fall through the switch and stay accepted.
            switch ((BuffCodes)Enum.ToObject(typeof(BuffCodes), buffEvt._BuffCode))
            {
                case BuffCodes.Sleep:
                case BuffCodes.Fear:
                case BuffCodes.Stone:
                case BuffCodes.Magnet2:
                case BuffCodes.Frozen:
                    isTakeBuff = false;
                    break;
            }

            if (isTakeBuff)
                if (Buff.IsDamageMotionBuff(buffEvt._BuffCode))
                    isTakeBuff = false;
            if (isTakeBuff)
                if (Buff.IsOustBuff(buffEvt._BuffCode))
                    isTakeBuff = false;
        }
        // This check applies whatever the boss status and can only refuse a buff, never accept
        // one.
        if (this._IsIgnoreMovingDebuff)
        {
            switch ((BuffCodes)Enum.ToObject(typeof(BuffCodes), buffEvt._BuffCode))
            {
                case BuffCodes.Magnet:
                case BuffCodes.Oust:
                case BuffCodes.Magnet2:
                case BuffCodes.Oust2:
                    isTakeBuff = false;
                    break;
            }
        }
        return isTakeBuff;
    }

    public void IgnoreMovingDebuff(bool onoff = true)
    {
        // Called with no argument, it turns the immunity on.
        this._IsIgnoreMovingDebuff = onoff;
    }

    protected void ApplyDefaultBuff()
    {
        int buffCode = this._DefaultBuffCode;
        // Only positive codes are applied, and only the first event that GameUtil.GetBuffs returns
        // is taken.
        if (0 < buffCode)
        {
            List<BuffEvent> buffEvts = GameUtil.GetBuffs(buffCode, this, null);
            if (null != buffEvts && 0 < buffEvts.Count)
            {
                this.TakeBuff(buffEvts[0]);
            }
        }
    }

    //------------------------------------------------------
    public override void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
        // After the base handling, damage events add their down value to the down meter unless
        // super armor is on, and always wear the armor down by their break power;
        // CheckChangeDamageMotionState reads that meter.
        base.TakeDamage(buffEvent, effect);

        switch (buffEvent._BuffEventType)
        {
            case BuffEventType.Damage:
            case BuffEventType.ProjectileDamage:
                DamageEvent damageEvt = buffEvent as DamageEvent;
                if (damageEvt != null)
                {
                    if (this._bSuperArmor == false)
                        this._CurDownValue += damageEvt._DownValue;
                    this.armor.Decrease(damageEvt._ArmorBreakPower);
                }
                break;
        }
    }

    //------------------------------------------------------
    /// <summary>
    /// 크리티칼을 붙여 처리하기 힘든 곳에서 사용하면 좋을 듯. 호출하는 곳에서 처리하도록 하자. 여기저기서 호출해서 처리하는 부분이 길어지나..그건 어쩔 수 없음
    /// </summary>
    public override void TakeDamageProcess(float resultDamage, bool critical, BuffEvent buffEvt, Vector3? effectPosition = null)
    {
        #region HardCordDamageApply
        // 기존의 HardCode 부분 수정
        // 아래에 보면 특정 몬스터가 아니면 무조건 Hit 이펙트가 튐.
        // 1. 몬스터는 이펙트 Key를 가지며 시스템은 TakeDamageProcess가 실행될 때 이펙트를 출력함.
        //    몬스터마다 이펙트가 다르기 떄문에 시스템은 몬스터가 어떤 이펙트Key를 가졌는지 몰라도 가능함.
        // 2. 스킬이 몬스터를 타겟으로 Hit 이펙트 키를 설정해서 튀게하는 방법.
        //    즉, 아래와 같이 시스템이 개입해서 튀는 이펙트를 하지 않고,
        //    스킬이 이펙트 키를 가지고 몬스터를 타겟으로 설정해서 튀게 하는 경우
        // 현재는 1번 방법으로 개발된 상황이므로 2번으로 변경시 전체 검증이 필요함.
        // 아무튼 하드코딩 부분 수정되어있음.

        SceneType sceneType = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;

        // Boss raid damage is handled entirely in this first switch, and the second switch then
        // returns before the base processing.
        switch (sceneType)
        {
            case SceneType.ModeBossRelay:
                float bossRealyDmeg = resultDamage;
                if (this._CurrentHp - resultDamage < 0)
                    bossRealyDmeg = resultDamage - this._CurrentHp;
                break;

            case SceneType.BossRaid:
                {
                    // The hit counts as the local player's when it comes from the hero, from a
                    // projectile shot by the hero or the hero's pet, or from the hero's pet
                    // directly. The owner must not be null here, since IsPlayer is called on it
                    // without a check.
                    bool myDamage = false;
                    ObjectBase raidDamageOwner = buffEvt._Owner;
                    if (raidDamageOwner.IsPlayer())
                    {
                        Player player = raidDamageOwner as Player;
                        if (null != player && player.IsHero())
                            myDamage = true;
                    }
                    else
                    {
                        Projectile pj = raidDamageOwner as Projectile;
                        if (null != pj && null != pj._ShootingOwner)
                        {
                            if (pj._ShootingOwner.IsHero())
                                myDamage = true;
                            else if (pj._ShootingOwner.IsPet())
                            {
                                PetBase pj_pet = pj._ShootingOwner as PetBase;
                                if (null != pj_pet && null != pj_pet._Summoner && pj_pet._Summoner.IsHero())
                                    myDamage = true;
                            }
                        }
                        PetBase pet = raidDamageOwner as PetBase;
                        if (null != pet && null != pet._Summoner && pet._Summoner.IsHero())
                            myDamage = true;
                    }
                    // 내 데미지가 아니면 아래 루틴은 무시하고 진행함(summon에서 가능)
                    if (myDamage)
                    {
                        float bossRaidDmeg = resultDamage;
                        if (this._CurrentHp - resultDamage < 0)
                            bossRaidDmeg = resultDamage - this._CurrentHp;

                        // 추가 대미지 버프 적용 (알케네스전)
                        List<Buff> myBuffs = this._MyBuffs;
                        // Each BossHitDebuff on this actor raises the recorded damage by its value
                        // in percent, compounding: 1000 with two 20 percent debuffs becomes 1200,
                        // then 1440.
                        if (null != myBuffs && 0 < myBuffs.Count)
                        {
                            int myBuffCnt = myBuffs.Count;
                            for (int i = 0; i < myBuffCnt; i++)
                            {
                                int buffCode = myBuffs[i]._BuffCode;
                                if ((int)BuffCodes.BossHitDebuff != buffCode)
                                    continue;
                                bossRaidDmeg += (bossRaidDmeg * myBuffs[i]._BuffValue * 0.01f);
                            }
                        }

                        // Raid damage is recorded and shown only for the raid monster whose
                        // sequence matches the current raid info.
                        RaidMonsterBase raidMon = this as RaidMonsterBase;
                        if (null != raidMon
                            && null != SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo
                            && raidMon._RaidSeq == SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo._MonsterSeq)
                        {
                            SingletonGameObjectBase<BossRaidManager>.Instance.AddPlayerHitDamage(this, bossRaidDmeg);
                            this.ShowCombatValue(bossRaidDmeg, critical, buffEvt, effectPosition);
                        }
                        // The damage that first registers a threat also alerts nearby allies
                        // through AppriseDamaged; later damage only adds threat. Nothing is added
                        // while this type is being cached.
                        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
                        {
                            if (this._ThreatLevelList.Count == 0)
                            {
                                this.SetThreat(raidDamageOwner, (int)resultDamage, true);
                                if (0 < this._ThreatLevelList.Count)
                                    this.AppriseDamaged(raidDamageOwner);
                            }
                            else
                                this.SetThreat(raidDamageOwner, (int)resultDamage, true);
                        }
                    }

                    // Combo counts for hits by the hero or by a projectile the hero shot; pet hits
                    // add no combo.
                    if (buffEvt._BuffEventType == BuffEventType.Damage || buffEvt._BuffEventType == BuffEventType.ProjectileDamage)
                    {
                        bool isRaidMine = false;
                        if (raidDamageOwner.IsHero())
                            isRaidMine = true;
                        Constants.ObjectType bulletOwner = raidDamageOwner._ObjectType & Constants.ObjectType.Projectile;
                        if (0 != (int)bulletOwner)
                        {
                            Projectile pj = raidDamageOwner as Projectile;
                            if (null != pj && pj._ShootingOwner.IsHero())
                                isRaidMine = true;
                        }
                        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && isRaidMine)
                            SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(false);
                    }
                }
                break;
        }
        #endregion HardCordDamageApply

        // In boss raid the base damage processing and everything after it are skipped.
        switch (sceneType)
        {
            case SceneType.BossRaid:
                return;
        }

        base.TakeDamageProcess(resultDamage, critical, buffEvt, effectPosition);

        ObjectBase damageOwner = buffEvt._Owner;
        if (null == damageOwner)
            return;

        // A player owner counts as the local player's unless it is a puppet that is not an AI
        // puppet; its damage is recorded under its unique code either way.
        bool isMine = true;
        if (damageOwner.IsPlayer())
        {
            Player player = damageOwner as Player;
            if (null != player)
            {
                if (false == player.IsAIPuppet() && true == player.IsPuppet())
                    isMine = false;
                SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateAttackDamage(player._UniqueCode, (int)resultDamage);
            }
        }
        else
        {
            // You must be defining your owner before calling damage Messge.
            DamageEvent dmgEvent = buffEvt as DamageEvent;
            // For non-player owners the event must be a DamageEvent. A pet is replaced by its
            // summoner, and only hero, AI hero or AI puppet sources are recorded and counted as
            // the local player's.
            ObjectBase damageRealOwner = dmgEvent.GetRealOwner();
            if (null != damageRealOwner && damageRealOwner.IsPet())
                damageRealOwner = (damageRealOwner as PetBase)._Summoner;
            if (null != damageRealOwner)
            {
                if ((true == damageRealOwner.IsHero()) || (true == damageRealOwner.IsAIHero()) || (true == damageRealOwner.IsAIPuppet()))
                {
                    SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateAttackDamage(damageRealOwner._UniqueCode, (int)resultDamage);
                    isMine = true;
                }
                else
                    isMine = false;
            }
            else
            {
                isMine = false;
            }
        }
        // Fake single damage always shows its number, whatever the source.
        if (buffEvt._BuffCode == (int)BuffCodes.FakeDamageSingle || isMine)
            this.ShowCombatValue(resultDamage, critical, buffEvt, effectPosition);

        // Same threat and alert rule as the raid branch, here keyed on the event owner.
        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType())
        {
            if (this._ThreatLevelList.Count == 0)
            {
                this.SetThreat(damageOwner, (int)resultDamage, true);
                if (0 < this._ThreatLevelList.Count)
                    this.AppriseDamaged(damageOwner);
            }
            else
                this.SetThreat(damageOwner, (int)resultDamage, true);
        }

        if (buffEvt._BuffEventType == BuffEventType.Damage || buffEvt._BuffEventType == BuffEventType.ProjectileDamage)
        {
            bool isMine2 = false;
            if (damageOwner.IsHero())
                isMine2 = true;
            Constants.ObjectType bulletOwner = damageOwner._ObjectType & Constants.ObjectType.Projectile;
            if (0 != (int)bulletOwner)
            {
                Projectile pj = damageOwner as Projectile;
                if (null != pj && pj._ShootingOwner.IsHero())
                    isMine2 = true;
            }
            if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && isMine2)
                SingletonGameObjectBase<FieldPlayManager>.Instance.AddCombo(false);

            // A critical damage hit also shakes a boss-style HP bar.
            if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && critical)
            {
                UICtnHpBarBoss hp = this._UIHpbar as UICtnHpBarBoss;
                if (null != hp)
                    hp.Shake(0.3f, 4f, 0.02f, ShakeSupporter.ShakeType.Descend);
            }
        }

        // Kills are counted when the actor is dead after this hit and not being cached: infinity
        // mode reports the attacker's local position, other scenes count non-minions only.
        if (SingletonGameObjectBase<AsyncCreateManager>.Instance._CurCachingType != GetType() && this._IsDie == true)
        {
            switch (sceneType)
            {
                case SceneType.ModeInfinity:
                    {
                        SingletonGameObjectBase<ModeInfinityManager>.Instance.UpdateKillMonsterCount(this._ObjectCode, buffEvt._Owner.transform.localPosition);
                    }
                    break;

                default:
                    if (this._IsMinion == false)
                    {
                        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.UpdateMonsterKillCount(this._ObjectCode);
                    }
                    break;
            }
        }
    }

    protected void AppriseDamaged(ObjectBase sender)
    {
        // The radius actually used comes from the AddConstNotifySight renewal stat, which
        // EndCombat resets to the table vision.
        float notifySight = this._Status.GetStatus(Constants.ObjectStatType.NotifySight, Constants.ObjectStatValueType.Constant);
        notifySight = this._StatusRenewal.GetStatus(ObjectStatusType.AddConstNotifySight);

        // Finds objects of this actor's own force group in every direction and sends each an
        // AppriseDamagedEvent that carries the attacker.
        List<ObjectBase> foundOwners = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(this, notifySight, this._ForceGroup, 360f, 0.1f, Constants.ObjectType.All, false);
        AppriseDamagedEvent evt = new AppriseDamagedEvent(sender);
        for (int i = 0, cnt = foundOwners.Count; i < cnt; i++)
            foundOwners[i].OnMessage(this, evt);
    }

    //------------------------------------------------------
    // State Machine
    //------------------------------------------------------
    public override bool CheckChangeDamageMotionState()
    {
        if (_IsDie)
            return false;

        // Once the down meter reaches its maximum it is reset to 0 even when the answer is false;
        // e.g. a maximum of 100 after hits of 60 and 50 reads 110, resets, and allows a down
        // unless a listed state is active.
        if (this._CurDownValue >= this._MaxDownValue)
        {
            this._CurDownValue = 0;
            switch (this._CurrentStateKey)
            {
                case Constants.ObjectState.ActorKnockBack:
                case Constants.ObjectState.ActorStun:
                case Constants.ObjectState.ActorMagnet:
                case Constants.ObjectState.ActorStone:
                case Constants.ObjectState.ActorFrozen:
                    return false;

                default:
                    if (this._MaxDownValue < 0)
                        return false;   // 다운값이 0보다 작으면 무한히 다운이 되므로 예외처리....;;

                    return true;
            }
        }

        return false;
    }

    //------------------------------------------------------
    // State Machine
    //------------------------------------------------------
    public override void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
    {
        // Requests made while dead are dropped, and a repeated ActorNextActionThink is ignored so
        // the think state is not entered twice.
        if (this._StateMachine._CurrentKey == Constants.ObjectState.ActorDie)
            return;

        if (this._StateMachine._CurrentKey == Constants.ObjectState.ActorNextActionThink && stateKey == Constants.ObjectState.ActorNextActionThink)
            return;

        base.ChangeState(stateKey, isProxyState, args);
    }

    /// <summary>
    /// Called on armor break; the values set here stay until OnArmorRecovered puts back the Orig
    /// copies read in InitNpcParameter.
    /// </summary>
    protected virtual void OnArmorBreaked()
    {
        this._MaxDownValue = 1;                 // 아머브레이크 한방에 다운 시키기 위함
        this._KnockBackResistance = -1;         // 아머브레이크 다운인데 이어서 넉백모션 연출되는 것 방지
        this._StunResistance = 0;               // 아머브레이크 다운에 스턴 면역 시키기 위함
        // Stun resistance is 0 only for the length of this state change, then it is set to -1.
        this.ChangeState(Constants.ObjectState.ActorArmorBreak);
        this._StunResistance = -1;              // 아머브레이크에 스턴상태 들어간 직후 다시 원복
    }

    //------------------------------------------------------
    protected virtual void OnArmorRecovered()
    {
        // Restores the three values changed on break and refreshes the boss bar's armor progress.
        this._MaxDownValue = this._MaxDownValueOrig;
        this._KnockBackResistance = this._KnockBackResistanceOrig;
        this._StunResistance = this._StunResistanceOrig;
        this.UpdateArmorProgressBar();
    }

    //------------------------------------------------------
    protected virtual void OnArmorDamaged()
    {
        this.UpdateArmorProgressBar();
    }

    //------------------------------------------------------
    protected void UpdateArmorProgressBar()
    {
        // Only boss-style HP bars show armor progress; other bars, or no bar, are skipped.
        UICtnHpBarBoss cthb = this._UIHpbar as UICtnHpBarBoss;
        if (null == cthb)
            return;

        cthb.UpdateArmorProgress();
    }
    #endregion METHODS
}
