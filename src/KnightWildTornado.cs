/*
 * Fires the knight's wild tornado skill as a pair of mirrored projectiles, each driven by its own
 * three-state machine. Each projectile starts in the ready state, which spawns a start particle
 * beside the owner and steers it toward a target until the effect reports its trigger. The
 * position, rotation and remaining tick time are then handed in a TornadoInfo to the move state,
 * which places the projectile there and chases targets until its life runs out. The end state
 * deletes the looping particle, unregisters the projectile from the knight and finishes it. The
 * two projectiles are linked as friends so their target searches never pick the same unique code,
 * and both moving states apply the projectile's buffs on a repeating tick.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnightWildTornado : ProjectileController
{
    /// <summary>
    /// Snapshot passed from the ready state to the move state through ChangeState, so the tornado
    /// continues from where the start effect ended and keeps its partly elapsed tick timer.
    /// </summary>
    public struct TornadoInfo
    {
        public Vector3 pos;
        public Quaternion rot;
        public float curTickTime;
    }

    /// <summary>
    /// Owner cast to KnightBase; it is used to look up the skill for damage values and is passed as
    /// the shooter to CreateProjectile.
    /// </summary>
    private KnightBase _knight;
    private int _skillCode;
    private int _effectLevel;
    private List<BuffEvent> _buffEvents;

    /// <summary>
    /// The buff list is stored as given and cloned separately for each projectile in
    /// MakeProjectile.
    /// </summary>
    public KnightWildTornado(ObjectBase owner, int skillCode, int effectLevel, List<BuffEvent> buffEvents) : base(owner)
    {
        _knight = owner as KnightBase;
        _skillCode = skillCode;
        _effectLevel = effectLevel;
        _buffEvents = buffEvents;
    }

    /// <summary>
    /// Builds both tornadoes, turned 70 degrees either way, and appends them to the inherited
    /// _enableProjectiles list, which is returned with any earlier contents kept. The second one
    /// uses uniqueCode - 1, so 10 gives codes 10 and 9, while 0 gives 0 to both.
    /// </summary>
    protected override List<Projectile> MakeProjectile(int uniqueCode)
    {
        Projectile leftTornado = MakeProjectile(uniqueCode, 70f);
        Projectile rightTornado = MakeProjectile(uniqueCode != 0 ? uniqueCode - 1 : 0, -70f);

        // Friends are linked only after both projectiles exist, with each pointing at the other.
        SetFriendTorando(leftTornado, rightTornado);
        SetFriendTorando(rightTornado, leftTornado);

        _enableProjectiles.Add(leftTornado);
        _enableProjectiles.Add(rightTornado);
        return _enableProjectiles;
    }

    private Projectile MakeProjectile(int uniqueCode, float angle)
    {
        // Each projectile gets its own clone of the buff list, so SetDamageValue on one writes
        // neither into the other's buffs nor into the shared _buffEvents.
        List<BuffEvent> clonedBuffEvents = GameUtil.CloneBuffList(_buffEvents);
        Skill skill = _knight.GetSkill(_skillCode);
        skill.SetDamageValue(clonedBuffEvents, 1f);

        Proj.EffectProjectileInfo projectileInfo = GameUtil.GetDefaultEffectProjectileInfo(_owner, clonedBuffEvents);
        // Only heroes, AI heroes and AI puppets get a target picked here; for other owners the
        // target starts unset.
        if (_owner.IsHero() || _owner.IsAIHero() || _owner.IsAIPuppet())
        {
            projectileInfo._Target = GameUtil.SearchEnemy(_owner, 0.099999994f, 360f, true);
        }

        // The owner's up vector scaled by the angle is used as Euler angles, so for an upright
        // owner this is a yaw of +70 or -70 degrees applied before the owner's rotation, giving
        // mirrored forward directions.
        Vector3 dir = _owner.transform.rotation * Quaternion.Euler(_owner.transform.up * angle) * Vector3.forward;

        // The ready state receives the launch direction for its start particle; the move and end
        // states need only the skill code and effect level, because their position arrives in
        // TornadoInfo and their particle through SetActionValue.
        StateMachine<Constants.ObjectState, object> stateMachine = new StateMachine<Constants.ObjectState, object>();
        stateMachine.SetGlobalState(new EffectProjectileGlobalState());
        stateMachine.AddState(Constants.ObjectState.CommonStart, new KnightTornadoReadyState(_skillCode, _effectLevel, dir));
        stateMachine.AddState(Constants.ObjectState.CommonMove, new KnightTornadoMoveState(_skillCode, _effectLevel));
        stateMachine.AddState(Constants.ObjectState.CommonEnd, new KnightTornadoEndState(_skillCode, _effectLevel));

        return SingletonGameObjectBase<ObjectManager>.Instance.CreateProjectile(_knight, _skillCode, _owner.GetEffectPathKey("tornado_cell"), "AssetBundleCacheNoDelete", _owner.transform.position, projectileInfo, stateMachine, null, true, uniqueCode);
    }

    /// <summary>
    /// Walks every state in my's state machine and gives friend to whichever of the three tornado
    /// state types it is; other states are left alone. It is called once in each direction so both
    /// projectiles know each other.
    /// </summary>
    protected void SetFriendTorando(Projectile my, Projectile friend)
    {
        foreach (KeyValuePair<Constants.ObjectState, State<object>> pair in my._StateMachine._States)
        {
            KnightTornadoReadyState readyState = pair.Value as KnightTornadoReadyState;
            if (readyState != null)
                readyState.SetFriend(friend);

            KnightTornadoMoveState moveState = pair.Value as KnightTornadoMoveState;
            if (moveState != null)
                moveState.SetFriend(friend);

            KnightTornadoEndState endState = pair.Value as KnightTornadoEndState;
            if (endState != null)
                endState.SetFriend(friend);
        }
    }

    //------------------------------------------------------[ 와일드 토네이도 블릿 ]
    public class KnightTornadoReadyState : BaseProjectileState
    {
        /// <summary>
        /// Resolved from the projectile's shooting owner on the first Enter, because the
        /// three-argument constructor leaves _owner unset.
        /// </summary>
        protected KnightBase _knight = default(KnightBase);
        /// <summary>
        /// The start effect; it is re-parented away from the projectile so steering it does not
        /// move the projectile, and its trigger flag decides when to switch to the move state.
        /// </summary>
        protected SimpleParticle _startParticle = null;

        /// <summary>
        /// Null until the first Enter copies the projectile's _AttackTickTime; later entries keep
        /// that first value.
        /// </summary>
        protected float? _totalTickTime = null;
        /// <summary>
        /// Counts down in Update, and once it drops below zero LateUpdate resets it to
        /// _totalTickTime and distributes buffs. Starting at 0, the first counted frame takes it to
        /// -deltaTime, so the first buff tick comes at once.
        /// </summary>
        protected float _curTickTime = 0f;

        protected int _MyCode;
        /// <summary>
        /// The paired tornado; its current target is skipped in this one's search so the two spread
        /// onto different enemies.
        /// </summary>
        protected Projectile _friend;
        protected int _effectLevel = 1;

        protected Vector3 _dir = new Vector3(0, 0, 0);

        public KnightTornadoReadyState() { }
        public KnightTornadoReadyState(Projectile owner) : base(owner) { }
        public KnightTornadoReadyState(int myCode, int effectLevel, Vector3 dir)
        {
            _MyCode = myCode;
            _effectLevel = effectLevel;
            _dir = dir;
        }

        public void SetFriend(Projectile friend)
        {
            _friend = friend;
        }

        public override void Enter()
        {
            if (_knight == null)
                _knight = _owner._ShootingOwner as KnightBase;

            // The effect key appends the effect level, so level 2 loads "tornado_start2"; the
            // particle plays at the knight's attack speed.
            _startParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_knight.GetEffectPathKey("tornado_start" + _effectLevel.ToString()), "AssetBundleCacheNoDelete", _owner.transform);
            _startParticle.SetPlaySpeed(_knight._AtkSpeed);
            _startParticle.transform.forward = _dir;
            // Moved under the particle manager so the effect stays where it is steered instead of
            // following the projectile's transform.
            _startParticle.transform.parent = SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;
            // Offset by 1.5 * 0.01 = 0.015 units from the projectile along the launch direction.
            _startParticle.transform.position = _owner.transform.position + (_dir * 1.5f * 0.01f);

            if (_totalTickTime == null)
                _totalTickTime = _owner._AttackTickTime;
        }

        public override void Update()
        {
            // When the knight has died, the tornado goes straight to the end state. The true
            // passed here is ignored by the end state because it is not a SimpleParticle.
            if (_knight._IsDie)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd, true);
                return;
            }

            // Once the start effect reports its trigger, the world position of its child named
            // "Particle_tornado" becomes the move state's starting point, together with the
            // effect's rotation and the remaining tick time.
            if(_startParticle.IsTriggerOn)
            {
                TornadoInfo tornadoInfo = new TornadoInfo();

                Transform findChildTransform = GameUtil.FindTransformByName(_startParticle.transform, "Particle_tornado");
                tornadoInfo.pos = findChildTransform.transform.position;

                tornadoInfo.rot = _startParticle.transform.rotation;
                tornadoInfo.curTickTime = _curTickTime;
                _owner.ChangeState(Constants.ObjectState.CommonMove, false, tornadoInfo);
                return;
            }

            // Retargets when there is no target, the target is dead, or the friend holds the same
            // one. The early return means neither movement nor the tick countdown advances on such
            // a frame. Owners other than heroes, AI heroes and AI puppets never get a target, so
            // they stay in this branch.
            if (_owner._Target == null || _owner._Target._IsDie || (_friend != null && _friend._Target != null && _owner._Target != null && _friend._Target._UniqueCode == _owner._Target._UniqueCode))
            {
                if (_knight.IsHero() || _knight.IsAIHero() || _knight.IsAIPuppet())
                {
                    _owner.SetTarget(GetTarget(_owner, 0.099999994f));
                }
                return;
            }
            else
            {
                // The start effect, not the projectile, is steered toward the target at _Velocity
                // units per second, and it stops within 0.005 units.
                if (Vector3.Distance(_owner._Target.transform.position, _startParticle.transform.position) > 0.005f)
                {
                    Vector3 dir = (_owner._Target.transform.position - _startParticle.transform.position).normalized;
                    _startParticle.transform.position += dir * _owner._Velocity * Time.deltaTime;
                }
            }

            // The countdown stops at its first negative value, so LateUpdate sees it and resets
            // it.
            if(_curTickTime >= 0)
                _curTickTime -= Time.deltaTime;
        }

        public override void LateUpdate()
        {
            if(_curTickTime < 0)
            {
                _curTickTime = _totalTickTime.Value;
                AutoDistributionBuffs();
            }
        }

        public override void Leave()
        {
            // Resetting the timer to 0 makes the next entry tick buffs on its first counted frame;
            // _totalTickTime is kept.
            _startParticle = null;
            _curTickTime = 0;
        }

        //자동분배형 버프 적용
        public void AutoDistributionBuffs()
        {
            List<BuffEvent> clonedBuffEvents = GameUtil.CloneBuffList(_owner._Buffs);

            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
            {
                if (_knight.IsHero())
                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents);
            }
            else
            {
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents);
            }
        }

        /// <summary>
        /// Picks the nearest living hostile actor by distance on the XZ plane and skips the
        /// friend's target; on a tie the earlier entry wins because the comparison is strict. If no
        /// actor is found and the owner is a player, hostile objects implementing IShatteringObject
        /// are searched instead. Returns null when both searches find nothing.
        /// </summary>
        protected ObjectBase GetTarget(ObjectBase owner, float notifySight, float angle = 360)
        {
            ObjectBase retTarget = null;
            float retDistance = 0f;

            // 액터 검색
            List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(owner, notifySight, owner._HostileForceGroup, angle, 0.049999997f);
            for (int i = 0, max = actorList.Count; i < max; ++i)
            {
                if (actorList[i]._IsDie)
                    continue;

                float distance = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z), new Vector3(actorList[i].transform.position.x, 0, actorList[i].transform.position.z));

                if (_friend != null && _friend._Target != null && _friend._Target._UniqueCode == actorList[i]._UniqueCode)
                    continue;

                if (retTarget == null)
                {
                    retTarget = actorList[i];
                    retDistance = distance;
                }
                else
                {
                    if (distance < retDistance)
                    {
                        retTarget = actorList[i];
                        retDistance = distance;
                    }
                }
            }

            // 액터가 없으면 오브젝트에서 타격 가능 겍체 검색
            if (owner.IsPlayer() && retTarget == null)
            {
                retDistance = 0f;
                List<ObjectBase> sortedObjectList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(owner, notifySight, owner._HostileForceGroup, angle, 0.099999994f, Constants.ObjectType.All, false);
                if (sortedObjectList != null)
                {
                    for (int i = 0, max = sortedObjectList.Count; i < max; ++i)
                    {
                        if (sortedObjectList[i] is IShatteringObject == false)
                            continue;

                        // Distance is measured to the object's edge: an object 1.2 units away with
                        // radius 1.5 gives -0.3, which is clamped to 0, so all overlapping objects
                        // rank as equally close.
                        float distance = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z) , new Vector3(sortedObjectList[i].transform.position.x, 0, sortedObjectList[i].transform.position.z)) - sortedObjectList[i]._Radius;
                            if (distance < 0.0f)
                                distance = 0.0f;
                        if (_friend != null && _friend._Target != null && _friend._Target._UniqueCode == sortedObjectList[i]._UniqueCode)
                            continue;

                        if (retTarget == null)
                        {
                            retTarget = sortedObjectList[i];
                            retDistance = distance;
                        }
                        else
                        {
                            if (distance < retDistance)
                            {
                                retTarget = sortedObjectList[i];
                                retDistance = distance;
                            }
                        }
                    }
                }
            }

            return retTarget;
        }
    }

    //------------------------------------------------------[ 와일드 토네이도 블릿 ]
    public class KnightTornadoMoveState : BaseProjectileState
    {
        protected KnightBase _knight = default(KnightBase);
        protected SimpleParticle _moveParticle = null;

        protected float? _totalTickTime = null;
        protected float _curTickTime = 0f;

        /// <summary>
        /// Set by SetActionValue from the ready state's ChangeState. Enter reads .Value, so
        /// entering without it throws InvalidOperationException, and Leave clears it, so every
        /// entry needs a fresh one.
        /// </summary>
        protected TornadoInfo? _tornadoInfo;

        protected int _MyCode;
        protected Projectile _friend;
        protected int _effectLevel = 1;

        public KnightTornadoMoveState() { }
        public KnightTornadoMoveState(Projectile owner) : base(owner) { }
        public KnightTornadoMoveState(int myCode, int effectLevel)
        {
            _MyCode = myCode;
            _effectLevel = effectLevel;
        }

        /// <summary>
        /// Only a TornadoInfo in the first argument is taken; any other value leaves the previous
        /// one in place.
        /// </summary>
        public override void SetActionValue(params object[] args)
        {
            if (args[0] is TornadoInfo)
                _tornadoInfo = (TornadoInfo)args[0];
        }

        public void SetFriend(Projectile friend)
        {
            _friend = friend;
        }

        public override void Enter()
        {
            if (_knight == null)
                _knight = _owner._ShootingOwner as KnightBase;

            // Continues exactly where the start effect stopped, including its partly elapsed tick
            // countdown, so buffs keep their rhythm across the switch.
            _owner.transform.position = _tornadoInfo.Value.pos;
            _owner.transform.rotation = _tornadoInfo.Value.rot;
            _curTickTime = _tornadoInfo.Value.curTickTime;

            _moveParticle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(_knight.GetEffectPathKey("tornado_loop" + _effectLevel.ToString()), "AssetBundleCacheNoDelete", _owner.transform);

            // Looping is forced on every root system so the effect lasts for the projectile's
            // whole life.
            foreach(var particle in _moveParticle._RootParticleSystems)
            {
                particle.loop = true;
            }

            if (_totalTickTime == null)
                _totalTickTime = _owner._AttackTickTime;
        }

        public override void Update()
        {
            if (_knight._IsDie)
            {
                // The loop particle is passed to the end state, whose SetActionValue keeps it so
                // it can be deleted there.
                _owner.ChangeState(Constants.ObjectState.CommonEnd, _moveParticle);
                return;
            }

            // _LifeValue is drained in seconds; a value of 3 at 60 frames per second ends after
            // about 180 frames.
            if (_owner._LifeValue > 0)
                _owner._LifeValue -= Time.deltaTime;

            if (_owner._LifeValue <= 0)
            {
                _owner.ChangeState(Constants.ObjectState.CommonEnd, _moveParticle);
                return;
            }

            // Same retargeting rule as the ready state, but here the projectile itself moves
            // toward the target at _Velocity units per second.
            if (_owner._Target == null || _owner._Target._IsDie || (_friend != null && _friend._Target != null && _owner._Target != null && _friend._Target._UniqueCode == _owner._Target._UniqueCode))
            {
                if (_knight.IsHero() || _knight.IsAIHero() || _knight.IsAIPuppet())
                {
                    _owner.SetTarget(GetTarget(_owner, 0.099999994f));
                }
                return;
            }
            else
            {
                if (Vector3.Distance(_owner._Target.transform.position, _owner.transform.position) > 0.005f)
                {
                    Vector3 dir = (_owner._Target.transform.position - _owner.transform.position).normalized;
                    _owner.transform.position += dir * _owner._Velocity * Time.deltaTime;
                }
            }


            if (_curTickTime >= 0)
                _curTickTime -= Time.deltaTime;
        }

        public override void LateUpdate()
        {
            if (_curTickTime < 0)
            {
                _curTickTime = _totalTickTime.Value;
                AutoDistributionBuffs();
            }
        }

        public override void Leave()
        {
            // Looping is switched off on every child system, not only the root ones, so the effect
            // can play out.
            ParticleSystem[] particles = _moveParticle.GetComponentsInChildren<ParticleSystem>();
            if(particles != null && particles.Length > 0)
            {
                for(int i = 0; i < particles.Length; ++i)
                {
                    particles[i].loop = false;
                }
            }

            _curTickTime = 0;
            _tornadoInfo = null;
        }

        //자동분배형 버프 적용
        public void AutoDistributionBuffs()
        {
            List<BuffEvent> clonedBuffEvents = GameUtil.CloneBuffList(_owner._Buffs);

            if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
            {
                if (_knight.IsHero())
                    SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents);
            }
            else
            {
                SingletonGameObjectBase<ObjectManager>.Instance.AutoDistributionBuffs(clonedBuffEvents);
            }
        }

        /// <summary>
        /// Same search as the ready state's GetTarget, but it uses this state's own friend
        /// reference.
        /// </summary>
        protected ObjectBase GetTarget(ObjectBase owner, float notifySight, float angle = 360)
        {
            ObjectBase retTarget = null;
            float retDistance = 0f;

            // 액터 검색
            List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.FindActorList(owner, notifySight, owner._HostileForceGroup, angle, 0.049999997f);
            for (int i = 0, max = actorList.Count; i < max; ++i)
            {
                if (actorList[i]._IsDie)
                    continue;

                float distance = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z), new Vector3(actorList[i].transform.position.x, 0, actorList[i].transform.position.z));

                if (_friend != null && _friend._Target != null && _friend._Target._UniqueCode == actorList[i]._UniqueCode)
                    continue;

                if (retTarget == null)
                {
                    retTarget = actorList[i];
                    retDistance = distance;
                }
                else
                {
                    if (distance < retDistance)
                    {
                        retTarget = actorList[i];
                        retDistance = distance;
                    }
                }
            }

            // 액터가 없으면 오브젝트에서 타격 가능 겍체 검색
            if (owner.IsPlayer() && retTarget == null)
            {
                retDistance = 0f;
                List<ObjectBase> sortedObjectList = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(owner, notifySight, owner._HostileForceGroup, angle, 0.099999994f, Constants.ObjectType.All, false);
                if (sortedObjectList != null)
                {
                    for (int i = 0, max = sortedObjectList.Count; i < max; ++i)
                    {
                        if (sortedObjectList[i] is IShatteringObject == false)
                            continue;

                        float distance = Vector3.Distance(new Vector3(owner.transform.position.x, 0, owner.transform.position.z), new Vector3(sortedObjectList[i].transform.position.x, 0, sortedObjectList[i].transform.position.z)) - sortedObjectList[i]._Radius;
                            if (distance < 0.0f)
                                distance = 0.0f;
                        if (_friend != null && _friend._Target != null && _friend._Target._UniqueCode == sortedObjectList[i]._UniqueCode)
                            continue;

                        if (retTarget == null)
                        {
                            retTarget = sortedObjectList[i];
                            retDistance = distance;
                        }
                        else
                        {
                            if (distance < retDistance)
                            {
                                retTarget = sortedObjectList[i];
                                retDistance = distance;
                            }
                        }
                    }
                }
            }

            return retTarget;
        }
    }

    public class KnightTornadoEndState : BaseProjectileState
    {
        /// <summary>
        /// Makes Update act only once, so RemoveProjectile and SetFinished are not repeated on
        /// later frames.
        /// </summary>
        protected bool _isEnd = false;
        protected KnightBase _knight = default(KnightBase);
        protected SimpleParticle _tornadoParticle = null;
        protected int _MyCode;
        protected Projectile _friend;
        protected int _effectLevel = 1;

        public KnightTornadoEndState() { }
        public KnightTornadoEndState(Projectile owner) : base(owner) { }
        public KnightTornadoEndState(int myCode, int effectLevel)
        {
            _MyCode = myCode;
            _effectLevel = effectLevel;
        }

        /// <summary>
        /// Keeps the particle only when the first argument is a SimpleParticle; on the ready
        /// state's death path nothing is kept, so nothing is deleted.
        /// </summary>
        public override void SetActionValue(params object[] args)
        {
            if (args != null && args.Length > 0 && args[0] is SimpleParticle)
            {
                _tornadoParticle = (SimpleParticle)args[0];
            }
        }
        public void SetFriend(Projectile friend)
        {
            _friend = friend;
        }

        public override void Enter()
        {
            if (_knight == null)
                _knight = _owner._ShootingOwner as KnightBase;
        }

        /// <summary>
        /// On its first frame, this sets looping on the handed-over particle's child systems and
        /// deletes the particle by its hash code. It then removes the projectile from the knight by
        /// skill code and unique code and marks it finished.
        /// </summary>
        public override void Update()
        {
            if (_isEnd)
                return;

            if(_tornadoParticle != null)
            {
                ParticleSystem[] particles = _tornadoParticle.GetComponentsInChildren<ParticleSystem>();
                if (particles != null && particles.Length > 0)
                    for (int i = 0; i < particles.Length; ++i)
                        particles[i].loop = true;

                SingletonGameObjectBase<ParticleManager>.Instance.DeleteParticle(_tornadoParticle.GetHashCode());
                _tornadoParticle = null;
            }

            _isEnd = true;
            _knight.RemoveProjectile(_MyCode, _owner._UniqueCode);
            _owner.SetFinished(true);
        }
    }
}
