/*
 * Defines the states a projectile's machine runs through: Ready waits a short delay, Move steps
 * the projectile, spends its life, searches for targets and spawns hit effects, and Finish waits
 * and then raises the owner's finished flag. The global state sits beside these and applies
 * incoming buff events whose code the projectile has registered. Every state reads and writes the
 * owning Projectile's public fields, so the owner carries the life, tick and hit history from
 * frame to frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parameterless constructors leave _owner null until SetOwner is called.
/// </summary>
public class BaseProjectileState : State<object>
{
    protected Projectile _owner;

    protected BaseProjectileState() { }
    protected BaseProjectileState(Projectile owner)
    {
        _owner = owner;
    }
    public virtual void SetOwner(Projectile owner)
    {
        _owner = owner;
    }
}

public class ProjectileGlobalState : BaseProjectileState
{
    public ProjectileGlobalState() { }
    public ProjectileGlobalState(Projectile owner)
        : base(owner)
    {
    }

    /// <summary>
    /// Only buff events with a registered code are applied to the projectile; every message,
    /// handled or not, returns false.
    /// </summary>
    public override bool OnMessage(object sender, BaseEvent evt)
    {
        switch (evt._commonEventType)
        {           
            case CommonEventType.BuffEvent:
                {
                    BuffEvent buffEvent = evt as BuffEvent;
                    if (_owner.IsDetectBuff(buffEvent._BuffCode))
                    {
                        _owner.TakeBuff(buffEvent);
                    }
                }
                break;           
        }
        return false;
    }
}

public class ProjectileReadyState : BaseProjectileState
{
    /// <summary>
    /// Default wait of 0.05 seconds before moving, unless SetActionValue supplies another.
    /// </summary>
    protected float _delayTime = 0.05f;

    public ProjectileReadyState() { }
    public ProjectileReadyState(Projectile owner)
        : base(owner)
    {
    }

    /// <summary>
    /// args must hold at least one element; a first value that is not a float leaves the delay
    /// unchanged.
    /// </summary>
    public override void SetActionValue(params object[] args)
    {
        if(args[0] is float)
        {
            _delayTime = (float)args[0];
        }        
    }

    /// <summary>
    /// Moves on once the delay is strictly below zero. For example, 0.05 with 0.02-second frames
    /// gives 0.03, 0.01 and then -0.01, so the switch happens on the third frame. This class never
    /// restores the delay, so a later entry moves on at its first Update unless a new delay is set.
    /// </summary>
    public override void Update()
    {
        base.Update();

        _delayTime -= Time.deltaTime;

        if(_delayTime < 0)
        {
            _owner.ChangeState(Constants.ObjectState.CommonMove);
        }
    }
}

public class ProjectileMoveState : BaseProjectileState
{
    /// <summary>
    /// Set when the life value drops below zero; Leave clears it.
    /// </summary>
    protected bool _isLifeEnd = false;
    public ProjectileMoveState() { }
    public ProjectileMoveState(Projectile owner)
        : base(owner)
    {
    }    

    /// <summary>
    /// Per frame, it checks the shooter's death, moves, counts down the hit tick, and then spends
    /// life and searches for hits, ending or spawning an effect as needed.
    /// </summary>
    public override void Update()
    {
        // projectile move 중에 주인이 죽은 경우에 대한 예외처리       
        if (_owner._ShootingOwner != null)
        {
            Actor ownerActor = _owner._ShootingOwner as Actor;
            if(ownerActor != null)
            {
                // Only a shooter whose exist type has the Default or Model bit is checked; if it
                // is dead, the projectile ends this frame without moving or hitting.
                if(GameUtil.IsMarked((int)ownerActor._ExistType, (int)Constants.ExistType.Default) || GameUtil.IsMarked((int)ownerActor._ExistType, (int)Constants.ExistType.Model))
                {
                    if(ownerActor._IsDie == true)
                    {
                        _owner.ChangeState(Constants.ObjectState.CommonEnd);
                        return;   // 주인이 죽었으니 종료 state로 변경
                    }
                }
            }          
        }        
        // projectile의 이동 타입에 따라 이동
        switch (_owner._MoveType)
        {
            // Only Straight is moved here; any other move type leaves the position to other code.
            case Proj.MoveType.Straight:
                MoveStraight();
                break;
        }
        // The tick only counts down while positive, so it settles at or just below zero.
        if (_owner._CurAttackTickTime > 0)
        {
            _owner._CurAttackTickTime -= Time.deltaTime;
        }

        // Life end is checked every frame and hits only once the hit tick has run out; they only
        // trigger an effect or end the projectile once the hit tick has run out.
        if (CheckAttackProcess() == true && _owner._CurAttackTickTime <= 0)
        {
            // CheckAttackProcess is evaluated first, so life is spent every frame even while the
            // tick is still running. CheckEndState also uses up one life count each time it is
            // reached.
            if (CheckEndState() == true)
            {
                // The explosion effect plays only when hits used up the count; when life ran out,
                // the projectile ends without it.
                if (_isLifeEnd == false)
                {
                    CollisionEffect(_owner._ExplosionEffectPathKey);
                }
                _owner.ChangeState(Constants.ObjectState.CommonEnd);
            }
            else
            {
                // On a hit that does not end the projectile, the hit effect plays and the tick
                // restarts. For example, with 0.05 the next search waits at least 0.05 seconds.
                CollisionEffect(_owner._AttackEffectPathKey);
                _owner._CurAttackTickTime = _owner._AttackTickTime; // 공격 끝나면 이건 다시 돌리고.
            }
        }
    }


    /// <summary>
    /// 각 lifecount 타입에 따른 리턴
    /// </summary>
    protected bool CheckEndState()
    {
        // NonCount ends only on life expiry. Count decrements on every call, including one caused
        // by life expiry, so a count of 3 ends on the third call.
        bool retVal = false;
        switch(_owner._LifeCountType)
        {
            case Proj.LifeCountType.NonCount:
                if(_isLifeEnd == true)
                {
                    retVal = true;
                }
                break;
            case Proj.LifeCountType.Count:
                _owner._LifeCount--;
                if(_owner._LifeCount <= 0 || _isLifeEnd == true)
                {
                    retVal = true;
                }
                break;
        }

        return retVal;
    }

    /// <summary>
    /// 일직선 이동.
    /// </summary>
    protected void MoveStraight()
    {
        // The previous position is saved before stepping, for the length life and the sweep. For
        // example, velocity 10 and a 0.02-second frame move 0.2 units; a zero direction normalizes
        // to zero and does not move.
        _owner._PrevPosition = _owner.transform.position;
        _owner.transform.position += (_owner._MoveDirection.normalized * _owner._Velocity * Time.deltaTime);
        float addLength = Vector3.Distance(_owner._PrevPosition, _owner.transform.position);
        _owner.AddTotalMoveLength(addLength);
    }
    
    protected bool CheckAttackProcess()
    {
        bool retVal = false;

        // delta = 0 일 경우는 스킵시켜 준다.
        if(Time.deltaTime <= 0)
        {
            return retVal;
        }

        // Any life type other than Length or Time returns false, so such a projectile ends only
        // through its shooter's death.
        switch (_owner._LifeType)
        {
            case Proj.LifeType.Length:
                retVal = LengthProcess();
                break;
            case Proj.LifeType.Time:
                retVal = TimeProcess();
                break;
        }

        return retVal;
    }
    /// <summary>
    /// Searches and distributes the list GameUtil.CloneBuffList returns rather than the
    /// projectile's own _Buffs.
    /// </summary>
    protected virtual bool CrashProcess()
    {
        if (_owner._CurAttackTickTime > 0)
        {
            return false;
        }
        // 투사체 는 버프 벡터의 scope 를 기준점으로 타겟 지점을 찾아서 서치.        
        List<BuffEvent> tempBuffs = GameUtil.CloneBuffList(_owner._Buffs);        
        List<ObjectBase> targets = SearchTarget(tempBuffs);   
        return Crash(tempBuffs, targets);
    }

    protected List<ObjectBase> SearchTarget(List<BuffEvent> tempBuffs)
    {
        // The search height follows the shooter's current height, falling back to the spawn height
        // when there is none.
        float posY = _owner._SpawnHeight;
        if (_owner._ShootingOwner != null)
        {
            posY = _owner._ShootingOwner.transform.position.y;
        }

        List<ObjectBase> objects = ObjectManager.Instance.SearchBuffsTargets(tempBuffs, new Vector3(_owner.transform.position.x, posY, _owner.transform.position.z), _owner._MoveDirection.normalized);
        
        // 이전 위치까지의 distance 가 스킬 스코프 보다 크다면 line sweep 수행.
        
        // 버프의 scope 중 가장 큰 걸 선택.
        float scope = 0.0f;
        // The widest buff scope sets the spacing of the extra sweep points.
        for (int i = 0, max = tempBuffs.Count; i < max; ++i)
        {
            if (tempBuffs[i]._BuffScope > scope)
            {
                scope = tempBuffs[i]._BuffScope;                
            }
        }
        float totalDistance = Vector3.Distance(_owner.transform.position, _owner._PrevPosition);
        // When one frame's step is longer than the scope, extra searches run backwards along the
        // horizontal direction at each whole multiple of the scope. For example, scope 1 and a 2.5
        // step search at offsets 1 and 2, then stop at 3. The step length includes height, but the
        // offsets use only the x and z of the direction.
        if (scope > 0 && totalDistance > scope)
        {
            float addTotal = 0;
            while (true)
            {
                addTotal += scope;
                if (addTotal > totalDistance)
                {
                    break;
                }
                Vector3 targetPos = new Vector3(_owner.transform.position.x, posY, _owner.transform.position.z) - (new Vector3(_owner._MoveDirection.normalized.x, 0, _owner._MoveDirection.normalized.z) * (addTotal));
                List<ObjectBase> tempObjs = ObjectManager.Instance.SearchBuffsTargets(tempBuffs, targetPos, _owner._MoveDirection.normalized);
                for (int i = 0, max = tempObjs.Count; i < max; ++i)
                {
                    // Objects found at several sweep points are kept once.
                    if (objects.Contains(tempObjs[i]) == false)
                    {
                        objects.Add(tempObjs[i]);
                    }
                }
            }
        }
        
        List<ObjectBase> finalTargets = new List<ObjectBase>();
        for (int i = 0, max = objects.Count; i < max; ++i)
        {
            // With HitType Once, objects hit before are dropped. Otherwise every object found is
            // hit again on each tick and its code is still recorded.
            if (_owner._HitType == Proj.HitType.Once)
            {
                if (_owner.IsExistAttackedActor(objects[i]._UniqueCode))
                {
                    continue;
                }
            }
            _owner._AttackActorSeqs.Add(objects[i]._UniqueCode);
            finalTargets.Add(objects[i]);
        }
        return finalTargets;
    }

    /// <summary>
    /// Every buff goes to the whole target list; the result is true only when at least one target
    /// exists.
    /// </summary>
    protected bool Crash(List<BuffEvent> tempBuffs, List<ObjectBase> targets)
    {
        if(targets == null || targets.Count == 0)
        {
            return false;
        }

        if (targets.Count > 0 && targets.Count > 0)
        {
            for (int i = 0, max = tempBuffs.Count; i < max; ++i)
            {
                ObjectManager.Instance.DistributionBuffEvent(targets, tempBuffs[i]);
            }
            return true;
        }        
        return false;
    }
    /// <summary>
    /// Checked life runs out once it is below zero, not at zero; a hit search happens on every
    /// frame where life was still above zero and the hit tick has run out.
    /// </summary>
    protected bool TimeProcess()
    {
        // For example, life 0.03 with 0.02-second frames gives 0.01 with a search, then -0.01 with
        // a search, and the second frame also reports the end.
        bool retVal = false;
        if (_owner._LifeValue > 0)
        {
            _owner._LifeValue -= Time.deltaTime;
            retVal = CrashProcess();
        }
        if (_owner._LifeValue < 0)
        {
            _isLifeEnd = true;
            retVal = true;
        }
        return retVal;
    }
    protected virtual bool LengthProcess()
    {
        bool retVal = false;
        if (_owner._LifeValue > 0)
        {
            // Height is zeroed, so only horizontal travel since _PrevPosition is spent. For
            // example, life 5 and a 0.2 step leave 4.8.
            Vector3 curPos = _owner.transform.position;
            curPos.y = 0;
            Vector3 prevPos = _owner._PrevPosition;
            prevPos.y = 0;

            _owner._LifeValue -= Vector3.Distance(curPos, prevPos);
           

            retVal = CrashProcess();
        }
        if (_owner._LifeValue < 0)
        {
            _isLifeEnd = true;
            retVal = true;
        }

        return retVal;
    }

    protected virtual void CollisionEffect(int pathKey)
    {
        // A key of zero or less means no effect.
        if(0 < pathKey)
        {
            // The prefab is loaded first only to check whether it carries a SimpleParticle, which
            // decides whether ParticleManager or EffectManager spawns it.
            GameObject effect = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, Constants.ResourceLoadType.AssetBundleNoCache) as GameObject;
            if(effect != null)
            {
                if(effect.GetComponent<SimpleParticle>() != null)
                {
                    SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(pathKey, Constants.ResourceLoadType.AssetBundleCacheAutoDelete, _owner.transform.position, _owner.transform.rotation, null, null);
                }
                else
                {
                    SimpleEffect effectTemp
                     = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(pathKey
                                                                                    , Constants.ResourceLoadType.AssetBundleCacheAutoDelete
                                                                                    , _owner.transform);
                    if(effectTemp != null)
                    {
                        // The effect is moved under EffectManager so it stops following the
                        // projectile, and it removes itself after one second.
                        effectTemp.SetParent(EffectManager.Instance.transform);
                        effectTemp.SelfDestroy(1.0f);
                    }
                }
            }            
        }
    }

    public override void Leave()
    {
        base.Leave();
        // Clearing the flag lets the next entry into this state judge life afresh.
        _isLifeEnd = false;
    }
}

public class ProjectileFinishState : BaseProjectileState
{
    /// <summary>
    /// A zero delay sets the finished flag on the first Update with a positive frame time.
    /// </summary>
    protected float _delayTime = 0;
    public ProjectileFinishState() { }
    public ProjectileFinishState(Projectile owner)
        : base(owner)
    {
    }

    public override void Update()
    {
        base.Update();
        _delayTime -= Time.deltaTime;
        if(_delayTime < 0)
        {
            _owner.SetFinished(true);
        }
    }
}


/// <summary>
/// Same as ProjectileFinishState, but it also removes the owner's shadow on entry.
/// </summary>
public class ProjectileFinish2State : BaseProjectileState
{
    protected float _delayTime = 0;
    public ProjectileFinish2State() { }
    public ProjectileFinish2State(Projectile owner)
        : base(owner)
    {
    }
    public override void Enter()
    {
        base.Enter();
        ShadowManager.Instance.RemoveShadow(_owner.gameObject);
    }
    public override void Update()
    {
        base.Update();
        _delayTime -= Time.deltaTime;
        if (_delayTime < 0)
        {
            _owner.SetFinished(true);
        }
    }
}
