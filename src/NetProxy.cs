using System;
using System.Collections.Generic;

/// <summary>
/// The hooks through which game objects tell the other players of a party or PvP match what they
/// do. The realtime manager of the match sets the hooks (SetProxy) and clears them when it goes;
/// with no hook set, a call sends nothing.
/// </summary>
public static class NetProxy
{
    public static class ObjectProxy
    {
        public static Action<ObjectBase> _State;
        public static Action<ObjectBase, int> _AddHp;
        public static Action<ObjectBase> _Position;
        public static Action<ObjectBase> _Direction;
        public static Action<float, bool, NetDamageEvent> _TakeDamage;

        public static void Direction(ObjectBase obj)
        {
            if (_Direction != null)
                _Direction(obj);
        }

        /// <summary>Sends the state the object has just entered.</summary>
        public static void State(ObjectBase obj)
        {
            if (_State != null)
                _State(obj);
        }

        /// <summary>Sends a change of the object's hp.</summary>
        public static void AddHp(ObjectBase obj, int delta)
        {
            if (_AddHp != null)
                _AddHp(obj, delta);
        }

        /// <summary>
        /// Sends the damage an object took; applyDamage tells the receivers whether to take the hp
        /// off as well. Damage that itself came over the network is not sent back.
        /// </summary>
        public static void TakeDamage(float damage, bool critical, DamageEvent evt, bool applyDamage)
        {
            if (_TakeDamage == null || evt is NetDamageEvent)
                return;

            NetDamageEvent netevt = new NetDamageEvent(evt);
            netevt._ApplyDamage = applyDamage;
            _TakeDamage(damage, critical, netevt);
        }
    }

    public static class PlayerProxy
    {
        public static Action<Player, int> _LinkedSkill;
        public static Action<Player, int> _AddMp;
        public static Action<Player, LevelType> _Levelup;
        public static Action<Player, int, float, int> _Bless;
        public static Action<Player> _SmoothMove;
        public static Action<Player> _Dash;
        public static Action<Player> _Fever;
        public static Action<Player, float> _Fury;
        public static Action<Player, P2PAutoInvoke.Key, int, List<int>> _InvokePassive;
        public static Action<Player, int, int> _SpawnPet;

        public static void AddMp(Player player, int delta)
        {
            if (_AddMp != null)
                _AddMp(player, delta);
        }

        public static void LevelUp(Player player, LevelType type)
        {
            if (_Levelup != null)
                _Levelup(player, type);
        }

        /// <summary>
        /// A puppet replaying a received bless does not send it back.
        /// </summary>
        public static void Bless(Player player, int code, float value, int id)
        {
            if (_Bless != null && player.IsPuppet() == false)
                _Bless(player, code, value, id);
        }

        public static void Fever(Player player)
        {
            if (_Fever != null)
                _Fever(player);
        }

        public static void Fury(Player player, float furyVal)
        {
            if (_Fury != null)
                _Fury(player, furyVal);
        }
    }

    public static class MonsterProxy
    {
        public static Action<MonsterRootBase> _Spawn;
        public static Action<MonsterRootBase> _Target;
        public static Action<NetBuffEvent> _TakeBuff;
    }

    public static class ProjectileProxy
    {
        public static Action<ProjectileController> _Create;
        public static Action<Projectile> _Target;

        public static void Target(Projectile proj)
        {
            if (_Target != null)
                _Target(proj);
        }
    }

    public static class StageProxy
    {
        public static Action<int, int> _Command;
        public static Action _ReadyWakeUp;

        public static void ReadyWakeUp()
        {
            if (_ReadyWakeUp != null)
                _ReadyWakeUp();
        }
    }

    public static class ProxyUtility
    {
        /// <summary>
        /// Unhooks every proxy, so that objects that outlive the match send nothing.
        /// </summary>
        public static void ProxyAllClear()
        {
            ObjectProxy._State = null;
            ObjectProxy._AddHp = null;
            ObjectProxy._Position = null;
            ObjectProxy._Direction = null;
            ObjectProxy._TakeDamage = null;

            PlayerProxy._LinkedSkill = null;
            PlayerProxy._AddMp = null;
            PlayerProxy._Levelup = null;
            PlayerProxy._Bless = null;
            PlayerProxy._SmoothMove = null;
            PlayerProxy._Dash = null;
            PlayerProxy._Fever = null;
            PlayerProxy._Fury = null;
            PlayerProxy._InvokePassive = null;
            PlayerProxy._SpawnPet = null;

            MonsterProxy._Spawn = null;
            MonsterProxy._Target = null;
            MonsterProxy._TakeBuff = null;

            ProjectileProxy._Create = null;
            ProjectileProxy._Target = null;

            StageProxy._Command = null;
            StageProxy._ReadyWakeUp = null;
        }
    }
}
