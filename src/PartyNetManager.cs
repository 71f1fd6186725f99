/*
 * Runs the client side of a party stage session over Proud RMI. SetProxy routes outgoing game
 * events from the NetProxy hooks to peer-to-peer C2C messages, and SetNetworkCallback binds
 * incoming C2C and server messages to handlers. Registration with the server starts in
 * OnJoinServerComplete, and the info transfer opens once both the server acknowledgement and a
 * peer's completion notice have arrived, in either order. In the wait room, incoming system info
 * fills the prepare UI; Load then creates puppets and ends by enabling the network state bar. When
 * a peer or the server link is lost, each affected puppet is replaced by an AI-driven fake party
 * hero, and queued stage commands from peers are retried every Update until accepted.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Nettention.Proud;
using UnityEngine;
using Constants;

/// <summary>
/// The base class takes this type as its own generic argument, and Update calls the static
/// PartyNetManager.ReleaseInstance once a self-destroy has been reserved.
/// </summary>
public class PartyNetManager : RealtimeGroupWorldNetManager<PartyNetManager>
{
    /// <summary>
    /// Decides how OnP2PMemberLeave treats a leaving peer. The field starts at WaitRoom, the enum's
    /// zero value, until StartLoading moves it to Loading.
    /// </summary>
    public enum SceneStatus
    {
        WaitRoom,
        Loading,
        Field
    }

    private const int LeaveServerTextCode = 920101011; // 파티 네트워크 아이디 나감
    /// <summary>
    /// Passed to OpenInfoTransfer by whichever registration handler completes the handshake second.
    /// </summary>
    private const int MaxUser = 1;

    /// <summary>
    /// Resolved once when the class is initialized; shared by OpenedWaitRoomUI and GetWaitRoomUI so
    /// both look up the same container.
    /// </summary>
    private static readonly string WaitRoomUIName = UIStagePrepare.GetDefaultName();

    private SceneStatus _sceneStatus;
    private StagePlayingInfo.StartMatchingType _matchingType;
    /// <summary>
    /// Polled by Update every frame; a predicate stays queued until it returns true, so a stage
    /// command that cannot be applied yet is simply retried on the next frame.
    /// </summary>
    private List<Func<bool>> _stageWaitCallbacks;
    /// <summary>
    /// Incremented once per StageReadyWakeUp from a remote peer and compared with _UserInfos.Count
    /// by _ReadyWakeUp. For example, two entries in _UserInfos need two messages before it reads
    /// true. ClearReadyGroupWakeUpCount resets it.
    /// </summary>
    private int _readyWakeUpCount;
    /// <summary>
    /// Only grows, through SendObjectAddHp, and only by deltas sent for monsters.
    /// </summary>
    private int _sendTotalDamage;
    /// <summary>
    /// Assigned in the Load completion callback. ChangeAI uses it to switch the network indicator
    /// off once no puppet remains.
    /// </summary>
    private UIPlayerStateBar _uiPlayerStateBar;

    /// <summary>
    /// Together with _CompleteRemoteRegisterInfo this forms a two-sided handshake. Each handler
    /// sets its own flag and opens the info transfer only if the other flag is already set.
    /// </summary>
    public bool _CompleteHeroRegisterInfo;
    public bool _CompleteRemoteRegisterInfo;
    /// <summary>
    /// Checked at the end of Update, so the release happens after that frame's queued stage
    /// callbacks have run.
    /// </summary>
    private bool _reserveSelfDestroy;

    public StagePlayingInfo.StartMatchingType _MachingType { get { return _matchingType; } }
    public void SetMatchingType(StagePlayingInfo.StartMatchingType matchingType) { _matchingType = matchingType; }
    public int _SendTotalDamage { get { return _sendTotalDamage; } }
    /// <summary>
    /// Counts only remote wake-ups against all user infos. With no users and no messages, 0 == 0
    /// makes it true.
    /// </summary>
    public bool _ReadyWakeUp { get { return _readyWakeUpCount == _UserInfos.Count; } }

    public void ReserveSelfDestory() { _reserveSelfDestroy = true; }

    public void ClearReadyGroupWakeUpCount() { _readyWakeUpCount = 0; }

    /// <summary>
    /// Each hook is invoked by game objects when something changes locally and maps to one C2C send
    /// to the party group. State changes go through ObjectStateCallback, which filters puppets and
    /// picks the message kind.
    /// </summary>
    public override void SetProxy()
    {
        NetProxy.ObjectProxy._State = ObjectStateCallback;
        NetProxy.ObjectProxy._AddHp = SendObjectAddHp;
        NetProxy.ObjectProxy._Position = SendObjectPosition;
        NetProxy.ObjectProxy._Direction = SendObjectDirection;
        NetProxy.ObjectProxy._TakeDamage = SendObjectTakeDamage;

        NetProxy.PlayerProxy._LinkedSkill = SendHeroLinkedSkill;
        NetProxy.PlayerProxy._AddMp = SendHeroAddMp;
        NetProxy.PlayerProxy._Levelup = SendHeroLevelUp;
        NetProxy.PlayerProxy._Bless = SendHeroBless;
        NetProxy.PlayerProxy._SmoothMove = SendHeroSmoothMove;
        NetProxy.PlayerProxy._Dash = SendHeroRunDash;
        NetProxy.PlayerProxy._Fever = SendHeroFever;
        NetProxy.PlayerProxy._InvokePassive = SendHeroInvokePassive;
        NetProxy.PlayerProxy._SpawnPet = SendHeroSpawnPet;

        NetProxy.MonsterProxy._Spawn = SendMonsterSpawn;
        NetProxy.MonsterProxy._Target = SendMonsterTarget;
        NetProxy.MonsterProxy._TakeBuff = SendMonsterTakeBuff;

        NetProxy.ProjectileProxy._Create = SendProjectileCreate;
        NetProxy.ProjectileProxy._Target = SendProjectileTarget;

        NetProxy.StageProxy._Command = SendStageCommand;
        NetProxy.StageProxy._ReadyWakeUp = SendStageReadyWakeUp;
    }

    /// <summary>
    /// For every puppet except the one holding the local hero's seq, this undoes the inventory
    /// exclusion and the kept remote costume set up in RecvSystemInfo, then destroys the actor.
    /// ProxyAllClear runs before base teardown.
    /// </summary>
    protected override void OnDestroy()
    {
        if (_Puppets != null)
        {
            for (int i = 0; i < _Puppets.Count; i++)
            {
                int seq = _Puppets.ElementAt(i).Key;
                if (seq == CharacterManager.Instance._HeroSeq)
                    continue;

                ItemManager.Instance.RemoveExcludeInven(seq);

                CostumeItemManager.Instance.SetDontDestroyRemoteCostume(seq, false);
                CostumeItemManager.Instance.RemoveRemoteCostume(seq);
                _Puppets.ElementAt(i).Value.DestroyActor();
            }
        }

        NetProxy.ProxyUtility.ProxyAllClear();
        base.OnDestroy();
    }

    /// <summary>
    /// Most peer handlers below return false for messages whose remote is the local host, so this
    /// client's own broadcasts are not applied twice.
    /// </summary>
    protected override void SetNetworkCallback()
    {
        _S2CStub.NotifyRegisterInfoComplete = ReceiveRegisterInfoComplete;

        _C2CStub.SystemInfo = RecvSystemInfo;
        _C2CStub.SystemReady = RecvSystemReady;
        _C2CStub.SystemLoadComplete = RecvSystemLoadComplete;
        _C2CStub.HeroCompleteRegisterInfo = ReceiveRemoteRegisterInfo;
        _C2CStub.ObjectState = RecvObjectState;
        _C2CStub.ObjectAddHp = RecvObjectAddHp;
        _C2CStub.ObjectPosition = RecvObjectPosition;
        _C2CStub.ObjectDirection = RecvObjectDirection;
        _C2CStub.ObjectTakeDamage = RecvObjectTakeDamage;
        _C2CStub.PlayerAttack = RecvPuppetAttack;
        _C2CStub.PlayerSkill = RecvPuppetSkill;
        _C2CStub.PlayerLinkedSkill = RecvPuppetLinkedSkill;
        _C2CStub.PlayerAddMp = RecvPuppetAddMp;
        _C2CStub.PlayerLevelUp = RecvPuppetLevelUp;
        _C2CStub.PlayerBless = RecvPuppetBless;
        _C2CStub.PlayerSmoothMove = RecvPuppetSmoothMove;
        _C2CStub.PlayerRunDash = RecvPuppetRunDash;
        _C2CStub.PlayerFever = RecvPuppetFever;
        _C2CStub.PlayerInvokePassive = RecvPuppetInvokePassive;
        _C2CStub.PlayerSpawnPet = RecvPuppetSpawnPet;
        _C2CStub.MonsterSpawn = RecvMonsterSpawn;
        _C2CStub.MonsterTarget = RecvMonsterTarget;
        _C2CStub.MonsterTakeBuff = RecvMonsterTakeBuff;
        _C2CStub.ProjectileCreate = RecvProjectileCreate;
        _C2CStub.ProjectileTarget = RecvProjectileSetTarget;

        _C2CStub.StageCommand = RecvStageCommand;
        _C2CStub.StageReadyWakeUp = RecvStageReadyWakeUp;
    }

    protected override void _Awake()
    {
        base._Awake();

        _stageWaitCallbacks = new List<Func<bool>>();
        ClearReadyGroupWakeUpCount();
    }

    /// <summary>
    /// After RemoveAt, i-- makes the element that shifted into slot i get checked in the same pass.
    /// For example, with [a, b] and a returning true, a is removed, i goes back to 0, and b is
    /// checked this frame.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        for (int i = 0; i < _stageWaitCallbacks.Count; i++)
        {
            if (_stageWaitCallbacks[i]())
            {
                _stageWaitCallbacks.RemoveAt(i);
                i--;
            }
        }

        if (_reserveSelfDestroy)
            PartyNetManager.ReleaseInstance();
    }

    /// <summary>
    /// Turning on enableNotifySendByProxy activates the NotifySendByProxy overrides in the nested
    /// proxy classes for every outgoing message.
    /// </summary>
    protected override void NetClientAttachProxy()
    {
        _netClient.AttachProxy(_C2CProxy);
        _netClient.AttachProxy(_C2SProxy);
        _C2CProxy.enableNotifySendByProxy = true;
        _C2SProxy.enableNotifySendByProxy = true;
    }

    /// <summary>
    /// The matching flag enables the NotifyCallFromStub overrides in the nested stub classes for
    /// incoming calls.
    /// </summary>
    protected override void NetClientAttachSub()
    {
        _netClient.AttachStub(_S2CStub);
        _netClient.AttachStub(_C2CStub);
        _C2CStub.enableNotifyCallFromStub = true;
        _S2CStub.enableNotifyCallFromStub = true;
    }

    /// <summary>
    /// On success, sends the hero's seq, gear score, normal level, class code and the wait room's
    /// stage code to the server, whose reply lands in ReceiveRegisterInfoComplete. waitRoomUI is
    /// used without a null check, so the prepare UI must already be open.
    /// </summary>
    protected override void OnJoinServerComplete(bool hasConnection)
    {
        if (hasConnection)
        {
            UIStagePrepare waitRoomUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName()) as UIStagePrepare;

            _C2SProxy.RequestRegisterInfo(HostID.HostID_Server, _rmiReliable, CharacterManager.Instance._HeroSeq, CharacterManager.Instance._Hero._Info._Gs._Value, CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel, CharacterManager.Instance._Hero._Info._CharacterClassCode, waitRoomUI._StageCode);
        }
        else
            UISystemPopUp.Show(new SystemPopupInfo(920101003, null));
    }

    /// <summary>
    /// Wait room: clears the prepare UI and undoes the exclusion and costume setup for that seq.
    /// Loading: a peer that has already spawned is turned into AI, and any other peer is just
    /// marked as left. Any later status always converts to AI.
    /// </summary>
    protected override void OnP2PMemberLeave(P2PUserInfo info)
    {
        if (_sceneStatus == SceneStatus.WaitRoom)
        {
            if (!OpenedWaitRoomUI())
            {
                Debug.LogError("not opened ui");
                return;
            }

            int seq = info._CharInfo._Sequence;
            var ui = GetWaitRoomUI();
            ui.Reset();
            ItemManager.Instance.RemoveExcludeInven(seq);

            CostumeItemManager.Instance.SetDontDestroyRemoteCostume(seq, false);
            CostumeItemManager.Instance.RemoveRemoteCostume(seq);
        }
        else if (_sceneStatus == SceneStatus.Loading)
        {
            if (info._Spawned)
                ChangeAI(info);
            else
                info.Leave();
        }
        else
        {
            ChangeAI(info);
        }
    }

    /// <summary>
    /// Shows a fade-out notice and converts every known user to AI. It iterates a copy, so changes
    /// to _UserInfos during conversion cannot disturb the loop.
    /// </summary>
    protected override void OnLeaveServer()
    {
        UISystemFadeOutPopUp.Confirm(LeaveServerTextCode, null);
        List<P2PUserInfo> p2pUserInfos = new List<P2PUserInfo>(_UserInfos);
        for (int i = 0; i < p2pUserInfos.Count; i++)
            ChangeAI(p2pUserInfos[i]);
    }

    protected override void SendSystemInfo(HostID target, P2PUserInfo info, bool response)
    {
        _C2CProxy.SystemInfo(target, _rmiReliable, info, response);
    }

    /// <summary>
    /// Ignores loopback and stops if the base handler rejects the info or the wait room is closed.
    /// It then marks the other seq, clears the countdown and asks the server for that user's
    /// details. The callback re-checks success, the UI and info._Leave, since the peer may leave
    /// while the request is pending.
    /// </summary>
    protected override bool RecvSystemInfo(HostID remote, RmiContext rmi, P2PUserInfo info, bool response)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        bool ret = base.RecvSystemInfo(remote, rmi, info, response);
        if (ret == false)
            return false;

        if (!OpenedWaitRoomUI())
        {
            Debug.LogError("not opened ui");
            return false;
        }

        int charSeq = info._CharInfo._Sequence;
        UIStagePrepare ui = GetWaitRoomUI();
        ui.SetOtherSeq(charSeq);
        ui.SetWaitCountdown(null);
		ProtocolManager.Instance.modeProtocol.RequestInformPVPUser(charSeq, (success) =>
        {
            if (!success)
            {
                Debug.LogError("protocol error");
                return;
            }

            if (ui == null)
            {
                Debug.LogError("ui is null");
                return;
            }

            if (info._Leave)
            {
                Debug.LogError("user leave");
                return;
            }
            
            // 인벤토리에 해당 캐릭터 장비 보여주지 않기
            ItemManager.Instance.AddExcludeInven(charSeq);

            // 코스튬 보여주기
            CostumeItemManager.Instance.SetDontDestroyRemoteCostume(charSeq, true);

			// Builds the item code list and the per-code enchant map that LobbyCharacterInfo
			// takes, from the peer's equipped items.
			var charEquipItems = ItemManager.Instance.GetCharacterEquipItems(charSeq);
			var itemCodes = new List<int>();
			var enchants = new Dictionary<int, int>();
			for (int i = 0; i < charEquipItems.Count; i++)
			{
				itemCodes.Add(charEquipItems.ElementAt(i).Value._ItemCode);
				// Enchant levels are keyed by item code; a repeated code keeps the first enchant
				// level.
				if (!enchants.ContainsKey(charEquipItems.ElementAt(i).Value._ItemCode))
				{
					enchants.Add(charEquipItems.ElementAt(i).Value._ItemCode, charEquipItems.ElementAt(i).Value._EnchantLevel);
				}
			}

			// The array has length 2 and is indexed by casting LevelType, so Normal and Paragon
			// must cast to 0 and 1.
			int[] levels = new int[2];
			levels[(int)LevelType.Normal] = info._CharInfo.GetLevel(LevelType.Normal);
			levels[(int)LevelType.Paragon] = info._CharInfo.GetLevel(LevelType.Paragon);

			var charInfo = new Constants.LobbyCharacterInfo(charSeq, info._CharInfo._CharacterClassCode, info._CharInfo._Name, levels, itemCodes, enchants);
			ui.SetOther(charSeq, info._VipLevel, info._CharInfo._Gs._Value, charInfo);
		});

        return ret;
    }

    /// <summary>
    /// Recomputes _uid as the smallest seq among puppets that are neither the leaver nor marked as
    /// left, plus the local hero. For example, with puppets 7 and 12, leaver 7 and hero 9, the
    /// result is min(12, 9) = 9. Starting from Int32.MaxValue lets any seq win the first
    /// comparison.
    /// </summary>
    private void ChangeNetMaster(P2PUserInfo leaveUserInfo)
    {
        _uid = Int32.MaxValue;

        var items = _Puppets.GetEnumerator();
        while (items.MoveNext())
        {
            int seq = items.Current.Value._Info._Sequence;
            if (seq == leaveUserInfo._CharInfo._Sequence)
                continue;

            int index = FindUserInfoIndex(seq);
            if (index < 0)
            {
                Debug.LogError("FindUserInfoIndex fail");
                continue;
            }

            var info = _UserInfos[index];
            if (info._Leave)
                continue;

            _uid = Math.Min(_uid, seq);
        }
        _uid = Math.Min(_uid, CharacterManager.Instance._HeroSeq);
    }

    /// <summary>
    /// If the leaver held _uid, a new one is chosen first, even when the stage is already cleared.
    /// The puppet's equipment, runes, pets, skills, hp, mp, pose and state are captured before the
    /// actor is destroyed, then re-registered under the same seq before a fake party hero is
    /// created asynchronously at the saved position.
    /// </summary>
    private void ChangeAI(P2PUserInfo info)
    {
        if (info._CharInfo._Sequence == _uid)
            ChangeNetMaster(info);

        if (FieldPlayManager.Instance._StagePlayingInfo._IsStageClear)
            return;

        var puppet = GetPuppet(info._CharInfo._Sequence);
        if (puppet == null)
        {
            Debug.LogError("puppet is null");
            return;
        }

        int seq = info._CharInfo._Sequence;
        RuneList runeList = RuneManager.Instance.GetRuneList(seq);
        List<ItemBase> itemList = ItemManager.Instance.GetItemList(InventoryCategory.CharacterEquip, seq);
        List<PetInfo> petList = PetManager.Instance.GetPetList(seq);
        List<int> petEquipList = PetManager.Instance.GetEquipedPetSeqs(seq);
        List<CharacterSkill> skillList = CharacterSkillManager.Instance.GetSkillList(seq);

        int userSeq = puppet._UserSeq;
        float hp = puppet._ActorRoot._CurrentHp;
        float mp = puppet._ActorRoot._CurrentMp;
        int vipLv = puppet._VipLevel;
        int weaponeForgeLv = puppet._WeaponeForgeLevel;

        Vector3 pos = puppet._ActorRoot.transform.position;
        Vector3 dir = puppet._ActorRoot.transform.forward;

        //위치, 방향, 장비 저장
        ObjectState state = puppet._ActorRoot._StateMachine._CurrentKey;

        puppet.DestroyActor();
        _puppets.Remove(seq);

        if (_puppets.Count == 0)
            _uiPlayerStateBar.SetEnableNetwork(false);

        // Reapplies the lists captured above, so the same equipment, runes, pets and skills are
        // registered for seq when CreateFakePartyHero builds the replacement.
        ItemManager.Instance.AddItems(seq, itemList, InventoryCategory.None);
        RuneManager.Instance.OtherEquip(seq, runeList);
        PetManager.Instance.SetPetList(seq, petEquipList, petList);
        for (int i = 0; i < skillList.Count; i++)
            CharacterSkillManager.Instance.AddSkill(seq, skillList[i]);

        CharacterManager.Instance.CreateFakePartyHero(info._CharInfo, seq, pos, dir, vipLv, weaponeForgeLv,
            (spawnHero) =>
            {
                if (spawnHero != null && spawnHero._ActorRoot != null)
                {
                    // 파티 지분 플레이 비활성화
                    StageManager.Instance.SetPartyPlayState(false);
                    // The saved floats are truncated by the int cast; for example, 99.7 hp becomes
                    // 99.
                    spawnHero._ActorRoot.SetHp((int)hp);
                    spawnHero._ActorRoot.SetMp((int)mp);

                    // The state was captured before DestroyActor, so a puppet that was dead comes
                    // back in AutoPlayerDie instead of fighting.
                    StartCoroutine(ToggleAutoPlay(spawnHero, state));

                    if (_heroRoot._StateMachine._CurrentKey == ObjectState.ActorDie)
                    {
                        //플레이어가 gameover상태일경우 pc카메라지분카메라가 꼬이는현상 방지
                        CameraManager.Instance._mainCamera.SetFollowObject(spawnHero._ActorRoot.gameObject);
                    }
                    else
                    {
                        // 파트원의 움직임에 연동된 업데이트 추가
                        bool enterTrigger = false;
                        // Only awake, unfinished zones are checked. The first inner loop makes the
                        // fake hero enter triggers the local hero has passed but it has not. The
                        // second clears enterTrigger when the fake hero has passed a trigger the
                        // hero has not. The flag is not reset per zone, so a later zone can clear
                        // a true value set by an earlier one.
                        for (int i = 0; i < FieldPlayManager.Instance._currentStageController._ZoneControllers.Count; i++)
                        {
                            ZoneController curZoneCtl = FieldPlayManager.Instance._currentStageController._ZoneControllers[i];
                            if (curZoneCtl == null || curZoneCtl.IsComplete() || !curZoneCtl._IsWakeUp)
                                continue;

                            var zoneBlockTriggers = curZoneCtl.GetComponentsInChildren<ZoneBlockTrigger>(true);
                            for (int z = 0; z < zoneBlockTriggers.Length; z++)
                            {
                                // 파티원(하지만 퍼펫이였고, 현재 존재하지 않는)이 위치한 존으로 이동
                                if (zoneBlockTriggers[z].IsPassedPlayer(_heroRoot._UniqueCode) && !zoneBlockTriggers[z].IsPassedPlayer(spawnHero._ActorRoot._UniqueCode))
                                {
                                    zoneBlockTriggers[z].EnterTrigger(spawnHero._ActorRoot);
                                    enterTrigger = true;
                                }
                            }

                            // 두명이상의 파티원이 퍼펫->캐릭터 변경일 경우, 존 블록 트리거 카운트이상으로 데이터가 증가될 수 있다
                            // 해당 현상을 방지하기위해 존을 확인하고있을 경우 카운팅을 증가시키지 않는다.
                            for (int z = 0; z < zoneBlockTriggers.Length; z++)
                            {
                                if (!zoneBlockTriggers[z].IsPassedPlayer(_heroRoot._UniqueCode) && zoneBlockTriggers[z].IsPassedPlayer(spawnHero._ActorRoot._UniqueCode))
                                    enterTrigger = false;
                            }
                        }

                        // 다른 구역에 있으면 지분 대상 캐릭터 근처로 이동
                        if (enterTrigger)
                            spawnHero._ActorRoot.SetTransform(_heroRoot.transform.position, spawnHero._ActorRoot.transform.forward);

                        // Merges the local hero's walkable mask into the fake hero's nav agent
                        // mask through GameUtil.SetMarked.
                        spawnHero._ActorRoot._NavAgentController.walkableMask = GameUtil.SetMarked(spawnHero._ActorRoot._NavAgentController.walkableMask, _heroRoot._NavAgentController.walkableMask);
                    }
                }
            });
    }

    /// <summary>
    /// Yields one frame at a time until the fake hero, its actor, its creation and the field load
    /// are all complete, then enables auto play exactly once. A hero captured as dead switches to
    /// AutoPlayerDie; otherwise, during a boss direction, FieldPlayManager is told to wait for the
    /// fake hero.
    /// </summary>
    private IEnumerator ToggleAutoPlay(FakePartyHero fakeHero, ObjectState state)
    {
        while (true)
        {
            if (fakeHero != null && fakeHero._ActorRoot != null && fakeHero._ActorRoot._IsCompleteCreate && FieldPlayManager.Instance._FieldLoadingComplete)
            {
                GameInfo.Instance.ToggleAutoPlay(fakeHero._ActorRoot, true);
                if (state == ObjectState.ActorDie)
                    fakeHero._ActorRoot.ChangeState(ObjectState.AutoPlayerDie);
                else if (FieldPlayManager.Instance._IsBossDirection)
                    FieldPlayManager.Instance.WaitFakeHero(true);

                break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Puppets mirror remote peers, so their state changes are not sent back out. Players and
    /// monsters get their own routing, and every other object type sends a generic state message.
    /// </summary>
    private void ObjectStateCallback(ObjectBase obj)
    {
        if (obj.IsPuppet())  //퍼펫이면 보내지않음.
            return;

        if (obj.IsPlayer())
        {
            PlayerState(obj as Player);
        }
        else if (obj.IsMonster())
        {
            MonsterState(obj as MonsterRootBase);
        }
        else
        {
            SendObjectState(obj);
        }
    }
    /// <summary>
    /// An attack sends PlayerAttack with the current attack count. A roll skill sends 1 or 0 as etc
    /// for forward or backward direction, and any other skill sends etc 0. ActorAttackDelay sends
    /// nothing, and every other state falls back to a generic state message.
    /// </summary>
    private void PlayerState(Player player)
    {
        if (player == null)
            return;

        ObjectState state = player._StateMachine._CurrentKey;
        switch (state)
        {
            case ObjectState.ActorAttack:
                SendHeroAttack(player);
                break;
            case ObjectState.ActorSkillAction:
                if (player._CurUsingSkill._MyCode == player._RollSkillCode)
                {
                    IRollSkill roll = player._CurUsingSkill as IRollSkill;
                    if (roll == null)
                    {
                        Debug.LogError("roll is null");
                        return;
                    }
                    SendHeroSkill(player, roll.IsForwardDirection() ? 1 : 0);
                }
                else
                {
                    SendHeroSkill(player);
                }
                break;
            case ObjectState.ActorAttackDelay:
                break;
            default:
                SendObjectState(player);
                break;
        }
    }
    /// <summary>
    /// Monsters currently share the generic state message.
    /// </summary>
    private void MonsterState(MonsterRootBase mon)
    {
        SendObjectState(mon);
    }

    private bool OpenedWaitRoomUI()
    {
        return SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(WaitRoomUIName);
    }

    private UIStagePrepare GetWaitRoomUI()
    {
        return SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(WaitRoomUIName) as UIStagePrepare;
    }

    /// <summary>
    /// Records the matching type and asks the party protocol to join, passing stageCode for both
    /// arguments. FriendMatchingStart below only records the type.
    /// </summary>
    public void RandomMatchingStart(int stageCode)
    {
        _matchingType = StagePlayingInfo.StartMatchingType.Random;
        ProtocolManager.Instance.partyProtocol.RequestJoin(stageCode, stageCode);
    }

    public void FriendMatchingStart(int stageCode)
    {
        _matchingType = StagePlayingInfo.StartMatchingType.Friend;
    }

    public void StartLoading()
    {
        _sceneStatus = SceneStatus.Loading;
    }

    /// <summary>
    /// Takes the spawn seed from the net master's info, so every client uses the master's value; it
    /// does nothing when no master info exists.
    /// </summary>
    public void SetSeed()
    {
        P2PUserInfo userInfo = _NetMasterInfo;
        if (userInfo == null)
            return;

        int seed = userInfo._Seed;
        FieldPlayManager.Instance.SetSpawnSeed(seed);
    }

    /// <summary>
    /// The call order is SetHeroRoot, then LoadAssets, whose callback creates the puppets with the
    /// given poses and then fires completeCallback. The added delegate runs after the caller's own,
    /// because a multicast delegate invokes in the order added. It enables the network state bar,
    /// sets monster and puppet skill handling, and converts users who left during loading into AI.
    /// </summary>
    public void Load(Player hero, List<Vector3> positions, List<Vector3> directions, Action completeCallback)
    {
        SetHeroRoot(hero);
        FieldPlayManager.Instance.SetPartyFieldHeroInfo(hero);

        completeCallback += delegate ()
        {
            string defaultName = UIPlayerStateBar.GetDefaultName();
            if (!SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(defaultName))
                Debug.LogError("UIPlayerStateBar is null");

            _uiPlayerStateBar = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(defaultName) as UIPlayerStateBar;
            _uiPlayerStateBar.SetEnableNetwork(true);

            ObdeniaMonsterRootBase.SetNotSendStates();
            SetP2PPuppetSkills();

            // 나갔다가 복귀한 유저 인공지능 전환
            List<P2PUserInfo> p2pUserInfos = new List<P2PUserInfo>(_UserInfos);
            for (int i = 0; i < p2pUserInfos.Count; i++)
            {
                if (p2pUserInfos[i]._Leave)
                    ChangeAI(p2pUserInfos[i]);
            }
        };

        Action<List<P2PUserInfo>> loadCallback = delegate (List<P2PUserInfo> users)
        {
            CreateP2PPuppet(positions, directions, completeCallback);
        };

        LoadAssets(loadCallback);
    }

    /// <summary>
    /// Ignores loopback, stores the group id and the _uid that ChangeAI later compares with a
    /// leaving peer's seq, then tells the group this hero is registered.
    /// </summary>
    private bool ReceiveRegisterInfoComplete(HostID remote, RmiContext rmi, HostID p2pGroupID, int uid, string serverVersion)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        _p2pGroupID = p2pGroupID;
        _uid = uid;
        _CompleteHeroRegisterInfo = true;

        _C2CProxy.HeroCompleteRegisterInfo(_p2pGroupID, _rmiReliable);

        if (_CompleteRemoteRegisterInfo == true)
        {
            CreateInfoTransfer();
            OpenInfoTransfer(MaxUser);
        }

        return true;
    }

    /// <summary>
    /// The peer-side half of the handshake; a remote peer's registration notice sets this flag.
    /// </summary>
    private bool ReceiveRemoteRegisterInfo(HostID remote, RmiContext rmi)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        _CompleteRemoteRegisterInfo = true;
        if (_CompleteHeroRegisterInfo == true)
        {
            CreateInfoTransfer();
            OpenInfoTransfer(MaxUser);
        }

        return true;
    }

    #region System
    /// <summary>
    /// Broadcasts readiness to the group. On each peer, RecvSystemReady only forwards the event to
    /// the prepare UI's ReceiveReadyComplete and fails if that UI is closed.
    /// </summary>
    public void SendSystemReady(int charSeq, bool ready)
    {
        _C2CProxy.SystemReady(_p2pGroupID, _rmiReliable, charSeq, ready);
    }

    private bool RecvSystemReady(HostID remote, RmiContext rmi, int charSeq, bool ready)
    {
        if (remote == _netClient.LocalHostID) //루프백은 하지않음
            return false;

        UIStagePrepare ui = GetWaitRoomUI();
        if (ui == null)
            return false;

        ui.ReceiveReadyComplete();

        return true;
    }

    // 파티에서 캐릭터 로드가 끝나면 보낸다
    public void SendSystemLoadComplete(int charSeq)
    {
        // Unlike the other sends here, this one uses _rmiReliableLoopback instead of _rmiReliable.
        _C2CProxy.SystemLoadComplete(_p2pGroupID, _rmiReliableLoopback, charSeq);
    }
    #endregion

    #region Hero
    /// <summary>
    /// Sends the current state key as an int together with position and forward direction, so
    /// receivers can also correct the pose.
    /// </summary>
    private void SendObjectState(ObjectBase obj)
    {
        _C2CProxy.ObjectState(_p2pGroupID, _rmiReliable, obj._UniqueCode, (int)obj._StateMachine._CurrentKey, obj.transform.position, obj.transform.forward);
    }

    /// <summary>
    /// The delta is added to _sendTotalDamage exactly as passed, and only when the object is a
    /// monster.
    /// </summary>
    private void SendObjectAddHp(ObjectBase obj, int delta)
    {
        if (obj.IsMonster())
            _sendTotalDamage += delta;

        _C2CProxy.ObjectAddHp(_p2pGroupID, _rmiReliable, obj._UniqueCode, delta);
    }

    private void SendObjectPosition(ObjectBase obj)
    {
        _C2CProxy.ObjectPosition(_p2pGroupID, _rmiReliable, obj._UniqueCode, obj.transform.position);
    }

    private void SendObjectDirection(ObjectBase obj)
    {
        _C2CProxy.ObjectDirection(_p2pGroupID, _rmiReliable, obj._UniqueCode, obj.transform.forward);
    }

    private void SendObjectTakeDamage(float damage, bool critical, NetDamageEvent netevt)
    {
        _C2CProxy.ObjectTakeDamage(_p2pGroupID, _rmiReliable, damage, critical, netevt);
    }

    private void SendHeroAttack(Player player)
    {
        _C2CProxy.PlayerAttack(_p2pGroupID, _rmiReliable, player._UniqueCode, player._CurAttackCount, player.transform.position, player.transform.forward);
    }

    private void SendHeroSkill(Player player, int etc = 0)
    {
        _C2CProxy.PlayerSkill(_p2pGroupID, _rmiReliable, player._UniqueCode, player._CurUsingSkill._MyCode, player.transform.position, player.transform.forward, etc);
    }

    private void SendHeroLinkedSkill(Player player, int skillCode)
    {
        _C2CProxy.PlayerLinkedSkill(_p2pGroupID, _rmiReliable, player._UniqueCode, skillCode);
    }

    private void SendHeroAddMp(Player player, int delta)
    {
        _C2CProxy.PlayerAddMp(_p2pGroupID, _rmiReliable, player._UniqueCode, delta);
    }

    private void SendHeroLevelUp(Player player, LevelType type)
    {
        _C2CProxy.PlayerLevelUp(_p2pGroupID, _rmiReliable, player._UniqueCode, (int)type, player._Level);
    }

    private void SendHeroBless(Player player, int code, float value, int id)
    {
        _C2CProxy.PlayerBless(_p2pGroupID, _rmiReliable, player._UniqueCode, code, value, id);
    }

    private void SendHeroSmoothMove(Player player)
    {
        _C2CProxy.PlayerSmoothMove(_p2pGroupID, _rmiReliable, player._UniqueCode, player.transform.position, player.transform.forward);
    }

    private void SendHeroRunDash(Player player)
    {
        _C2CProxy.PlayerRunDash(_p2pGroupID, _rmiReliable, player._UniqueCode);
    }

    private void SendHeroFever(Player player)
    {
        _C2CProxy.PlayerFever(_p2pGroupID, _rmiReliable, player._UniqueCode);
    }

    public void SendHeroInvokePassive(Player player, P2PAutoInvoke.Key key, int code, List<int> uniqCodes)
    {
        _C2CProxy.PlayerInvokePassive(_p2pGroupID, _rmiReliable, player._UniqueCode, (int)key, code, uniqCodes);
    }

    private void SendHeroSpawnPet(Player player, int petSeq, int uniqCode)
    {
        _C2CProxy.PlayerSpawnPet(_p2pGroupID, _rmiReliable, player._UniqueCode, player.transform.position, petSeq, uniqCode);
    }
    #endregion

    #region Monster
    private void SendMonsterSpawn(MonsterRootBase mon)
    {
        _C2CProxy.MonsterSpawn(_p2pGroupID, _rmiReliable, mon._ObjectCode, mon._UniqueCode, mon.transform.position, mon.transform.forward, mon._IsMinion, mon._DefaultBuffCode);
    }

    private void SendMonsterTarget(MonsterRootBase mon)
    {
        _C2CProxy.MonsterTarget(_p2pGroupID, _rmiReliable, mon._UniqueCode, mon._TargetObject._UniqueCode);
    }

    private void SendMonsterTakeBuff(NetBuffEvent netevt)
    {
        _C2CProxy.MonsterTakeBuff(_p2pGroupID, _rmiReliable, netevt);
    }
    #endregion

    #region Projectile
    /// <summary>
    /// Skips projectiles owned by puppets and owners that report a negative registration index.
    /// Only the first enabled projectile's unique code is sent.
    /// </summary>
    private void SendProjectileCreate(ProjectileController projCtl)
    {
        if (projCtl._Owner.IsPuppet())
            return;

        int index = projCtl.GetOwnerRegistIndex();
        if (index < 0)
            return;

        _C2CProxy.ProjectileCreate(_p2pGroupID, _rmiReliable, projCtl._Owner._UniqueCode, index, projCtl._EnableProjectiles[0]._UniqueCode);
    }

    /// <summary>
    /// A target is sent when the shooter is the hero, or when the shooter is not a puppet and this
    /// client is the net master. A null shooter is only logged.
    /// </summary>
    private void SendProjectileTarget(Projectile proj)
    {
        if (proj._ShootingOwner == null)
        {
            Debug.LogError("shooting owner is null");
        }
        else if (proj._ShootingOwner.IsHero() || (proj._ShootingOwner.IsPuppet() == false && _NetMaster))
        {
            _C2CProxy.ProjectileTarget(_p2pGroupID, _rmiReliable, proj._UniqueCode, proj._Target._UniqueCode);
        }
    }
    #endregion

    #region Stage
    private void SendStageCommand(int command, int type)
    {
        _C2CProxy.StageCommand(_p2pGroupID, _rmiReliable, command, type);
    }

    private void SendStageReadyWakeUp()
    {
        _C2CProxy.StageReadyWakeUp(_p2pGroupID, _rmiReliable);
    }

    /// <summary>
    /// The command is not applied right away: a closure capturing command and type is queued and
    /// retried by Update until ReceiveStageCommand returns true.
    /// </summary>
    protected bool RecvStageCommand(HostID remote, RmiContext rmi, int command, int type)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        _stageWaitCallbacks.Add(() =>
        {
            return SingletonGameObjectBase<StageCommandController>.Instance.ReceiveStageCommand(command, (StageCommandType)type);
        });

        return true;
    }

    /// <summary>
    /// Only wake-ups from other peers are counted; the local host's own message is rejected.
    /// </summary>
    protected bool RecvStageReadyWakeUp(HostID remote, RmiContext rmi)
    {
        if (remote == _netClient.LocalHostID)
            return false;

        _readyWakeUpCount++;

        return true;
    }
    #endregion

    #region Proxy
    /// <summary>
    /// These proxy and stub instances are created when the object is initialized and attached to
    /// the net client by NetClientAttachProxy and NetClientAttachSub.
    /// </summary>
    internal HSPartyC2C.Proxy _C2CProxy = new PartyC2CProxy();
    internal HSPartyC2S.Proxy _C2SProxy = new PartyC2SProxy();
    internal HSPartyS2C.Stub _S2CStub = new PartyS2CStub();
    internal HSPartyC2C.Stub _C2CStub = new PartyC2CStub();
    #endregion

    #region Proxy Class
    /// <summary>
    /// The nested classes only forward to their base implementations. They exist so the notify
    /// hooks enabled during attachment have an override to call.
    /// </summary>
    private class PartyC2CProxy : HSPartyC2C.Proxy
    {
        public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
        {
            base.NotifySendByProxy(remotes, summary, rmiContext, msg);
        }
    }

    private class PartyC2CStub : HSPartyC2C.Stub
    {
        public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
        {
            base.NotifyCallFromStub(RMIId, methodName, parameters);
        }
    }

    private class PartyC2SProxy : HSPartyC2S.Proxy
    {
        public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Message msg)
        {
            base.NotifySendByProxy(remotes, summary, rmiContext, msg);
        }
    }

    private class PartyS2CStub : HSPartyS2C.Stub
    {
        public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
        {
            base.NotifyCallFromStub(RMIId, methodName, parameters);
        }
    }
    #endregion
}
