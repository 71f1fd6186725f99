using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of everything that lives on a stage or in the village (actors, buildings, projectiles,
/// stage objects). Holds the state machine, status, hit points, force groups and the controllers
/// the subclasses make in their Awake; the virtuals are the hooks they fill in.
/// </summary>
public abstract class ObjectBase : MonoBehaviour
{
    public StateMachine<Constants.ObjectState, object> _StateMachine;
    public AnimationControllerBase _AnimationController;
    public ObjectPartsControllerBase _PartsController;
    public ObjectStatus _Status;
    public ObjectStatusRenewal _StatusRenewal;
    public ActorMoveController _MoveController;
    public ObjectInterectionController _ObjectInterectionController;
    public ObjectMentController _ObjectMentController;
    public ObjectAudioController _ObjectAudioController;
    public ObjectDirectionController _DirectionController;
    public CombatValueOrderController _combatValueShowOrderController;
    public GameObject _Shadow;
    public GameObject[] _beatenEffects;

    public int _UniqueCode;
    public int _ObjectCode;
    public int _Level;
    public int _DefaultBuffCode;
    public int _damageSoundPathKey;
    public Constants.ObjectType _ObjectType;
    public Constants.ForceGroupType _ForceGroup;
    public Constants.ForceGroupType _HostileForceGroup;
    public Constants.ObjectState _AbsoluteStatKey;

    public float _CurrentHp;
    public float _Exp;
    public float _CurrentMp;
    public float _Height;
    public float _Scale = 1f;
    /// <summary>How far the object notices others: its status' sight.</summary>
    public float _NotifySight
    {
        get { return _StatusRenewal != null ? _StatusRenewal.GetResultStatus(ObjectResultStatus.NotifySight) : 0f; }
    }
    public float _DamageReduction;
    public float _TrueDamage;

    public bool _IsSpawned;
    public bool _IsDetect;
    public bool _IsPatrol;
    public bool _IsPlaySpawnEffect;
    public Vector3 _SpawnPosition;
    public Quaternion _SpawnRotation;

    public Constants.ObjectState _CurrentStateKey
    {
        get { return (_StateMachine != null) ? _StateMachine._CurrentKey : Constants.ObjectState.None; }
    }

    public CombatValueOrderController _CombatValueShowOrderController
    {
        get { return _combatValueShowOrderController; }
    }

    /// <summary>
    /// Dead once the hit points are used up; the states move a dead object into its die state.
    /// </summary>
    public bool _IsDie
    {
        get { return _CurrentHp <= 0f; }
    }

    public virtual float _MaxHp
    {
        get { return (_Status != null) ? _Status.GetResultStatus(Constants.ObjectStatType.MaxHp) : 0f; }
    }

    public virtual float _MaxMp
    {
        get { return (_Status != null) ? _Status.GetResultStatus(Constants.ObjectStatType.MaxMp) : 0f; }
    }

    public virtual float _MoveSpeed
    {
        get { return 0f; }
    }

    public virtual float _Radius { get; set; }

    public virtual bool _IsCompleteCreate
    {
        get { return _IsSpawned; }
    }

    /// <summary>
    /// Every object starts with the plain status; monsters and stage objects put their own in its
    /// place.
    /// </summary>
    protected virtual void Awake()
    {
        _Status = new ObjectStatus(this);
    }

    public virtual void InitStateMachine()
    {
    }

    public virtual void InitMeshObjectComponent()
    {
    }

    public virtual void InitNpcControllerRoot()
    {
    }

    protected virtual void InitObjectRootComponent()
    {
    }

    protected virtual void InitInterectionController()
    {
    }

    protected virtual void CompletePartsControllerProcess()
    {
        InitMeshObjectComponent();
    }

    protected virtual void RemovePartsControllerComponent()
    {
    }

    public virtual void SetObjectCode(int code)
    {
        _ObjectCode = code;
    }

    public virtual void Spawn()
    {
    }

    public virtual void SpawnChildObject()
    {
    }

    public virtual void Reset()
    {
    }

    /// <summary>
    /// Removes the object from the world.
    /// </summary>
    public virtual void Destroy()
    {
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject);
    }

    #region Type
    public virtual bool IsPlayer() { return false; }
    public virtual bool IsHero() { return false; }
    public virtual bool IsAIHero() { return false; }
    public virtual bool IsPuppet() { return false; }
    public virtual bool IsAIPuppet() { return false; }
    public virtual bool IsMonster() { return false; }
    public virtual bool IsPet() { return false; }
    public virtual bool IsNpc() { return false; }
    public virtual bool IsStatue() { return false; }

    public bool IsTrap()
    {
        return GameUtil.IsMarked((int)_ObjectType, (int)Constants.ObjectType.Trap);
    }

    public bool IsDefenseObject()
    {
        return GameUtil.IsMarked((int)_ForceGroup, (int)Constants.ForceGroupType.DefenseObject);
    }
    #endregion

    #region State
    /// <summary>
    /// Moves the state machine to stateKey; args reach the new state's SetActionValue.
    /// isProxyState is for subclasses that also tell the other players.
    /// </summary>
    /// <summary>
    /// Enters the state; isProxyState sends it to the other players of a match (a state that came
    /// from them is not sent back).
    /// </summary>
    public virtual void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
    {
        if (_StateMachine != null)
        {
            _StateMachine.ChangeState(stateKey, args);
            if (isProxyState)
            {
                NetProxy.ObjectProxy.State(this);
            }
        }
    }

    public bool IsAbleChangeState(Constants.ObjectState stateKey)
    {
        if (_StateMachine == null || !_StateMachine.IsExistKey(stateKey))
        {
            return false;
        }
        return _StateMachine._CurrentState == null || _StateMachine._CurrentState.IsAbleChange();
    }

    public virtual bool OnMessage(object sender, BaseEvent evt)
    {
        return _StateMachine != null && _StateMachine.OnMessage(sender, evt);
    }

    public virtual void StageEventAction(Constants.StageEventState type)
    {
    }
    #endregion

    #region Hp
    public virtual void SetHp(int hp)
    {
        _CurrentHp = Mathf.Clamp(hp, 0f, _MaxHp);
        RefreshHpBar();
    }

    /// <summary>
    /// Changes the hp and sends the change to the other players of a match, unless it came from
    /// them (dontSendToNetwork).
    /// </summary>
    public virtual void AddHp(int deltaHp, bool dontSendToNetwork = false)
    {
        SetHp((int)_CurrentHp + deltaHp);
        if (!dontSendToNetwork)
        {
            NetProxy.ObjectProxy.AddHp(this, deltaHp);
        }
    }

    public virtual void RefreshHpBar()
    {
    }
    #endregion

    #region Force group
    protected virtual void SetForceGroup()
    {
    }

    public void ChangeForceGroup(Constants.ForceGroupType forceGroup)
    {
        _ForceGroup = forceGroup;
    }

    public void AddForceGroup(Constants.ForceGroupType forceGroup)
    {
        _ForceGroup |= forceGroup;
    }
    #endregion

    #region Buff
    public virtual void TakeDamage(BuffEvent buffEvent, bool effect = true)
    {
    }

    public virtual Buff TakeBuff(BuffEvent buffEvent)
    {
        return null;
    }

    public virtual void TakeBuffProcess(Buff newBuff)
    {
    }

    public virtual void RemoveBuffProcess(Buff removeBuff)
    {
    }

    public virtual void SetSendBuffEvent(BuffEvent evt)
    {
    }

    public void SetSendBuffEvents(List<BuffEvent> evts)
    {
        if (evts == null)
        {
            return;
        }
        for (int i = 0; i < evts.Count; ++i)
        {
            SetSendBuffEvent(evts[i]);
        }
    }

    public virtual void DistributionBuffEvent(List<ObjectBase> objList, BuffEvent evt)
    {
        for (int i = 0; i < objList.Count; ++i)
        {
            DistributionBuffEvent(objList[i], evt);
        }
    }

    public virtual void DistributionBuffEvent(ObjectBase obj, BuffEvent evt)
    {
        if (obj != null)
        {
            obj.TakeBuff(evt);
        }
    }

    /// <summary>
    /// Marks the object as immune to damage, or not.
    /// </summary>
    public void SetDamageImmunity(bool isImmunity)
    {
        _isDamageImmunity = isImmunity;
    }

    private bool _isDamageImmunity;
    #endregion

    #region Effect and sound
    public virtual void BeatenEffect(BuffEvent buffEvent, bool isCritical = false)
    {
    }

    public virtual int GetBeatenEffectPathKey(string hitTypeName, DamageEvent damageEvent = null)
    {
        return 0;
    }

    public virtual int GetEffectPathKey(string effectName)
    {
        return 0;
    }

    public void PlayDamageSound(int pathKey, float volume = 1f)
    {
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(pathKey, volume);
    }

    public void PlayHitSound(int pathKey, float volume = 1f)
    {
        SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(pathKey, volume);
    }
    #endregion

    #region Interection
    public virtual void PlayInterectionOnEffect()
    {
    }

    public virtual void PlayInterectionOffEffect()
    {
    }

    protected virtual void TalkingQuest()
    {
    }

    protected virtual void EnterBuilding()
    {
    }

    protected virtual void Touch()
    {
    }
    #endregion

    /// <summary>
    /// True when nothing solid stands at the point maxDistance along direction from position.
    /// </summary>
    public bool IsValidPoint(Vector3 direction, Vector3 position, float minDistance, float maxDistance, Constants.ForceGroupType forceGroup, float angle, float radius, Constants.ObjectType objectType)
    {
        return Physics.OverlapSphere(position + direction.normalized * maxDistance, radius).Length == 0;
    }
}
