/*
 * Builds a moving attack object from a ProjectileInfo and runs it through a state machine that
 * something outside this file advances by calling ManualUpdate and ManualLateUpdate each frame.
 * Initialize copies the shooter, direction, life, hit and buff settings, then enters CommonStart.
 * The move state mutates this object's public fields (_LifeValue, _LifeCount, _CurAttackTickTime,
 * _AttackActorSeqs, _PrevPosition) as it moves, searches and spends life. Animation callbacks,
 * raised on the projectile or forwarded by ProjectileAniEventPlayer, become AnimationEvent
 * messages for the state machine. Destroy hands the projectile back to its controller and removes
 * the model object.
 */
using OBTARIX;
using System.Collections.Generic;
using UnityEngine;
using Proj;
public class Projectile : ObjectBase
{
    public LifeType _LifeType {get; protected set;}
    public MoveType _MoveType {get; protected set;}
    public LifeCountType _LifeCountType { get; protected set; }
    public HitType _HitType { get; protected set; }
    /// <summary>
    /// Remaining hit checks in Count mode; the move state decrements it every time it evaluates the
    /// end condition.
    /// </summary>
    public int _LifeCount;
    /// <summary>
    /// Remaining life in seconds or horizontal distance, depending on _LifeType; the move state
    /// subtracts from it each frame and ends the projectile once it drops below zero.
    /// </summary>
    public float _LifeValue;
    /// <summary>
    /// Countdown until the next hit search is allowed; while it is positive, target searches are
    /// skipped.
    /// </summary>
    public float _CurAttackTickTime;
    public Proj.Type _Type { get; protected set; }
    public float _TotalLifeTime { get; protected set; }
    public float _TotalMoveLength { get; protected set; }
    public bool _IsFinished { get; protected set; }
    public ObjectBase _ShootingOwner { get; protected set; }
    public ObjectBase _Target { get; protected set; }
    public Vector3 _MoveDirection { get; protected set; }
    public float _Velocity { get; protected set; }
    public float _AttackTickTime { get; protected set; }
    public int _AttackEffectPathKey { get; protected set; }
    public int _ExplosionEffectPathKey { get; protected set; }
    public List<BuffEvent> _Buffs { get; protected set; }
    /// <summary>
    /// Unique codes of objects already hit, used to skip repeat hits when _HitType is Once.
    /// </summary>
    public List<int> _AttackActorSeqs;
    /// <summary>
    /// Position before the latest straight-line step, used for the distance-based life and the
    /// sweep between frames.
    /// </summary>
    public Vector3 _PrevPosition;
    
    /// <summary>
    /// Fallback height for target searches when there is no shooter.
    /// </summary>
    public float _SpawnHeight { get; protected set;}
    public string _EffectPath { get; protected set; }
    public bool _IsLifeCount { get; protected set; }
    public ParticleController _particleController { get; protected set; }        
    public ProjectileController _Controller { get; protected set; }
    public GameObject _ModelObject { get; protected set; }
    public override float _MoveSpeed { get { return _Velocity; } }
    protected bool _isInit = false; // projectile 생성완료 여부.
    /// <summary>
    /// Created on the first registration; while null, IsDetectBuff rejects every code.
    /// </summary>
    protected List<int> _detectBuffCodes = null;
    protected override void Awake()
    {
        // The projectile flag is OR-ed in, so any type bits already set stay.
        _ObjectType |= Constants.ObjectType.Projectile;
        _IsLifeCount = true;
        // Incoming buff detection stays off until SetDetectBuff or SetDetectBuffs registers a
        // code.
        _IsDetect = false;        
        base.Awake();

        // Puts the default clip back to normal speed, since SetAnimationSpeed can change it; it
        // does nothing without an Animation component or clip.
        if (gameObject.animation != null && gameObject.animation.clip != null)
        {
            gameObject.animation[gameObject.animation.clip.name].speed = 1;
        }
    }

    /// <summary>
    /// projectile controller 를 연결. pooling 용.
    /// </summary>
    public void AttachController(ProjectileController ctl)
    {
        _Controller = ctl;
    }
    
    /// <summary>
    /// 애니메이션 재생 속도 변경
    /// </summary>
    public void SetAnimationSpeed(float speed)
    {
        if (gameObject.animation != null && gameObject.animation.clip != null)
        {
            gameObject.animation[gameObject.animation.clip.name].speed = speed;
        }
    }
    /// <summary>
    /// With null info, only the spawn flag, empty lists, particles, state machine, path and spawn
    /// height are set, and the movement and life settings keep whatever values they had. A supplied
    /// state machine replaces the current one, so InitStateMachine skips building the default
    /// states but still enters CommonStart.
    /// </summary>
    public virtual void Initialize(GameObject modelObject, Proj.ProjectileInfo info, StateMachine<Constants.ObjectState, System.Object> settingStateMachine)
    {
        _IsSpawned = true;
        // New lists on every call, so hit history from an earlier use is not carried over.
        _AttackActorSeqs = new List<int>();
        _Buffs = new List<BuffEvent>();
        if (info != null)
        {
            _ShootingOwner = info._Owner;
            _Target = info._Target;
            if (_ShootingOwner != null)
            {
                // Level and force groups come from the shooter, so hits are judged against the
                // shooter's side.
                _Level = _ShootingOwner._Level;
                _ForceGroup = _ShootingOwner._ForceGroup;
                _HostileForceGroup = _ShootingOwner._HostileForceGroup;
            }            
            _MoveDirection = info._MoveDirection;
            _LifeType = info._LifeType;
            _LifeValue = info._LifeValue;
            _MoveType = info._MoveType;
            _LifeCount = info._LifeCount;
            // A count of zero or less means hits never end the projectile and only life expiry
            // does; for example 3 selects Count mode and ends after three end checks.
            if (_LifeCount <= 0)
            {
                _LifeCountType = LifeCountType.NonCount;
            }
            else
            {
                _LifeCountType = LifeCountType.Count;
            }            
            _HitType = info._HitType;
            _Velocity = info._Velocity;
            _AttackTickTime = info._AttackTickTime;
            // A zero tick becomes 0.05 seconds so hit searches cannot repeat every frame; negative
            // values are kept as given.
            if (_AttackTickTime == 0)
            {
                _AttackTickTime = 0.05f;
            }
            _AttackEffectPathKey = info._AttackEffectPathKey;
            _ExplosionEffectPathKey = info._ExplosionEffectPathKey;
            // The info's list itself is stored, not a copy, and each buff is pointed at this
            // projectile as its owner.
            _Buffs = info._Buffs;
            for (int i = 0; i < _Buffs.Count; ++i)
            {
                _Buffs[i]._Owner = this;
            }
            _ModelObject = modelObject;
            _TotalLifeTime = 0f;
            _TotalMoveLength = 0f;
            _IsFinished = false;
            _isInit = true;
        }        
        InitParticleSystem();
        if (settingStateMachine != null)
        {
            _StateMachine = settingStateMachine;
        }
        InitStateMachine();

        // Subclasses supply their own pattern path; the base version returns an empty string.
        _EffectPath = SetPath();

        // Hit searches use this height; it is taken from the shooter when there is one, otherwise
        // from the projectile itself.
        if(_ShootingOwner != null)
        {
            _SpawnHeight = _ShootingOwner.transform.position.y;
        }
        else
        {
            _SpawnHeight = transform.position.y;
        }
    }

    /// <summary>
    /// The four default states are registered only when no machine exists yet, but the change to
    /// CommonStart happens on every call.
    /// </summary>
    public override void InitStateMachine()
    {
        if (_StateMachine == null)
        {
            _StateMachine = new StateMachine<Constants.ObjectState, object>();
            _StateMachine.SetGlobalState(new ProjectileGlobalState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonStart, new ProjectileReadyState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonMove, new ProjectileMoveState(this));
            _StateMachine.AddState(Constants.ObjectState.CommonEnd, new ProjectileFinishState(this));

        }
        ChangeState(Constants.ObjectState.CommonStart);
    }

    public override void ChangeState(Constants.ObjectState stateKey, bool isProxyState = true, params object[] args)
    {
        base.ChangeState(stateKey, isProxyState, args);
    }

    /// <summary>
    /// projectile 고유 패턴 path
    /// </summary>
    public virtual string SetPath()
    {
        string path = string.Empty;
        return path;
    }
    /// <summary>
    /// Lifetime is accumulated first, then the state machine runs, and then any move controller
    /// steps. A Straight move type is moved by the move state itself, not here.
    /// </summary>
    public void ManualUpdate()
    {
        _TotalLifeTime += Time.deltaTime;

        if (_StateMachine != null)
        {
            _StateMachine.Update();
        }
        if (_MoveController != null)
        {
            _MoveController.ManualUpdate();
        }

    }

    public virtual void ManualLateUpdate()
    {
        if (_StateMachine != null)
        {
            _StateMachine.LateUpdate();
        }
    }

    /// <summary>
    /// Linear search through every recorded hit.
    /// </summary>
    public bool IsExistAttackedActor(int seq)
    {
        if (_AttackActorSeqs.Contains(seq))
        {
            return true;
        }
        return false;
    }
  
    public void AddTotalMoveLength(float length)
    {
        _TotalMoveLength += length;
    }
    /// <summary>
    /// 완료 flag 변경.
    /// </summary>
    public void SetFinished(bool finish = true)
    {
        _IsFinished = finish;
    }

    /// <summary>
    /// Reuses a ParticleController found on this object or its children; only when none exists is
    /// one added to the root.
    /// </summary>
    protected void InitParticleSystem()
    {
        _particleController = gameObject.GetComponentInChildren<ParticleController>();
        if (_particleController == null)
        {
            _particleController = gameObject.AddComponent<ParticleController>();
        }
    }
    /// <summary>
    /// Depth first, sets the local position of every descendant to zero, not only the direct
    /// children.
    /// </summary>
    protected void SetChildPositionZero(Transform trans)
    {
        int max = trans.childCount;
        for (int i = 0; i < max; ++i)
        {
            if (trans.GetChild(i) != null)
            {
                trans.GetChild(i).transform.localPosition = new Vector3(0, 0, 0);    // 자식 객체도 로컬 포지션 0,0,0
                SetChildPositionZero(trans.GetChild(i));
            }
        }
    }
   
    /// <summary>
    /// The target is stored and announced through NetProxy even when null; the return value only
    /// reports whether a non-null target was given.
    /// </summary>
    public bool SetTarget(ObjectBase targetObj)
    {
        bool check = true;
        if (targetObj == null)
        {
            check = false;
        }
        _Target = targetObj;
        NetProxy.ProjectileProxy.Target(this);
        return check;
    }
    /// <summary>
    /// Duplicate codes are ignored, and detection is switched on even when the code was already
    /// present.
    /// </summary>
    public void SetDetectBuff(int buffCode)
    {
        if (_detectBuffCodes == null)
        {
            _detectBuffCodes = new List<int>();
        }
        if (!_detectBuffCodes.Contains(buffCode))
        {
            _detectBuffCodes.Add(buffCode);
        }
        _IsDetect = true;
    }
    /// <summary>
    /// buffCodes must not be null; each new code is added once, and detection is switched on even
    /// for an empty list.
    /// </summary>
    public void SetDetectBuffs(List<int> buffCodes)
    {
        if (_detectBuffCodes == null)
        {
            _detectBuffCodes = new List<int>();
        }
        for (int i = 0; i < buffCodes.Count; ++i)
        {
            if (!_detectBuffCodes.Contains(buffCodes[i]))
            {
                _detectBuffCodes.Add(buffCodes[i]);
            }
        }
        _IsDetect = true;
    }

    public bool IsDetectBuff(int buffCode)
    {
        if (_detectBuffCodes == null || !_detectBuffCodes.Contains(buffCode))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the buff made by BuffMaker after applying it, or null when none was made.
    /// </summary>
    public override Buff TakeBuff(BuffEvent buffEvent)
    {
        Buff buff = BuffMaker.MakeBuff(buffEvent, this);
        if (buff != null)
        {
            buff.Apply();
        }
        return buff;
    }
    /// <summary>
    /// The direction is stored normalized, so velocity alone sets the speed.
    /// </summary>
    public void SetMoveDirection(Vector3 dir)
    {
        _MoveDirection = dir.normalized;
    }
    /// <summary>
    /// Returns false when there is no state machine; otherwise passes on the machine's answer.
    /// </summary>
    public bool OnMessage(Projectile sender, BaseEvent evt)
    {
        if (_StateMachine == null)
        {
            return false;
        }
        return  _StateMachine.OnMessage(sender, evt);
    }
    /// <summary>
    /// Each animation callback wraps its argument in an AnimationEvent with an empty first field
    /// and sends it to this projectile's own state machine.
    /// </summary>
    public virtual void StartAttackEvent(int keyIndex)
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Attack, keyIndex));         
    }

    public virtual void MovingStartEvent(int keyIndex)
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.MovingStart, keyIndex));        
    }
    public virtual void MovingEndEvent(int keyIndex)
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.MovingEnd, keyIndex));
    }

    public virtual void StartAniEvent()
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.StartAni, 0));
    }
    
    public virtual void EndAniEvent()
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.EndAni, 0));
    }

    /// <summary>
    /// The name must not be null, because it is lowercased before sending.
    /// </summary>
    public virtual void SpwanEffectEvent(string effectName)
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.SpawnEffect, effectName.ToLower()));
    }

    public virtual void PlaySoundEvent(string soundName)
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.PlaySound, soundName.ToLower()));
    }

    public virtual void SpasticityEvent(int keyIndex)
    {
        OnMessage(this, new AnimationEvent(string.Empty, AnimationEventType.Spasticity, keyIndex));
    }

    /// <summary>
    /// Base cleanup runs first, then the controller takes the projectile back, and then the model
    /// object is destroyed through ResourceManager.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        if (_Controller != null)
        {
            _Controller.DisabledProjectile(this);
        }
        DestroyMeshObject();
    }

    public virtual void DestroyMeshObject()
    {
        if (_ModelObject != null)
        {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_ModelObject);
        }
    }
    public void SetRadius(float r)
    {
        _Radius = r;
    }
}

/// <summary>
/// Forwards the same animation callbacks to a projectile set through Init, for an animated object
/// other than the projectile itself; until Init is called, every callback does nothing.
/// </summary>
public class ProjectileAniEventPlayer : MonoBehaviour
{
    protected Projectile _owner;
    public void Init(Projectile owner)
    {
        _owner = owner;
    }

    public virtual void StartAttackEvent(int keyIndex)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Attack, keyIndex));           
        }
    }

    public virtual void MovingStartEvent(int keyIndex)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.MovingStart, keyIndex));
        }
    }
    public virtual void MovingEndEvent(int keyIndex)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.MovingEnd, keyIndex));
        }
    }

    public virtual void StartAniEvent()
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.StartAni, 0));
        }
    }

    public virtual void EndAniEvent()
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.EndAni, 0));
        }
    }

    /// <summary>
    /// As on the projectile, effect and sound names are lowercased, so they must not be null.
    /// </summary>
    public virtual void SpwanEffectEvent(string effectName)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.SpawnEffect, effectName.ToLower()));
        }
    }

    public virtual void PlaySoundEvent(string soundName)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.PlaySound, soundName.ToLower()));
        }
    }

    public virtual void SpasticityEvent(int keyIndex)
    {
        if (_owner != null)
        {
            _owner.OnMessage(_owner, new AnimationEvent(string.Empty, AnimationEventType.Spasticity, keyIndex));
        }
    }
}
