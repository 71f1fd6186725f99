using System;
using System.Collections.Generic;
using Nettention.Proud;
using UnityEngine;

/// <summary>
/// Base of the realtime managers of a shared field (party play, PvP): it holds the local hero and
/// the P2P puppets of the other members, and plays what the members send on those puppets and on
/// the field's objects. Derived classes hook the game objects to their proxies (SetProxy, called
/// on Start) and point their C2C stub at the Recv handlers below.
/// </summary>
public abstract class RealtimeGroupWorldNetManager<T> : RealtimeGroupNetManager<T> where T : Component, ISingletonBase
{
    #region Field
    protected Player _heroRoot;
    /// <summary>
    /// The puppets of the other members by character sequence; a puppet's actor holds that
    /// sequence as its unique code.
    /// </summary>
    protected Dictionary<int, P2PPuppet> _puppets = new Dictionary<int, P2PPuppet>();
    #endregion

    #region Abstract method
    public abstract void SetProxy();
    #endregion

    #region Property
    public Dictionary<int, P2PPuppet> _Puppets { get { return _puppets; } }

    /// <summary>
    /// _uid holds the character sequence of the member that runs the shared field (the server
    /// names it on registration; a party elects the next one when it leaves).
    /// </summary>
    public bool _NetMaster { get { return _uid == CharacterManager.Instance._HeroSeq; } }

    /// <summary>
    /// The info of the net master: this client's own or a member's; null before the info
    /// transfer knows it.
    /// </summary>
    public P2PUserInfo _NetMasterInfo
    {
        get
        {
            if (_MyInfo != null && _MyInfo._CharInfo._Sequence == _uid)
                return _MyInfo;

            if (_UserInfos == null)
                return null;

            int index = FindUserInfoIndex(_uid);
            return index < 0 ? null : _UserInfos[index];
        }
    }
    #endregion

    #region Override method
    protected override void _Start()
    {
        base._Start();
        SetProxy();
    }
    #endregion

    public void SetHeroRoot(Player hero)
    {
        _heroRoot = hero;
    }

    public P2PPuppet GetPuppet(int charSeq)
    {
        P2PPuppet puppet;
        if (_puppets.TryGetValue(charSeq, out puppet))
            return puppet;

        return null;
    }

    /// <summary>
    /// Creates the puppet of one member at the given place; the callback gets it once its actor
    /// is loaded.
    /// </summary>
    public void CreateP2PPuppet(int charSeq, Vector3 position, Vector3 look, Action<P2PPuppet> completeCallback)
    {
        int index = FindUserInfoIndex(charSeq);
        if (index < 0)
        {
            Debug.LogError("not found user info : " + charSeq);
            return;
        }

        P2PUserInfo info = _UserInfos[index];
        P2PPuppet puppet = CharacterManager.Instance.CreateP2PPuppet(info._CharInfo, info._UserSeq, position, look, info._VipLevel, GameUtil.GetWeaponForgeLevel(charSeq), delegate (P2PPuppet created)
        {
            info.SetSpawned(true);
            if (completeCallback != null)
                completeCallback(created);
        });
        _puppets[charSeq] = puppet;
    }

    /// <summary>
    /// Creates the puppets of every member, the n-th at the n-th place (one who left meanwhile
    /// too: the party hands it to the AI once all are loaded); the callback runs once all of them
    /// are loaded.
    /// </summary>
    public void CreateP2PPuppet(List<Vector3> positions, List<Vector3> directions, Action completeCallback)
    {
        List<P2PUserInfo> infos = _UserInfos;
        int remain = infos.Count;
        if (remain == 0)
        {
            if (completeCallback != null)
                completeCallback();
            return;
        }

        for (int i = 0; i < infos.Count; ++i)
        {
            CreateP2PPuppet(infos[i]._CharInfo._Sequence, positions[i], directions[i], delegate (P2PPuppet puppet)
            {
                remain--;
                if (remain == 0 && completeCallback != null)
                    completeCallback();
            });
        }
    }

    /// <summary>
    /// Gives each puppet the skills its member brought (registered by LoadAssets).
    /// </summary>
    public void SetP2PPuppetSkills()
    {
        foreach (KeyValuePair<int, P2PPuppet> pair in _puppets)
        {
            Player actor = pair.Value._ActorRoot;
            if (actor == null)
                continue;

            List<CharacterSkill> skills = CharacterSkillManager.Instance.GetSkillList(pair.Key);
            if (skills == null)
                continue;

            for (int i = 0; i < skills.Count; ++i)
            {
                int code = skills[i]._Code;
                if (code <= 0 || actor.IsExistSkill(code))
                    continue;

                Skill skill = P2PPuppetSkillMaker.MakeSkillByScript(code);
                if (skill == null)
                    continue;

                skill.Init(actor.gameObject, code);
                actor._MySkills.Add(code, skill);
            }
        }
    }

    #region Receive
    /// <summary>
    /// A member's character is in the field.
    /// </summary>
    protected virtual bool RecvSystemLoadComplete(HostID remote, RmiContext rmi, int charSeq)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        int index = FindUserInfoIndex(charSeq);
        if (index < 0)
            return false;

        _UserInfos[index].SetSpawned(true);
        return true;
    }

    protected virtual bool RecvObjectState(HostID remote, RmiContext rmi, int uniqCode, int stateKey, Vector3 pos, Vector3 dir)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        Constants.ObjectState state = (Constants.ObjectState)stateKey;
        P2PPuppet puppet = GetPuppet(uniqCode);
        if (puppet != null)
            return puppet.Play(new P2PPuppetAct(pos, dir, state));

        ObjectBase obj = ObjectManager.Instance.GetObject(uniqCode);
        if (obj == null)
            return false;

        obj.transform.position = pos;
        obj.transform.forward = dir;
        // Not sent on again: the state came from its owner.
        obj.ChangeState(state, false);
        return true;
    }

    protected virtual bool RecvObjectAddHp(HostID remote, RmiContext rmi, int uniqCode, int delta)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        ObjectBase obj = ObjectManager.Instance.GetObject(uniqCode);
        if (obj == null)
            return false;

        obj.AddHp(delta, true);
        return true;
    }

    protected virtual bool RecvObjectPosition(HostID remote, RmiContext rmi, int uniqCode, Vector3 pos)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        ObjectBase obj = ObjectManager.Instance.GetObject(uniqCode);
        if (obj == null)
            return false;

        obj.transform.position = pos;
        return true;
    }

    protected virtual bool RecvObjectDirection(HostID remote, RmiContext rmi, int uniqCode, Vector3 dir)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        ObjectBase obj = ObjectManager.Instance.GetObject(uniqCode);
        if (obj == null)
            return false;

        obj.transform.forward = dir;
        return true;
    }

    /// <summary>
    /// Shows the hit a member's object dealt on this client's copy of the target, and takes the
    /// hp off when the sender asks for it.
    /// </summary>
    protected virtual bool RecvObjectTakeDamage(HostID remote, RmiContext rmi, float damage, bool critical, NetDamageEvent netevt)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        ObjectBase target = ObjectManager.Instance.GetObject(netevt._TargetUniqueCode);
        if (target == null)
            return false;

        netevt._Target = target;
        netevt._Owner = ObjectManager.Instance.GetObject(netevt._OwnerUniqueCode);
        if (netevt._ApplyDamage)
            target.AddHp((int)-damage, true);

        target.BeatenEffect(netevt, critical);
        return true;
    }

    protected virtual bool RecvPuppetAttack(HostID remote, RmiContext rmi, int charSeq, int atkCount, Vector3 pos, Vector3 dir)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        puppet._ActorRoot._CurAttackCount = atkCount;
        return puppet.Play(new P2PPuppetAct(pos, dir, Constants.ObjectState.ActorAttack));
    }

    /// <summary>
    /// etc carries the roll direction for the roll skill: 1 forward, 0 back.
    /// </summary>
    protected virtual bool RecvPuppetSkill(HostID remote, RmiContext rmi, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        if (puppet._ActorRoot.SetUsingSkill(skillCode) == false)
            return false;

        IRollSkill roll = puppet._ActorRoot._CurUsingSkill as IRollSkill;
        if (roll != null)
            roll.SetDirection(etc == 1);

        return puppet.Play(new P2PPuppetAct(pos, dir, Constants.ObjectState.ActorSkillAction));
    }

    protected virtual bool RecvPuppetLinkedSkill(HostID remote, RmiContext rmi, int charSeq, int skillCode)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        IHasLinkedSkill linked = puppet._ActorRoot.GetSkill(skillCode) as IHasLinkedSkill;
        if (linked == null)
            return false;

        linked.ActiveLinkedSkill();
        return true;
    }

    protected virtual bool RecvPuppetAddMp(HostID remote, RmiContext rmi, int charSeq, int delta)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        puppet._ActorRoot.AddMp(delta);
        return true;
    }

    protected virtual bool RecvPuppetLevelUp(HostID remote, RmiContext rmi, int charSeq, int type, int level)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        puppet._ActorRoot.SetLevel(level, (LevelType)type);
        return true;
    }

    protected virtual bool RecvPuppetBless(HostID remote, RmiContext rmi, int charSeq, int code, float value, int id)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        puppet._ActorRoot.SetBless(code, value, id);
        return true;
    }

    protected virtual bool RecvPuppetSmoothMove(HostID remote, RmiContext rmi, int charSeq, Vector3 pos, Vector3 dir)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null)
            return false;

        return puppet.Play(new P2PPuppetAct(pos, dir, Constants.ObjectState.ActorRun));
    }

    /// <summary>
    /// The member runs faster: its puppet plays the dash run.
    /// </summary>
    protected virtual bool RecvPuppetRunDash(HostID remote, RmiContext rmi, int charSeq)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        puppet._ActorRoot._AnimationController.Play("run_002", WrapMode.Loop);
        return true;
    }

    protected virtual bool RecvPuppetFever(HostID remote, RmiContext rmi, int charSeq)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        puppet._ActorRoot.StartFever();
        return true;
    }

    /// <summary>
    /// Fires the puppet's passive with the given code on the objects the member's passive hit.
    /// </summary>
    protected virtual bool RecvPuppetInvokePassive(HostID remote, RmiContext rmi, int charSeq, int key, int code, List<int> uniqCodes)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        List<ObjectBase> targets = new List<ObjectBase>();
        for (int i = 0; i < uniqCodes.Count; ++i)
        {
            ObjectBase obj = ObjectManager.Instance.GetObject(uniqCodes[i]);
            if (obj != null)
                targets.Add(obj);
        }

        puppet._ActorRoot.ActiveInvokePassive(code, (P2PAutoInvoke.Key)key, targets);
        return true;
    }

    /// <summary>
    /// Spawns the pet a member called, under the unique code the member's device gave it.
    /// </summary>
    protected virtual bool RecvPuppetSpawnPet(HostID remote, RmiContext rmi, int charSeq, Vector3 pos, int petSeq, int uniqCode)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null || puppet._ActorRoot == null)
            return false;

        List<PetInfo> pets = PetManager.Instance.GetPetList(charSeq);
        PetInfo petInfo = pets == null ? null : pets.Find(delegate (PetInfo info) { return info._petSeq == petSeq; });
        if (petInfo == null)
            return false;

        PetBase pet = ObjectManager.Instance.CreateObject(0, petInfo._petCode, pos, puppet._ActorRoot.transform.rotation, false, uniqCode) as PetBase;
        if (pet == null)
            return false;

        // The summoner is set before the spawn, which places the pet beside it.
        pet._Summoner = puppet._ActorRoot;
        ObjectManager.Instance.AddSpawnWaitLineImmediately(pet);
        return true;
    }

    /// <summary>
    /// Spawns a monster the net master spawned, under the same unique code.
    /// </summary>
    protected virtual bool RecvMonsterSpawn(HostID remote, RmiContext rmi, int objectCode, int uniqCode, Vector3 pos, Vector3 dir, bool isMinion, int defaultBuffCode)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        if (ObjectManager.Instance.GetObject(uniqCode) != null)
            return false;

        MonsterRootBase mon = ObjectManager.Instance.SpawnMonster(0, objectCode, pos, Quaternion.LookRotation(dir), uniqCode);
        if (mon == null)
            return false;

        mon._IsMinion = isMinion;
        mon._DefaultBuffCode = defaultBuffCode;
        return true;
    }

    protected virtual bool RecvMonsterTarget(HostID remote, RmiContext rmi, int uniqCode, int targetUniqCode)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        Actor mon = ObjectManager.Instance.GetObject(uniqCode) as Actor;
        if (mon == null)
            return false;

        mon.ChangeTarget(ObjectManager.Instance.GetObject(targetUniqCode));
        return true;
    }

    protected virtual bool RecvMonsterTakeBuff(HostID remote, RmiContext rmi, NetBuffEvent netevt)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        BuffEvent evt = netevt.ConvertToBuffEvent();
        if (evt._Target == null)
            return false;

        evt._Target.TakeBuff(evt);
        return true;
    }

    /// <summary>
    /// Makes the projectiles of the owner's controller registered at index, the first under the
    /// unique code the owner's device gave it, so that later targets reach them.
    /// </summary>
    protected virtual bool RecvProjectileCreate(HostID remote, RmiContext rmi, int ownerUniqCode, int index, int projUniqCode)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        ObjectBase owner = ObjectManager.Instance.GetObject(ownerUniqCode);
        if (owner == null)
            return false;

        ProjectileController ctl = ProjectileController.GetOwnerController(owner, index);
        if (ctl == null)
            return false;

        return ctl.Create(projUniqCode) != null;
    }

    protected virtual bool RecvProjectileSetTarget(HostID remote, RmiContext rmi, int projUniqCode, int targetUniqCode)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        Projectile proj = ObjectManager.Instance.GetObject(projUniqCode) as Projectile;
        if (proj == null)
            return false;

        return proj.SetTarget(ObjectManager.Instance.GetObject(targetUniqCode));
    }
    #endregion
}
