using System.Collections.Generic;
using UnityEngine;

namespace Proj
{
    /// <summary>
    /// The settings a projectile starts with (Projectile.Initialize copies them): who shoots it and
    /// at what, how it moves, how its life ends, how often and how it hits, the effects it shows
    /// and the buffs it hands out.
    /// </summary>
    public class ProjectileInfo
    {
        public ObjectBase _Owner;
        public ObjectBase _Target;
        public Vector3 _MoveDirection;
        public LifeType _LifeType;
        public float _LifeValue;
        public MoveType _MoveType;
        public int _LifeCount;
        public HitType _HitType;
        public float _Velocity;
        public float _AttackTickTime;
        public int _AttackEffectPathKey;
        public int _ExplosionEffectPathKey;
        public List<BuffEvent> _Buffs;
    }
}
