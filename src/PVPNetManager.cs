/*
 * Runs a two-player real-time PvP match over a server connection plus a peer-to-peer group. The
 * player registers with the server, then exchanges user info, skill lists and loading flags with
 * the opponent. After that, every state change of the local hero is sent to the group, and the
 * opponent's messages are applied to a puppet actor. The _Complete* flags record each handshake
 * step, and RemoteP2PPuppet, the first entry of _Puppets, stands for the opponent throughout. Only
 * the net master spawns buff balls, sends the start time and asks the server for judgement;
 * RecvJudgement then drives the result screen. isPlayEnded is the one latch that stops every end,
 * disconnect and HUD path once it is set.
 */
using OBTARIX;
using Nettention.Proud;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PVPNetManager : RealtimeGroupWorldNetManager<PVPNetManager>
{
    /// <summary>
    /// Everything kept about one side of the match: network user info, reward info (its _Score is
    /// shown as the rank score), per-match counters, and offense and defense from GameUtil. The
    /// hero's copy is built once both registration flags are set and is sent whole by
    /// SendSystemInfo. The remote copy arrives in RecvSystemInfo.
    /// </summary>
    public class PVPUserInfo
    {
        public P2PUserInfo _userInfo;
        public PvpRewardInfo _rewardInfo;
        public PlayingInfo _playingInfo;
        public int _offense;
        public int _defense;
    }

    /// <summary>
    /// A struct held as a field of PVPUserInfo. An expression such as
    /// HeroPvpUserInfo._playingInfo._useBuffCount += 1 therefore changes the stored value in place;
    /// it is reached through a class reference and a field, not through a property copy.
    /// </summary>
    public struct PlayingInfo
    {
        public int _useBuffCount;
    }

    /// <summary>
    /// Set by RecvJudgement from the server's integer code. Codes -1 and 0 give None, 1 gives
    /// Timeover, and 2 gives Disconnect or RemoteDisconnect depending on who won. End sends the
    /// reverse mapping for None (0) and Timeover (1) only.
    /// </summary>
    public enum EndType
    {
        None = 0,
        Disconnect = 1,
        RemoteDisconnect = 2,
        Timeover = 3,
    }

    /// <summary>
    /// WaitEnd passes (int)_ResultType + 1 to UIModeResultPvp.Create, so the screen receives Win=1,
    /// Lose=2 and Draw=3. GetELOValue passes the raw 0, 1 or 2 to GameUtil.ELOValue.
    /// </summary>
    public enum ResultType
    {
        Win = 0,
        Lose = 1,
        Draw = 2,
    }

    /// <summary>
    /// Within this class only OnLeaveServer assigns a value (LeaveServer). Any value other than
    /// None makes SetRemote skip creating the opponent's puppet.
    /// </summary>
    public enum ExceptionNetworkType
    {
        None = 0,
        MemberLeave = 1,
        LeaveServer = 2,
    }

    /// <summary>
    /// Decides what OnJoinServerComplete registers. Target sends matchingTargetSeq with matching
    /// point 0; Random sends target -1 with PVPSystem's matching point. LoadingComplete also passes
    /// true for the pvp mode UI flag only in Random play.
    /// </summary>
    public enum PlayType
    {
        Random = 0,
        Target = 1,
    }

    /// <summary>
    /// Sorts user infos by ascending host ID; for example, hosts 5 and 9 give -1, so host 5 sorts
    /// first.
    /// </summary>
    public class HostIDCompare : IComparer<PVPUserInfo>
    {
        public int Compare(PVPUserInfo x, PVPUserInfo y)
        {
            return (x._userInfo._HostID < y._userInfo._HostID) ? -1 : 1;
        }
    }

    // IRealtimeFieldWorldNetManager

    public override void SetProxy()
    {
        // Points the actor system's outgoing notifications (object state, HP, position, direction,
        // damage, player actions, projectiles) at this class's Send methods. Every local hero
        // action therefore becomes a C2C message to the P2P group. OnDestroy undoes this through
        // ProxyUtility.ProxyAllClear.
        NetProxy.ObjectProxy._State = ObjectStateCallback;
        NetProxy.ObjectProxy._AddHp = SendObjectAddHp;
        NetProxy.ObjectProxy._Position = SendObjectPosition;
        NetProxy.ObjectProxy._Direction = SendObjectDirection;
        NetProxy.ObjectProxy._TakeDamage = SendObjectTakeDamage;
        NetProxy.PlayerProxy._LinkedSkill = SendHeroLinkedSkill;
        NetProxy.PlayerProxy._AddMp = SendHeroAddMp;
        NetProxy.PlayerProxy._Bless = SendHeroBless;
        NetProxy.PlayerProxy._SmoothMove = SendHeroSmoothMove;
        NetProxy.PlayerProxy._Dash = SendHeroRunDash;
        NetProxy.PlayerProxy._Fever = SendHeroFever;
        NetProxy.PlayerProxy._Fury = SendHeroFury;
        NetProxy.PlayerProxy._InvokePassive = SendHeroInvokePassive;
        NetProxy.PlayerProxy._SpawnPet = SendHeroSpawnPet;
        NetProxy.ProjectileProxy._Create = SendProjectileCreate;
        NetProxy.ProjectileProxy._Target = SendProjectileTarget;
    }

    protected override void NetClientAttachProxy()
    {
        // The C2C proxy carries peer messages and the C2S proxy carries server requests. Enabling
        // enableNotifySendByProxy routes each send through the NotifySendByProxy overrides at the
        // end of the class, which only forward to the base.
        _netClient.AttachProxy(_C2CProxy);
        _netClient.AttachProxy(_C2SProxy);
        _C2CProxy.enableNotifySendByProxy = true;
        _C2SProxy.enableNotifySendByProxy = true;
    }

    protected override void NetClientAttachSub()
    {
        // The stubs must be attached for the delegates bound in SetNetworkCallback to receive
        // anything. The enable flags route each incoming call through the NotifyCallFromStub
        // pass-through overrides.
        _netClient.AttachStub(_S2CStub);
        _netClient.AttachStub(_C2CStub);
        _S2CStub.enableNotifyCallFromStub = true;
        _C2CStub.enableNotifyCallFromStub = true;
    }

    /// <summary>
    /// Scales an HP value by a ratio read from the data table and truncates toward zero. With a
    /// ratio of 1.5, 10000 becomes 15000 and 333 becomes 499 (499.5 truncated). SetRemote applies
    /// this once to each HP status of both actors, so calling it again on an already scaled value
    /// would compound; a ratio of 2 applied twice gives 4x.
    /// </summary>
    protected int CalcMaxHP(float origHP)
    {
        float ratio = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800303005, "value");
        return (int)(origHP * ratio);
    }

    /// <summary>
    /// Called after the join attempt. With a connection it sends RequestRegisterInfo, and the
    /// server answers through NotifyRegisterInfoComplete into ReceiveRegisterInfoComplete. Without
    /// one it shows a popup whose OK closes the wait room, if open, and releases this manager's
    /// singleton instance.
    /// </summary>
    protected override void OnJoinServerComplete(bool hasConnection)
    {
        if (hasConnection == true)
        {
            // Every occurrence of the plain http scheme prefix is removed, so the server receives
            // the service address without it.
            string serviceAddress = Constants.Networks.WebConstant.ServiceAddress.Replace("http://", string.Empty);
            // The server gets -1 and 0 for whichever matching field does not apply to the current
            // play type.
            int targetSeq = -1;
            int matchingPoint = 0;
            if (playType == PlayType.Target)
            {
                targetSeq = matchingTargetSeq;
            }
            else if (playType == PlayType.Random)
            {
                matchingPoint = PVPSystem.Self._matchingPoint;
            }
            // The server receives the hero's MaxHp already passed through CalcMaxHP, the same
            // scaling SetRemote later applies to the actor's status.
            _C2SProxy.RequestRegisterInfo(HostID.HostID_Server, _rmiReliable, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, targetSeq, CalcMaxHP(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._Status.GetStatus(Constants.ObjectStatType.MaxHp)), serviceAddress, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._Sequence, matchingPoint);
        }
        else
        {
            UISystemPopUp.Show(new SystemPopupInfo(920101003, () => {
                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePvpWaitRoom.GetDefaultName()) == true)
                {
                    SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePvpWaitRoom.GetDefaultName()).Close();
                }

                PVPNetManager.ReleaseInstance();
            }, UISystemPopUp.ButtonTextCode.OK));
        }
    }

    /// <summary>
    /// The base call runs first so the member is registered before the wait room reacts. Only other
    /// hosts joining notify the UI; the local host's own join is ignored here.
    /// </summary>
    protected override void OnP2PMemberJoin(HostID host, HostID group, int memberCount, ByteArray customField)
    {
        base.OnP2PMemberJoin(host, group, memberCount, customField);

        if (host != _netClient.LocalHostID)
        {
            string uiName = UIModePvpWaitRoom.GetDefaultName();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName) == true)
            {
                UIModePvpWaitRoom ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName) as UIModePvpWaitRoom;
                ui.OnOtherJoin();
            }
        }
    }

    /// <summary>
    /// Runs when the opponent leaves the group. After the match has ended it does nothing. In the
    /// wait room, before both user infos exist, it restarts matching instead of awarding a win.
    /// Otherwise the warning is shown and the remote loses, either at once if the PvP field is
    /// loaded or after a coroutine waits for it.
    /// </summary>
    protected override void OnP2PMemberLeave(P2PUserInfo info)
    {
        if (isPlayEnded == true)
        {
            return;
        }

        string uiName = UIModePvpWaitRoom.GetDefaultName();
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName) == true)
        {
            UIModePvpWaitRoom ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName) as UIModePvpWaitRoom;

            // 상대방 정보가 아직 안온 상태라면
            if (AllInfoReady() == false)
            {
                // Without both infos no match can start, so the wait room retries matching and
                // nothing else runs.
                ui.RetryMatch();
                return;
            }
        }

        UISystemFadeOutPopUp.Warning(920101019);

        // P2PMemberLeaveWin touches the puppet and the HUD, which only exist in the loaded
        // PvpField scene, so the win is applied there or deferred until then.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField
            && SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true)
        {
            P2PMemberLeaveWin();
        }
        else
        {
            StartCoroutine(P2PMemberLeaveWaitForLoading());
        }
    }

    // P2PMemberLeave 로딩끝나기를 기다리는 코루틴
    private IEnumerator P2PMemberLeaveWaitForLoading()
    {
        // Polls once per frame until the scene is PvpField and fully loaded. Being a coroutine on
        // this component, it stops if the manager is destroyed first.
        while (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.PvpField
            || SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false)
        {
            yield return null;
        }

        P2PMemberLeaveWin();
    }

    /// <summary>
    /// Awards the win when the opponent leaves. If a Win, Lose or Draw notice is already showing,
    /// the result is already being presented and nothing is done. Otherwise the puppet is forced to
    /// 0 HP and the die state, and End(RemoteDisconnect) latches the end.
    /// </summary>
    private void P2PMemberLeaveWin()
    {
        if (isPlayEnded == true)
        {
            return;
        }

        // 노티스에 WIN / DRAW / LOSE가 있는 경우, 넘어가야 함.
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.Append(UIModeNotice.GetDefaultName());
        // Notice names are the default name plus an index. Resetting Length to the base length
        // before each append yields base+"0", base+"1" and so on; with _CreatedCount 3 it checks
        // indices 0 to 2.
        int defaultNoticeLen = sb.Length;

        for (int i = 0; i < UIModeNotice._CreatedCount; ++i)
        {
            sb.Length = defaultNoticeLen;
            sb.Append(i);
            string uiname = sb.ToString();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiname) == true)
            {
                var modeNotice = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiname) as UIModeNotice;
                if (modeNotice._Type == UIModeNotice.NoticeType.Win
                    || modeNotice._Type == UIModeNotice.NoticeType.Lose
                    || modeNotice._Type == UIModeNotice.NoticeType.Draw)
                {
                    return;
                }
            }
        }

        // HP is zeroed and the HUD refreshed before End, because RefreshHUD returns early once
        // isPlayEnded is set. The empty bar would not show otherwise.
        if (RemoteP2PPuppet != null && RemoteP2PPuppet._ActorRoot != null)
        {
            RemoteP2PPuppet._ActorRoot.SetHp(0);
            RefreshHUD(PlayerType.Remote);
            RemoteP2PPuppet._ActorRoot.ChangeState(Constants.ObjectState.ActorDie, true, new object[0]);
        }

        // End sends no server request for RemoteDisconnect. It only sets the latch and stops balls
        // and the fire floor, and the result screen still starts only from RecvJudgement.
        End(EndType.RemoteDisconnect);
    }

    /// <summary>
    /// Ends local play once: it sets the latch, stops ball spawning and switches the fire floor
    /// off. Only the net master, and only with a live server connection, asks for judgement,
    /// sending 0 for None and 1 for Timeover. Other end types just latch. SetStageObjectSetup must
    /// have created _arenaFireFloor before this runs.
    /// </summary>
    private void End(EndType endType)
    {
        if (isPlayEnded == true)
        {
            return;
        }

        isPlayEnded = true;

        _ballSpawnUpdate = false;
        _arenaFireFloor.OffAttack();

        if (_NetMaster == true && _netClient.HasServerConnection() == true)
        {
            switch (endType)
            {
                case EndType.None: _C2SProxy.RequestJudgement(HostID.HostID_Server, _rmiReliable, _uid, 0); break;
                case EndType.Timeover: _C2SProxy.RequestJudgement(HostID.HostID_Server, _rmiReliable, _uid, 1); break;
            }
        }
    }

    /// <summary>
    /// Waits _EndWaitTime (2.5 s), then picks the result from the winner's character sequence: the
    /// hero's own sequence gives Win, the remote's gives Lose, and anything else gives Draw.
    /// _EndType then overrides this.
    /// </summary>
    private IEnumerator WaitEnd(int winnerCharSeq)
    {
        // 타이머가 가진 연출시간
        yield return new WaitForSeconds(_EndWaitTime);

        UIModeNotice.NoticeType noticeType = UIModeNotice.NoticeType.TimeOver;
        ResultType resultType = ResultType.Draw;

        if (winnerCharSeq == _heroPVPUserInfo._userInfo._CharInfo._Sequence)
        {
            noticeType = UIModeNotice.NoticeType.Win;
            resultType = ResultType.Win;
        }
        else if (winnerCharSeq == _remotePVPUserInfo._userInfo._CharInfo._Sequence)
        {
            noticeType = UIModeNotice.NoticeType.Lose;
            resultType = ResultType.Lose;
        }
        else
        {
            noticeType = UIModeNotice.NoticeType.Draw;
            resultType = ResultType.Draw;
        }

        // Timeover changes only the notice and keeps the result from the winner. A timeover with
        // the hero as winner shows TimeOver but stores Win. Disconnect always forces Lose and
        // RemoteDisconnect always forces Win.
        switch (_EndType)
        {
            case EndType.Timeover: noticeType = UIModeNotice.NoticeType.TimeOver; break;
            case EndType.Disconnect: noticeType = UIModeNotice.NoticeType.Lose; resultType = ResultType.Lose; break;
            case EndType.RemoteDisconnect: noticeType = UIModeNotice.NoticeType.Win; resultType = ResultType.Win; break;
        }
        _ResultType = resultType;

        // When the notice's callback fires, the server is told the match is finished and the
        // result screen opens with the 1-based result value.
        UIModeNotice.Create(noticeType, _ReadyTime, delegate
        {
            _C2SProxy.RequestFinishMatch(HostID.HostID_Server, _rmiReliable, _uid);
            UIModeResultPvp.Create((int)_ResultType + 1, playType);
        });
    }


    //---------------------------------------------------------
    // HUD
    //---------------------------------------------------------

    private void RefreshHUD(PlayerType playerType)
    {
        // Copies current and max HP and MP of the hero or of the remote puppet into the HUD. It
        // does nothing after the match ends, without a HUD, while the HUD object is inactive in
        // the hierarchy, or when the actor is missing, so the bars keep their last values.
        if (isPlayEnded == true)
        {
            return;
        }

        if (_uiHUD == null)
        {
            return;
        }

        if (_uiHUD.gameObject.activeInHierarchy == true)
        {
            switch (playerType)
            {
                case PlayerType.Hero:
                    if (_heroRoot == null)
                    {
                        return;
                    }
                    _uiHUD.RefreshHeroHP(_heroRoot._CurrentHp, _heroRoot._MaxHp);
                    _uiHUD.RefreshHeroMP(_heroRoot._CurrentMp, _heroRoot._MaxMp);
                    break;
                case PlayerType.Remote:
                    if (RemoteP2PPuppet == null)
                    {
                        return;
                    }

                    if (RemoteP2PPuppet._ActorRoot == null)
                    {
                        return;
                    }

                    _uiHUD.RefreshRemoteHP(RemoteP2PPuppet._ActorRoot._CurrentHp, RemoteP2PPuppet._ActorRoot._MaxHp);
                    _uiHUD.RefreshRemoteMP(RemoteP2PPuppet._ActorRoot._CurrentMp, RemoteP2PPuppet._ActorRoot._MaxMp);
                    break;
            }
        }
    }

    //---------------------------------------------------------
    // Disconnect
    //---------------------------------------------------------
    protected override void OnLeaveServer()
    {
        // Only in the Square or PvpField scenes does losing the server count as a network
        // exception. The flag set here also stops SetRemote from creating the opponent's puppet.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            _ExceptionNetworkType = ExceptionNetworkType.LeaveServer;
            OnDisconnect();
        }
    }

    /// <summary>
    /// Handles this client losing the connection. Before both user infos exist, it only closes the
    /// wait room. Otherwise the local player loses, at once in a loaded PvpField or after
    /// DisconnectWaitForLoading. The scene check is repeated because callers other than
    /// OnLeaveServer may reach it.
    /// </summary>
    private void OnDisconnect()
    {
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square ||
            SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField)
        {
            if (isPlayEnded == true)
            {
                return;
            }

            UISystemFadeOutPopUp.Warning(920101020);

            // 아직 두명 다 어떤 값도 입력 안된 상태라면
            string uiName = UIModePvpWaitRoom.GetDefaultName();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName) == true)
            {
                UIModePvpWaitRoom ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName) as UIModePvpWaitRoom;
                if (AllInfoReady() == false)
                {
                    ui.Close();
                    return;
                }
            }

            if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField
                && SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true)
            {
                DisconnectLose();
            }
            else
            {
                StartCoroutine(DisconnectWaitForLoading());
            }
        }
    }

    /// <summary>
    /// Ends play locally without asking the server for judgement, since the connection is gone. It
    /// shows a network error popup whose OK removes any UICtnLoadingScene3 still on screen and
    /// changes the scene to MyVillage. The fire floor is null-checked because a disconnect can come
    /// before SetStageObjectSetup.
    /// </summary>
    private void DisconnectLose()
    {
        if (isPlayEnded == true)
        {
            return;
        }

        isPlayEnded = true;

        _ballSpawnUpdate = false;
        if (_arenaFireFloor != null)
        {
            _arenaFireFloor.OffAttack();
        }

        UISystemPopUp.Show(new SystemPopupInfo(StringConstants.StringConst.NetworkError,
            StringConstants.StringConst.NetworkError,
            () =>
            {
                var uiLdgpvp = UnityEngine.Object.FindObjectOfType<UICtnLoadingScene3>();
                if (null != uiLdgpvp)
                {
                    SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(uiLdgpvp.gameObject, 0f);
                }
                SingletonGameObjectBase<SceneManager>.Instance.ChangeState(SceneType.MyVillage);
            },
            null,
            UISystemPopUp.ButtonTextCode.OK));
    }

    /// <summary>
    /// Same per-frame wait as P2PMemberLeaveWaitForLoading, ending in DisconnectLose. If the field
    /// is already loaded, the loop never yields and DisconnectLose runs inside the StartCoroutine
    /// call itself.
    /// </summary>
    private IEnumerator DisconnectWaitForLoading()
    {
        while (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType != SceneType.PvpField
            || SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false)
        {
            yield return null;
        }

        DisconnectLose();
    }

    //---------------------------------------------------------
    // Etc
    //---------------------------------------------------------
    protected override void SendSystemInfo(HostID target, P2PUserInfo info, bool response)
    {
        // Needs the Pvp entry in _ModeInfoDic, the same data GetModeRewardInfo reads when the hero
        // info is built. Without it, nothing is sent and an error is logged.
        if (SingletonGameObjectBase<ModeInfoManager>.Instance._ModeInfoDic.ContainsKey(ModeInfoManager.ModeType.Pvp) == false)
        {
            Debug.LogError("not contains Key : ModeType.Pvp");
            return;
        }

        // Sends the whole hero PVPUserInfo. The receiver's RecvSystemInfo overload unwraps
        // _userInfo for the base handling and keeps the rest for the wait room.
        _C2CProxy.SystemInfo(target, _rmiReliable, _heroPVPUserInfo, response);
    }

    // 내 puppet 준비가 끝났다.
    public void SendHeroCompletePuppet()
    {
        // Sent only after the opponent's info has arrived. The receiving side sets its
        // _CompletePuppet flag.
        if (RemotePvpUserInfo != null)
        {
            _C2CProxy.HeroCompletePuppet(_p2pGroupID, _rmiReliable);
        }
    }
    private bool ReceivedHeroCompletePuppet(HostID remote, RmiContext rmiContext)
    {
        // Messages from the local host are ignored, so _CompletePuppet here is set only by the
        // opponent's HeroCompletePuppet.
        if (remote == _netClient.LocalHostID)
        {
            return false; // continue
        }

        _CompletePuppet = true;
        return true;
    }

    // 이 스테이지의 오브젝트들을 셋업한다.
    public void SetStageObjectSetup()
    {
        // Creates the arena hazards and must run before play ends, because End and RecvJudgement
        // call into _arenaFireFloor. The fire floor starts attacking at once. The ball interval
        // bounds are read from the data table and a first interval is drawn, and the ball spawn
        // points under the "BallSpawnPosition" object are collected.
        _arenaFireFloor = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, 452010101, Vector3.zero, Quaternion.identity, false) as ArenaFireFloor;
        _arenaFireFloor.OnAttack();

        _ballSpawnTimeMin = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800303001, "value");
        _ballSpawnTimeMax = (float)SingletonGameObjectBase<DataTable>.Instance.GetData(800303002, "value");
        SetSpawnTime();

        GameObject ballSpawnPosition = GameObject.Find("BallSpawnPosition");
        // Transforms named "specialSpawnPosition" under that object are gathered into
        // _specialSpawnTrans, the list UpdateSpawnSpecialBall shuffles and spawns on.
        GameUtil.FindTransformsByName(ballSpawnPosition.transform, "specialSpawnPosition", _specialSpawnTrans);
    }

    public void SetSpawnTime()
    {
        // Random.Range for floats includes both bounds. With bounds of 10 and 20, the next ball
        // countdown is any value from 10 to 20 seconds.
        _spawnTime = UnityEngine.Random.Range(_ballSpawnTimeMin, _ballSpawnTimeMax);
    }

    // 남은 스킬 리스트 보내기
    public void SendHeroReadySkills()
    {
        // Collects the codes of every non-null skill the hero owns and sends them to the group.
        // _sendReadySkill is set only when the message actually goes out, so
        // ReceivedHeroReadySkills knows whether it still owes a reply. Whichever side sends first,
        // the other answers exactly once.
        List<int> skillCodes = new List<int>();

        foreach (Skill skill in SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MySkills.Values)
        {
            if (skill != null)
            {
                skillCodes.Add(skill._MyCode);
            }
        }

        if (RemotePvpUserInfo != null)
        {
            _C2CProxy.HeroReadySkills(_p2pGroupID, _rmiReliable, skillCodes);
            _sendReadySkill = true;
        }
    }
    /// <summary>
    /// Handles the opponent's skill list. A first pass builds throwaway skill objects only to call
    /// PrepareAssets. After the shared combat assets finish loading, real skill instances are
    /// created for codes the puppet lacks and are added to its skills. _CompleteReadyPuppetSkills
    /// is then set and HeroCompleteReadySkills is sent, so the opponent's
    /// _CompleteRemoteReadySkills follows only after this asset load.
    /// </summary>
    public bool ReceivedHeroReadySkills(HostID remote, RmiContext rmiContext, List<int> skillCodes)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        // Replies with this side's own list if it has not sent one yet, which completes the
        // exchange when the opponent went first.
        if (_sendReadySkill == false)
        {
            SendHeroReadySkills();
        }

        for (int i = 0; i < skillCodes.Count; ++i)
        {
            Skill skill = P2PPuppetSkillMaker.MakeSkillByScript(skillCodes[i]);
            skill.Init(RemoteP2PPuppet._ActorRoot.gameObject, skillCodes[i]);
            skill.PrepareAssets();
        }

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadSharingCombatAssets(() =>
        {
            for (int i = 0; i < skillCodes.Count; ++i)
            {
                if (RemoteP2PPuppet._ActorRoot.IsExistSkill(skillCodes[i]) == false)
                {
                    Skill skill = P2PPuppetSkillMaker.MakeSkillByScript(skillCodes[i]);
                    skill.Init(RemoteP2PPuppet._ActorRoot.gameObject, skillCodes[i]);
                    for (int j = 0; j < skill._BuffEvents.Count; ++j)
                    {
                        // The same rule as SetActorBuff: any buff event with this code gets a
                        // value of 0, and all other values stay unchanged.
                        skill._BuffEvents[j]._BuffValue = skill._BuffEvents[j]._BuffCode == 330120001 ? 0 : skill._BuffEvents[j]._BuffValue;
                    }
                    // Dictionary.Add throws on a duplicate key, so this relies on IsExistSkill
                    // having ruled the code out. A list with one code twice adds it only on its
                    // first occurrence.
                    RemoteP2PPuppet._ActorRoot._MySkills.Add(skillCodes[i], skill);
                }
            }

            _CompleteReadyPuppetSkills = true;
            _C2CProxy.HeroCompleteReadySkills(_p2pGroupID, _rmiReliable);
        });
        return true;
    }

    // 상대방의 스킬 리스트 다 받음.
    private bool ReceivedHeroCompleteReadySkills(HostID remote, RmiContext rmiContext)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false; // continue
        }

        // Set only by the opponent's HeroCompleteReadySkills, which it sends at the end of its own
        // skill asset load. It pairs with the local _CompleteReadyPuppetSkills.
        _CompleteRemoteReadySkills = true;
        return true;
    }

    /// <summary>
    /// Records for the scene whether to show the pvp mode UI (true only in Random play), tells the
    /// group this side has loaded, and sets the local half of the pair CheckLoadingComplete tests.
    /// </summary>
    public void LoadingComplete()
    {
        SingletonGameObjectBase<SceneManager>.Instance.AddSceneThrowData(SceneManager.SceneThrowData.ShowModePvpUI, playType == PlayType.Random);
        _C2CProxy.SystemLoadingComplete(_p2pGroupID, _rmiReliable);

        _CompleteLoadingHero = true;
    }

    /// <summary>
    /// True only when both the hero and the remote have reported loading; either flag false returns
    /// false.
    /// </summary>
    public bool CheckLoadingComplete()
    {
        if (_CompleteLoadingRemote == false || _CompleteLoadingHero == false)
        {
            return false;
        }

        return true;
    }

    private bool ReceivedLoadingComplete(HostID remote, RmiContext rmi)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false; // continue
        }

        // A loading report is counted only once the opponent's puppet exists; before that,
        // _CompleteLoadingRemote stays false.
        if (RemoteP2PPuppet == null)
        {
            return false; // continue
        }

        _CompleteLoadingRemote = true;
        return true;
    }

    // 내 정보를 받음.
    private bool ReceiveRegisterInfoComplete(HostID remote, RmiContext rmi, HostID p2pGroupID, int uid, string serverVersion)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false; // continue
        }

        // The server's reply carries the P2P group ID, the destination of every later C2C send,
        // and the uid that every C2S request uses to name this match.
        _p2pGroupID = p2pGroupID;
        _uid = uid;
        _CompleteHeroRegisterInfo = true;

        // 세팅완료 보냄
        _C2CProxy.HeroCompleteRegisterInfo(_p2pGroupID, _rmiReliable);
        // Whichever of this and ReceiveRemoteRegisterInfo runs second sees both flags set and
        // builds _heroPVPUserInfo, between CreateInfoTransfer and OpenInfoTransfer(1). Both
        // arrival orders end in the same state.
        if (_CompleteRemoteRegisterInfo == true)
        {
            CreateInfoTransfer();
            _heroPVPUserInfo = new PVPUserInfo();
            _heroPVPUserInfo._userInfo = _MyInfo;
            _heroPVPUserInfo._rewardInfo = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(ModeInfoManager.ModeType.Pvp) as PvpRewardInfo;
            _heroPVPUserInfo._playingInfo = new PlayingInfo();
            _heroPVPUserInfo._offense = GameUtil.GetOffense();
            _heroPVPUserInfo._defense = GameUtil.GetDefense();
            OpenInfoTransfer(1);
        }

        return true;
    }

    // 상대방의 정보를 받음
    private bool ReceiveRemoteRegisterInfo(HostID remote, RmiContext rmi)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        // Mirror of ReceiveRegisterInfoComplete for the opponent's confirmation. The info block
        // below is identical, so only the later of the two messages builds the hero info.
        _CompleteRemoteRegisterInfo = true;

        if (_CompleteHeroRegisterInfo == true)
        {
            CreateInfoTransfer();
            _heroPVPUserInfo = new PVPUserInfo();
            _heroPVPUserInfo._userInfo = _MyInfo;
            _heroPVPUserInfo._rewardInfo = SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(ModeInfoManager.ModeType.Pvp) as PvpRewardInfo;
            _heroPVPUserInfo._playingInfo = new PlayingInfo();
            _heroPVPUserInfo._offense = GameUtil.GetOffense();
            _heroPVPUserInfo._defense = GameUtil.GetDefense();
            OpenInfoTransfer(1);
        }

        return true;
    }

    /// <summary>
    /// Only the net master schedules the start, and only once the puppet exists. The start time is
    /// server time plus _ReadyTime in ms: server time 1,000,000 with 3.0 s gives 1,003,000.
    /// </summary>
    public void SendSystemStart()
    {
        if (RemoteP2PPuppet == null)
        {
            return;
        }

        if (_NetMaster == true)
        {
            long sttime = _ServerTimeMs + System.Convert.ToInt64(_ReadyTime) * 1000;
            // Sent with loopback, so the master also receives its own SystemStart.
            // ReceivedSystemStart has no local-host check, so both clients run the same countdown.
            _C2CProxy.SystemStart(_p2pGroupID, _rmiReliableLoopback, sttime);
        }
    }

    /// <summary>
    /// Shows the ReadyFight notice. When it finishes, input is enabled and, if the HUD exists, its
    /// timer starts from the shared server time with TimeOver as the expiry callback. _isPVPStarted
    /// lets LateUpdate drive the timer and _ballSpawnUpdate lets the master spawn balls. Both flags
    /// are set only inside that HUD branch.
    /// </summary>
    private bool ReceivedSystemStart(HostID remote, RmiContext rmi, long serverTimeMs)
    {
        UIModeNotice.Create(UIModeNotice.NoticeType.ReadyFight, _ReadyTime, delegate
        {
            SingletonGameObjectBase<InputController>.Instance.SetAllowedInput(AllowInputType.All); // 입력 가능하게

            // hud에게 전달받은 서버 시간을 넘길 것
            string hudName = UIModePVPHUD.GetDefaultName();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(hudName) == true)
            {
                UIModePVPHUD hud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(hudName) as UIModePVPHUD;
                hud.AddRound();
                hud.PlayTimer(serverTimeMs, TimeOver);
                _isPVPStarted = true;
                _ballSpawnUpdate = true;

                UICtnCombo hudcombo = UICtnCombo.Create();
                if (hudcombo != null)
                {
                    hudcombo.IsVisible = false;
                }

                // 초시계 oom #102107로그 대비용 프리셋 FastToString
                EnumHelper.PresetFastToString<Constants.ActorCommonAniName>();
                GameUtil.ContAngle(Vector3.zero, Vector3.zero);
            }
        });

        return true;
    }

    /// <summary>
    /// Expiry callback of the HUD timer. It becomes End(Timeover), which asks the server for
    /// judgement code 1 when this client is the net master.
    /// </summary>
    private void TimeOver()
    {
        if (isPlayEnded == true)
        {
            return;
        }

        End(EndType.Timeover);
    }

    /// <summary>
    /// Binds every incoming message to its handler. The S2C side has only the registration reply
    /// and the judgement; C2C covers the handshake, the buff balls and actor replication. This must
    /// run before messages arrive, or the stubs have no handler to call.
    /// </summary>
    protected override void SetNetworkCallback()
    {
        _S2CStub.NotifyRegisterInfoComplete = ReceiveRegisterInfoComplete;
        _S2CStub.NotifyJudgement = RecvJudgement;

        _C2CStub.SystemInfo = RecvSystemInfo;
        _C2CStub.HeroCompleteRegisterInfo = ReceiveRemoteRegisterInfo;
        _C2CStub.HeroCompletePuppet = ReceivedHeroCompletePuppet;
        _C2CStub.HeroReadySkills = ReceivedHeroReadySkills;
        _C2CStub.HeroCompleteReadySkills = ReceivedHeroCompleteReadySkills;
        _C2CStub.SystemLoadingComplete = ReceivedLoadingComplete;
        _C2CStub.SystemStart = ReceivedSystemStart;
        _C2CStub.SystemQuit = ReceivedSystemQuit;
        _C2CStub.SpawnBuff = ReceivedSpawnBuff;
        _C2CStub.HeroEatBuff = ReceivedHeroEatBuff;
        _C2CStub.DeleteBuff = ReceivedDeleteBuff;
        _C2CStub.RemoteSetBuff = ReceivedRemoteSetBuff;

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
        _C2CStub.PlayerFury = RecvPuppetFury;
        _C2CStub.PlayerInvokePassive = RecvPuppetInvokePassive;
        _C2CStub.PlayerSpawnPet = RecvPuppetSpawnPet;
        _C2CStub.ProjectileCreate = RecvProjectileCreate;
        _C2CStub.ProjectileTarget = RecvProjectileSetTarget;
    }

    /// <summary>
    /// The server's verdict. It has no local-host check because it comes from the server. It sets
    /// the end latch and stops the arena on both clients, maps the code to _EndType, and starts
    /// WaitEnd. For example, code 2 with the hero's sequence as winner gives RemoteDisconnect, and
    /// WaitEnd then shows Win. Codes outside -1 to 2 leave _EndType unchanged.
    /// </summary>
    private bool RecvJudgement(HostID remote, RmiContext rmi, int endType, int winnerCharSeq)
    {
        isPlayEnded = true;
        _ballSpawnUpdate = false;
        _arenaFireFloor.OffAttack();

        switch (endType)
        {
            case -1:
                _EndType = EndType.None;
                break;
            case 0:
                _EndType = EndType.None;
                break;
            case 1:
                _EndType = EndType.Timeover;
                break;
            case 2:
                if (winnerCharSeq == _heroPVPUserInfo._userInfo._CharInfo._Sequence)
                {
                    _EndType = EndType.RemoteDisconnect;
                }
                else
                {
                    _EndType = EndType.Disconnect;
                }
                break;
        }

        StartCoroutine(WaitEnd(winnerCharSeq));

        return true;
    }

    /// <summary>
    /// Without a server connection the action runs at once. Otherwise it is stored and SystemQuit
    /// is sent with loopback. The copy this client receives sets _reserveSelfDestroy, and the next
    /// Update runs the stored action.
    /// </summary>
    public void SendSystemQuit(System.Action afterAction)
    {
        if (_netClient.HasServerConnection() == false)
        {
            afterAction();
        }
        else
        {
            _quitAfterAction = afterAction;
            _C2CProxy.SystemQuit(_p2pGroupID, _rmiReliableLoopback);
        }
    }
    private bool ReceivedSystemQuit(HostID remote, RmiContext rmiContext)
    {
        // Its own looped-back quit reserves the stored action for Update. A quit from the opponent
        // restarts matching if the wait room is open.
        if (remote == _netClient.LocalHostID)
        {
            _reserveSelfDestroy = true;
        }
        else
        {
            string uiName = UIModePvpWaitRoom.GetDefaultName();
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName) == true)
            {
                UIModePvpWaitRoom ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePvpWaitRoom.GetDefaultName()) as UIModePvpWaitRoom;
                ui.RetryMatch();
            }
        }

        return true;
    }

    public void SetActors(System.Action completeAction)
    {
        // The hero faces the remote spawn point. As master, (0.109,0.006,-0.106) minus
        // (-0.09,0.006,0.106) is (0.199,0,-0.212), which normalizes to about (0.685,0,-0.729).
        // SetRemote is reached only from the creation callback, so the hero always exists before
        // the puppet.
        Vector3 heroLookRotation = (RemoteSpawnPosition - HeroSpawnPosition).normalized;
        SingletonGameObjectBase<CharacterManager>.Instance._Hero.CreateActor(HeroSpawnPosition, Quaternion.LookRotation(heroLookRotation), delegate ()
        {
            SetHeroRoot(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);
            // Both actors are re-keyed to their character sequences. The unique codes carried in
            // state, HP and damage messages then name the same actor on both clients;
            // RecvObjectTakeDamage compares against the puppet's _Info._Sequence.
            SingletonGameObjectBase<ObjectManager>.Instance.ChangeUniqueCode(_heroRoot._UniqueCode, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
            _heroRoot._NavAgentController.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
            _heroRoot.GetComponent<CapsuleCollider>().isTrigger = true;
            _heroRoot.gameObject.tag = "Player";
            _heroRoot.SetUdpSend(true);
            _heroRoot.SetDefaultBeatenEffect("normal_pvp");
            SetRemote(completeAction);
        });
    }

    /// <summary>
    /// With a network exception recorded, no puppet is built and only completeAction runs.
    /// Otherwise the puppet is created at the opposite spawn point facing the hero.
    /// </summary>
    private void SetRemote(System.Action completeAction)
    {
        if (_ExceptionNetworkType != ExceptionNetworkType.None)
        {
            if (completeAction != null)
            {
                completeAction();
            }
        }

        else if (RemoteP2PPuppet == null)
        {
            Vector3 remoteLookRotation = (HeroSpawnPosition - RemoteSpawnPosition).normalized;
            CreateP2PPuppet(_remotePVPUserInfo._userInfo._CharInfo._Sequence, RemoteSpawnPosition, remoteLookRotation, delegate (P2PPuppet puppet)
            {
                // UDP sending stays off while the puppet's buffs and stats are rewritten. It is
                // switched back on after the puppet is put in idle.
                puppet._ActorRoot.SetUdpSend(false);
                SingletonGameObjectBase<ObjectManager>.Instance.ChangeUniqueCode(puppet._ActorRoot._UniqueCode, _remotePVPUserInfo._userInfo._CharInfo._Sequence);

                SetActorBuff(puppet._ActorRoot);

                // The hero's and the puppet's MaxHp, BasicHp and AddParagonHp each go through
                // CalcMaxHP exactly once, here, after both actors exist. With a ratio of 2, an
                // original 5000 MaxHp becomes 10000.
                _heroRoot._Status.SetStatus(Constants.ObjectStatType.MaxHp, CalcMaxHP(_heroRoot._Status.GetStatus(Constants.ObjectStatType.MaxHp)), Constants.ObjectStatValueType.Original);
                _heroRoot._StatusRenewal.SetStatus(ObjectStatusType.BasicHp, CalcMaxHP(_heroRoot._StatusRenewal.GetStatus(ObjectStatusType.BasicHp)));
                _heroRoot._StatusRenewal.SetStatus(ObjectStatusType.AddParagonHp, CalcMaxHP(_heroRoot._StatusRenewal.GetStatus(ObjectStatusType.AddParagonHp)));

                puppet._ActorRoot._Status.SetStatus(Constants.ObjectStatType.MaxHp, CalcMaxHP(puppet._ActorRoot._Status.GetStatus(Constants.ObjectStatType.MaxHp)), Constants.ObjectStatValueType.Original);
                puppet._ActorRoot._StatusRenewal.SetStatus(ObjectStatusType.BasicHp, CalcMaxHP(puppet._ActorRoot._StatusRenewal.GetStatus(ObjectStatusType.BasicHp)));
                puppet._ActorRoot._StatusRenewal.SetStatus(ObjectStatusType.AddParagonHp, CalcMaxHP(puppet._ActorRoot._StatusRenewal.GetStatus(ObjectStatusType.AddParagonHp)));

                // HP is refilled to the new max so both sides start full. Setting it before the
                // scaling would leave them at the old, lower value.
                _heroRoot.SetHp((int)_heroRoot._MaxHp);
                puppet._ActorRoot.SetHp((int)puppet._ActorRoot._MaxHp);
                // The HUD is built from the puppet's name, levels, class and Gs value plus the
                // remote VIP level. Both sides are refreshed at once so the bars are not empty on
                // the first frame.
                _uiHUD = UIModePVPHUD.Create(puppet._Info._Name, puppet._Info._Levels, _remotePVPUserInfo._userInfo._VipLevel, puppet._Info._CharacterClassCode, puppet._Info._Gs._Value);
                RefreshHUD(PlayerType.Hero);
                RefreshHUD(PlayerType.Remote);

                puppet.StateHandle.PlayIdle();
                puppet._ActorRoot.SetUdpSend(true);
                puppet._ActorRoot.SetDefaultBeatenEffect("normal_pvp");

                if (completeAction != null)
                {
                    completeAction();
                }
            });
        }
    }

    private void SetActorBuff(Player target)
    {
        // Zeroes the value of every buff with this code in the default attacks (a list of lists),
        // in every skill's buff events and in the run attack buffs, and leaves other buffs alone.
        // Values [5 for this code, 7 for another] become [0, 7].
        for (int k = 0; k < target._DefaultAttacks.Count; ++k)
        {
            for (int i = 0; i < target._DefaultAttacks[k].Count; ++i)
            {
                target._DefaultAttacks[k][i]._BuffValue = target._DefaultAttacks[k][i]._BuffCode == 330120001 ? 0 : target._DefaultAttacks[k][i]._BuffValue;
            }
        }

        // Only fields inside the dictionary's values change, not its keys or entries, so
        // enumerating it while writing is allowed. The using block disposes the enumerator.
        using (Dictionary<int, Skill>.Enumerator it = target._MySkills.GetEnumerator())
        {
            while (it.MoveNext())
            {
                for (int i = 0; i < it.Current.Value._BuffEvents.Count; ++i)
                {
                    it.Current.Value._BuffEvents[i]._BuffValue = it.Current.Value._BuffEvents[i]._BuffCode == 330120001 ? 0 : it.Current.Value._BuffEvents[i]._BuffValue;
                }
            }
        }

        for (int i = 0; i < target._RunAttackBuffs.Count; ++i)
        {
            target._RunAttackBuffs[i]._BuffValue = target._RunAttackBuffs[i]._BuffCode == 330120001 ? 0 : target._RunAttackBuffs[i]._BuffValue;
        }
    }

    private void Update()
    {
        // The base update runs first. Ball and HUD work runs only while the assets system is not
        // locked, and only the net master spawns and cleans up balls.
        base.Update();

        if (SingletonGameObjectBase<Assets>.Instance.IsLocked() == false)
        {
            // 볼 관련
            if (_NetMaster == true)
            {
                if (_ballSpawnUpdate == true)
                {
                    UpdateSpawnSpecialBall();
                }

                HandleBallObjects();
            }

            if (_uiHUD != null && _heroRoot != null && RemoteP2PPuppet != null)
            {
                RefreshHUD(PlayerType.Hero);
                RefreshHUD(PlayerType.Remote);

                // Both network indicators show this client's own recent reliable ping to the
                // server.
                _uiHUD.RefreshHeroNetwork(_ServerPingMs);
                _uiHUD.RefreshRemoteNetwork(_ServerPingMs);
            }
        }

        if (SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager != null)
        {
            SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager.ManualUpdate();
        }

        // The action is copied and cleared before it runs. _reserveSelfDestroy stays true, so this
        // prevents the action from running again on later frames.
        if (_reserveSelfDestroy == true)
        {
            var action = _quitAfterAction;
            _quitAfterAction = null;
            if (action != null)
            {
                action();
            }
        }
    }

    private void LateUpdate()
    {
        // After the start, the HUD timer is advanced every frame from the server time, so both
        // clients count down against the same clock.
        if (_uiHUD != null && _isPVPStarted == true)
        {
            _uiHUD.UpdateTimer(_ServerTimeMs);
        }
    }


    // *************** 볼 ****************
    public void HandleBallObjects()
    {
        // Walks backward so removing an entry does not skip the next one. A ball that is gone or
        // already used is reported to the opponent with DeleteBuff, only while a puppet exists,
        // and dropped from the list.
        for (int i = _balls.Count - 1; i >= 0; --i)
        {
            if (_balls[i] == null || _balls[i]._IsUsed == true)
            {
                if (RemoteP2PPuppet != null)
                {
                    _C2CProxy.DeleteBuff(_p2pGroupID, _rmiReliable, _balls[i]._ObjectCode, _balls[i]._BuffCode);
                }
                _balls.Remove(_balls[i]);
            }
        }
    }

    /// <summary>
    /// Counts the timer down by frame time. When it runs out, a new interval is drawn, the spawn
    /// points are shuffled, and the first shuffled point with no ball on it gets one ball. At most
    /// one ball spawns per expiry. If every point is taken, none spawns, but the timer is still
    /// reset.
    /// </summary>
    public void UpdateSpawnSpecialBall()
    {
        if (_spawnTime > 0.0f)
        {
            _spawnTime -= Time.deltaTime;
        }

        if (_spawnTime <= 0.0f)
        {
            SetSpawnTime();

            List<Transform> tmpSpawnPositions = new List<Transform>();
            for (int i = 0; i < _specialSpawnTrans.Count; ++i)
            {
                tmpSpawnPositions.Add(_specialSpawnTrans[i]);
            }
            _specialSpawnTrans.Clear();

            // Picking a random index and removing it yields a random order. From [A,B,C], index 1
            // takes B, then [A,C] gives the next pick.
            while (tmpSpawnPositions.Count > 0)
            {
                int idx = UnityEngine.Random.Range(0, tmpSpawnPositions.Count);
                _specialSpawnTrans.Add(tmpSpawnPositions[idx]);
                tmpSpawnPositions.RemoveAt(idx);
            }

            for (int i = 0; i < _specialSpawnTrans.Count; ++i)
            {
                bool bFind = true;
                for (int j = 0; j < _balls.Count; ++j)
                {
                    // Unity's Vector3 == treats positions as equal within a tiny tolerance, so a
                    // ball placed exactly on a spawn point marks that point as taken.
                    if (_balls[j].transform.position == _specialSpawnTrans[i].position)
                    {
                        bFind = false;
                        break;
                    }
                }

                if (bFind == true)
                {
                    UINotice notice = UINotice.Create(false);
                    notice.ShowNotice(UINotice.NoticeMent.ArenaBuff);

                    SpecialObject spawned = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, SpecialBallCode, _specialSpawnTrans[i].position, Quaternion.identity, false) as SpecialObject;
                    if (spawned != null)
                    {
                        // Once the ball knows its buff, the opponent is told the object code, buff
                        // code and position so it can create the same ball.
                        spawned.AttachSpawnAction(delegate (SpecialObject obj)
                        {
                            if (RemoteP2PPuppet != null)
                            {
                                // The lambda captures the loop variable i. Because the loop breaks
                                // right after this spawn, i keeps this point's index when the
                                // callback runs.
                                _C2CProxy.SpawnBuff(_p2pGroupID, _rmiReliable, SpecialBallCode, obj._BuffCode, _specialSpawnTrans[i].position);
                            }
                        });

                        // Runs when the local hero picks the ball up. It adds to the hero's buff
                        // counter, tells the opponent with HeroEatBuff, and shows a red notice if
                        // any buff code is not beneficial, green otherwise. It then records the
                        // buff on the HUD and drops the ball from the list.
                        spawned.AttachApplyAction(delegate (SpecialObject obj, int playerCode)
                        {
                            HeroPvpUserInfo._playingInfo._useBuffCount += 1;
                            if (RemoteP2PPuppet != null)
                            {
                                _C2CProxy.HeroEatBuff(_p2pGroupID, _rmiReliable, obj._ObjectCode, obj._BuffCode);
                            }
                            // The buff list is cloned only to inspect its codes; the loop stops at
                            // the first non-beneficial one.
                            List<BuffEvent> buffEvents = GameUtil.CloneBuffList(obj._BuffEvents);
                            bool isDebuff = false;
                            for (int j = 0; j < buffEvents.Count; ++j)
                            {
                                if (Buff.IsBeneficialBuff(buffEvents[j]._BuffCode) == false)
                                {
                                    isDebuff = true;
                                    break;
                                }
                            }

                            RefreshHUD(PlayerType.Hero);

                            UIModeNotice.NoticeType noticeType = isDebuff ? UIModeNotice.NoticeType.PlayerBuffRed : UIModeNotice.NoticeType.PlayerBuffGreen;
                            UIModeNotice.Create(noticeType, 1.0f, null, obj._BuffCode);
                            if (_uiHUD != null)
                            {
                                _uiHUD.AddHeroBuff(obj._BuffCode);
                            }
                            _balls.Remove(obj);
                        });
                        _balls.Add(spawned);
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Only the net master sends SpawnBuff, so this runs on the other client to mirror a
    /// master-spawned ball. It is skipped after the match ends. The ball gets the master's buff
    /// code and joins _balls so pickups and deletes can find it.
    /// </summary>
    private bool ReceivedSpawnBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode, Vector3 position)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        if (IsPlayEnded)
        {
            return true;
        }

        // 상대편의 보내진 볼을 생성
        UINotice notice = UINotice.Create(false);
        notice.ShowNotice(UINotice.NoticeMent.ArenaBuff);
        SpecialObject spawned = SingletonGameObjectBase<ObjectManager>.Instance.SpawnObject(0, objCode, position, Quaternion.identity, false) as SpecialObject;
        if (spawned == null)
        {
            return true;
        }

        _balls.Add(spawned);
        spawned.SetBallBuffs(buffCode);
        // Pickup by the local hero on this side. It informs the opponent, shows the red or green
        // notice, and puts the ball into its destroy state before dropping it from the list.
        spawned.AttachApplyAction(delegate (SpecialObject obj, int playerCode)
        {
            if (RemoteP2PPuppet != null)
            {
                _C2CProxy.HeroEatBuff(_p2pGroupID, _rmiReliable, obj._ObjectCode, obj._BuffCode);
            }

            List<BuffEvent> buffEvents = GameUtil.CloneBuffList(obj._BuffEvents);
            bool isDebuff = false;
            for (int j = 0; j < buffEvents.Count; ++j)
            {
                if (Buff.IsBeneficialBuff(buffEvents[j]._BuffCode) == false)
                {
                    isDebuff = true;
                    break;
                }
            }

            UIModeNotice.NoticeType noticeType = isDebuff ? UIModeNotice.NoticeType.PlayerBuffRed : UIModeNotice.NoticeType.PlayerBuffGreen;
            UIModeNotice.Create(noticeType, 1.0f, null, obj._BuffCode);

            RefreshHUD(PlayerType.Hero);
            obj.ChangeState(Constants.ObjectState.StageObjectDestroy, true);
            if (_uiHUD != null)
            {
                _uiHUD.AddHeroBuff(obj._BuffCode);
            }
            _balls.Remove(obj);
        });

        return true;
    }

    /// <summary>
    /// The opponent picked up a ball. The match is by object code and buff code together. Every
    /// buff event is cloned and delivered to the puppet through OnMessage. This loop has no early
    /// break, since all events must be applied. A remote-coloured notice is shown for 2 seconds,
    /// then the ball is destroyed and removed.
    /// </summary>
    private bool ReceivedHeroEatBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        if (isPlayEnded)
        {
            return true;
        }

        for (int i = 0; i < _balls.Count; ++i)
        {
            if (_balls[i]._ObjectCode == objCode
                && _balls[i]._BuffCode == buffCode)
            {
                bool isDebuff = false;
                List<BuffEvent> buffEvents = GameUtil.CloneBuffList(_balls[i]._BuffEvents);
                for (int j = 0; j < buffEvents.Count; ++j)
                {
                    if (Buff.IsBeneficialBuff(buffEvents[j]._BuffCode) == false)
                    {
                        isDebuff = true;
                    }
                    RemoteP2PPuppet._ActorRoot.OnMessage(_balls[i], buffEvents[j].Clone());
                }

                UIModeNotice.NoticeType noticeType = isDebuff ? UIModeNotice.NoticeType.RemoteBuffRed : UIModeNotice.NoticeType.RemoteBuffGreen;
                UIModeNotice.Create(noticeType, 2.0f, null, _balls[i]._BuffCode);

                RefreshHUD(PlayerType.Remote);
                if (_uiHUD != null)
                {
                    _uiHUD.AddRemoteBuff(_balls[i]._BuffCode);
                }
                _balls[i].ChangeState(Constants.ObjectState.StageObjectDestroy, true);
                // Removing while indexing is safe only because the loop breaks straight after.
                _balls.Remove(_balls[i]);
                break;
            }
        }

        // The opponent's pickup count rises even when no matching ball was found in the list.
        RemotePvpUserInfo._playingInfo._useBuffCount += 1;
        return true;
    }

    /* 상대에게 아직 주워지지 않은 볼이 죽었을 때  */
    private bool ReceivedDeleteBuff(HostID remote, RmiContext rmiContext, int objCode, int buffCode)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        // Removes the first ball matching both codes. Its destroy state is set only while
        // ObjectManager still finds it by unique code, and the list entry is dropped either way.
        for (int i = 0; i < _balls.Count; ++i)
        {
            if (_balls[i]._ObjectCode == objCode
                && _balls[i]._BuffCode == buffCode)
            {
                if (SingletonGameObjectBase<ObjectManager>.Instance.FindObject(_balls[i]._UniqueCode) != null)
                {
                    _balls[i].ChangeState(Constants.ObjectState.StageObjectDestroy, true);
                }
                _balls.Remove(_balls[i]);
                break;
            }
        }

        return true;
    }

    //
    protected override bool RecvObjectState(HostID remote, RmiContext rmi, int uniqCode, int stateKey, Vector3 pos, Vector3 dir)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        // Any state except death is dropped while the puppet is not ready or is in Magnet or Stun.
        // A Stun-locked puppet ignores an incoming Attack state but still receives ActorDie, so
        // deaths are never lost.
        if (stateKey != (int)Constants.ObjectState.ActorDie && !ReceivedStateCheck())
        {
            return true;
        }

        // A stun state addressed to a puppet is dropped before the base handler can apply it.
        ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
        // 퍼펫에게 오는 그로기는 막음
        if (obj != null && obj.IsPuppet() && stateKey == (int)Constants.ObjectState.ActorStun)
        {
            return true;
        }

        bool ret = base.RecvObjectState(remote, rmi, uniqCode, stateKey, pos, dir);
        // After the base has applied the die state, the remote death handling (hearts, rounds,
        // possible end) runs.
        if (obj != null && obj.IsPuppet() && stateKey == (int)Constants.ObjectState.ActorDie)
        {
            OnRemoteDie();
        }

        return ret;
    }

    protected override bool RecvObjectAddHp(HostID remote, RmiContext rmi, int uniqCode, int delta)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        // The base applies the HP change first. A puppet change refreshes its bar, and a hero
        // change also reports the delta to the server through OnHeroAddHP, the same report
        // SendObjectAddHp makes for locally caused changes.
        bool ret = base.RecvObjectAddHp(remote, rmi, uniqCode, delta);
        ObjectBase obj = SingletonGameObjectBase<ObjectManager>.Instance.GetObject(uniqCode);
        if (obj != null && obj.IsPuppet())
        {
            OnRemoteAddHP();
        }
        else if (obj != null && obj.IsHero())
        {
            OnHeroAddHP(delta);
        }

        return ret;
    }

    protected override bool RecvPuppetAddMp(HostID remote, RmiContext rmi, int charSeq, int delta)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        // MP is applied by the base. The remote bar refreshes only when the sequence names a known
        // puppet.
        bool ret = base.RecvPuppetAddMp(remote, rmi, charSeq, delta);

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet != null)
        {
            OnRemoteAddMP();
        }

        return ret;
    }

    protected virtual bool RecvPuppetFury(HostID remote, RmiContext rmi, int charSeq, float furyVal)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null)
        {
            return false;
        }

        // The opponent's fury value goes straight to the HUD's remote fever gauge; nothing else
        // reads it here.
        UIModePVPHUD uiHud = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePVPHUD.GetDefaultName()) as UIModePVPHUD;
        if (uiHud != null)
        {
            uiHud.UpdateRemoteFever(furyVal);
        }

        return true;
    }

    protected bool RecvSystemInfo(HostID remote, RmiContext rmi, PVPUserInfo info, bool response)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false; // continue
        }

        // This calls the overload that takes a P2PUserInfo, not itself; the wrapper's _userInfo
        // selects it. A false from that handler stops everything below.
        if (RecvSystemInfo(remote, rmi, info._userInfo, response) == false)
        {
            return false;
        }

        // 전투력 출력을 위해, 일단 PVPUserInfo	를 들고 있으려고 함
        _remotePVPUserInfo = info;

        // 로딩씬을 넘어가지 못 할 수도 있기 때문에 여기서 선처리
        UIModePvpWaitRoom.CallSetRemoteSeq(_remotePVPUserInfo._userInfo._CharInfo._Sequence);
        // The remote's sequence is given to the wait room before this asynchronous request. The
        // callback checks success, that the remote info still exists and that the wait room is
        // still open, because any of these can change while the request is pending.
        ProtocolManager.Instance.modeProtocol.RequestInformPVPUser(_remotePVPUserInfo._userInfo._CharInfo._Sequence, (bool isSuccess) =>
        {
            if (isSuccess == false)
            {
                return;
            }

            if (_remotePVPUserInfo == null)
            {
                return;
            }

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIModePvpWaitRoom.GetDefaultName()) == false)
            {
                return;
            }

            // The remote's inventory exclusion and kept costumes are undone in OnDestroy.
            SingletonBase<ItemManager>.Instance.AddExcludeInven(_remotePVPUserInfo._userInfo._CharInfo._Sequence);
            SingletonBase<CostumeItemManager>.Instance.SetDontDestroyRemoteCostume(_remotePVPUserInfo._userInfo._CharInfo._Sequence, true);

            UIModePvpWaitRoom uiWaitRoom = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePvpWaitRoom.GetDefaultName()) as UIModePvpWaitRoom;
            UIModePvpWaitRoom.CallSetRemote(_remotePVPUserInfo);
            uiWaitRoom.SetOtherRankScore(_remotePVPUserInfo._userInfo._CharInfo._Sequence, _remotePVPUserInfo._rewardInfo._Score);
        });

        return true;
    }

    // for UI
    public int GetELOValue(PvpRewardInfo lhs, PvpRewardInfo rhs, ResultType resultType)
    {
        // The result is passed as its raw int: Win 0, Lose 1, Draw 2.
        return GameUtil.ELOValue(lhs, rhs, (int)resultType);
    }
    public PVPUserInfo HeroPvpUserInfo
    {
        get { return _heroPVPUserInfo; }
    }
    public PvpRewardInfo _HeroPvpRewardInfo
    {
        get
        {
            // Before the hero info is built, this falls back to the mode manager's Pvp reward
            // info; the remote version below returns null instead.
            if (_heroPVPUserInfo != null && _heroPVPUserInfo._rewardInfo != null)
            {
                return _heroPVPUserInfo._rewardInfo;
            }
            return SingletonGameObjectBase<ModeInfoManager>.Instance.GetModeRewardInfo(ModeInfoManager.ModeType.Pvp) as PvpRewardInfo;
        }
    }
    public PVPUserInfo RemotePvpUserInfo
    {
        get { return _remotePVPUserInfo; }
    }
    public PvpRewardInfo _RemotePvpRewardInfo
    {
        get
        {
            if (_remotePVPUserInfo != null && _remotePVPUserInfo._rewardInfo != null)
            {
                return _remotePVPUserInfo._rewardInfo;
            }
            return null;
        }
    }
    public P2PPuppet RemoteP2PPuppet
    {
        get
        {
            // With one opponent the dictionary holds one puppet, so the first entry is that
            // puppet. Each access enumerates _Puppets again.
            if (_Puppets != null && 0 < _Puppets.Count)
            {
                return _Puppets.ElementAt(0).Value;
            }

            return null;
        }
    }
    public bool AllInfoReady()
    {
        // 두명의 정보가 있어야 게임 시작 가능
        if (_heroPVPUserInfo == null || _remotePVPUserInfo == null)
        {
            return false;
        }
        return true;
    }

    //
    private void ObjectStateCallback(ObjectBase obj)
    {
        // Puppet state changes come from the opponent, so they are never echoed back. Players go
        // through PlayerState, and all other objects send a plain state message.
        if (obj.IsPuppet() == true)
        {
            return;
        }

        if (obj.IsPlayer() == true)
        {
            PlayerState(obj as Player);
        }
        else if (obj.IsMonster() == true)
        {
            SendObjectState(obj);
        }
        else
        {
            SendObjectState(obj);
        }
    }

    private void PlayerState(Player player)
    {
        if (player == null)
        {
            return;
        }

        // Attack sends the attack count, and a skill action sends the skill code. The roll skill
        // adds 1 when moving forward and 0 otherwise. AttackDelay is not sent. Every other state
        // goes out as a plain object state, which also triggers OnPlayerDie on ActorDie.
        Constants.ObjectState stated = player._StateMachine._CurrentKey;
        switch (stated)
        {
            case Constants.ObjectState.ActorAttack: SendHeroAttack(player); break;
            case Constants.ObjectState.ActorSkillAction:
                {
                    if (player._CurUsingSkill._MyCode != player._RollSkillCode)
                    {
                        SendHeroSkill(player);
                    }
                    else
                    {
                        IRollSkill roll = player._CurUsingSkill as IRollSkill;
                        if (roll == null)
                        {
                            Debug.LogError("roll is null");
                            return;
                        }
                        SendHeroSkill(player, roll.IsForwardDirection() ? 1 : 0);
                    }
                }
                break;
            case Constants.ObjectState.ActorAttackDelay: break;
            default: SendObjectState(player); break;
        }
    }

    private void OnPlayerDie()
    {
        // Reports the lost life to the server. When ChangeHeroHeartAnim returns false, play ends
        // through End(None). Otherwise a PlayerDie notice (2 s) then a DieCount notice (3 s) run
        // before the revive sound, a new round on the HUD and the hero's resurrection state.
        if (isPlayEnded == true)
        {
            return;
        }

        if (_uiHUD == null)
        {
            return;
        }

        RefreshHUD(PlayerType.Hero);

        _C2SProxy.RequestDecreaseLife(HostID.HostID_Server, _rmiReliable, _uid);

        if (_uiHUD.ChangeHeroHeartAnim() == false)
        {
            End(EndType.None);
        }
        else
        {
            UIModeNotice.Create(UIModeNotice.NoticeType.PlayerDie, 2.0f, delegate
            {
                UIModeNotice.Create(UIModeNotice.NoticeType.DieCount, 3.0f, delegate
                {
                    UIContainerRoot.PlayUISound(UIConstants.UISound.effect_revive);
                    if (_uiHUD != null)
                    {
                        _uiHUD.AddRound();
                    }
                    _heroRoot.ChangeState(Constants.ObjectState.ActorResurrection, true);
                });
            });
        }
    }

    /*
    * 현재 리모트 puppet이 안전한 상태인지 체크한다.
    */
    private bool IsRemoteReady()
    {
        // All three must exist before remote states, deaths or HP/MP refreshes are applied.
        // ReceivedStateCheck, OnRemoteDie, OnRemoteAddHP and OnRemoteAddMP all return early on
        // false.
        if (RemoteP2PPuppet == null
            || RemoteP2PPuppet._ActorRoot == null
            || RemoteP2PPuppet.StateHandle == null)
        {
            return false;
        }

        return true;
    }

    /*
	* 타격감 연출. 리모트 puppet이 타격중인데 상대방 팩에서 상태전환 요청이 왔다. 이를 씹어버린다.
	*/
    private bool ReceivedStateCheck()
    {
        // False while the puppet is not ready or is in Magnet or Stun. RecvObjectState and
        // RecvPuppetAttack drop the message in that case.
        if (IsRemoteReady() == false)
        {
            return false;
        }

        if (RemoteP2PPuppet._ActorRoot._StateMachine._CurrentKey == Constants.ObjectState.ActorMagnet
            || RemoteP2PPuppet._ActorRoot._StateMachine._CurrentKey == Constants.ObjectState.ActorStun)
        {
            return false;
        }

        return true;
    }

    private void OnRemoteDie()
    {
        // Mirror of OnPlayerDie for the opponent. No server life request is made and no
        // resurrection is started; the puppet's next states come from the opponent's own
        // replicated state changes.
        if (isPlayEnded == true)
        {
            return;
        }

        if (_uiHUD == null)
        {
            return;
        }

        if (IsRemoteReady() == false)
        {
            return;
        }

        RefreshHUD(PlayerType.Remote);

        if (_uiHUD.ChangeRemoteHeartAnim() == false)
        {
            End(EndType.None);
        }
        else
        {
            UIModeNotice.Create(UIModeNotice.NoticeType.RemoteDie, 2.0f, delegate
            {
                UIModeNotice.Create(UIModeNotice.NoticeType.DieCount, 3.0f, delegate
                {
                    UIContainerRoot.PlayUISound(UIConstants.UISound.effect_revive);
                    if (_uiHUD != null)
                    {
                        _uiHUD.AddRound();
                    }
                });
            });
        }
    }

    private void OnHeroAddHP(int delta)
    {
        RefreshHUD(PlayerType.Hero);
        // Each hero HP change, local or remote-caused, is forwarded to the server with the match
        // uid.
        _C2SProxy.RequestDecreaseHP(HostID.HostID_Server, _rmiReliable, _uid, delta);
    }

    private void OnRemoteAddHP()
    {
        if (IsRemoteReady() == false)
        {
            return;
        }

        RefreshHUD(PlayerType.Remote);
    }

    private void OnHeroAddMP()
    {
        RefreshHUD(PlayerType.Hero);
    }

    private void OnRemoteAddMP()
    {
        if (IsRemoteReady() == false)
        {
            return;
        }

        RefreshHUD(PlayerType.Remote);
    }

    private void SendHeroAttack(Player player)
    {
        // The attack count travels with the attack so RecvPuppetAttack can set the same combo step
        // on the puppet before it plays it.
        _C2CProxy.PlayerAttack(_p2pGroupID, _rmiReliable, player._UniqueCode, player._CurAttackCount, player.transform.position, player.transform.forward);
    }

    private void SendHeroSkill(Player player, int etc = 0)
    {
        _C2CProxy.PlayerSkill(_p2pGroupID, _rmiReliable, player._UniqueCode, player._CurUsingSkill._MyCode, player.transform.position, player.transform.forward, etc);
    }

    private void SendObjectState(ObjectBase obj)
    {
        // The state is sent before the local death handling, so the opponent already has ActorDie
        // when OnPlayerDie reports to the server.
        _C2CProxy.ObjectState(_p2pGroupID, _rmiReliable, obj._UniqueCode, (int)obj._StateMachine._CurrentKey, obj.transform.position, obj.transform.forward);
        if (obj.IsHero() == true && obj._StateMachine._CurrentKey == Constants.ObjectState.ActorDie)
        {
            OnPlayerDie();
        }
    }

    private void SendObjectAddHp(ObjectBase obj, int delta)
    {
        // The delta goes to the group first, and hero changes are then reported to the server
        // through OnHeroAddHP.
        _C2CProxy.ObjectAddHp(_p2pGroupID, _rmiReliable, obj._UniqueCode, delta);

        if (obj.IsHero() == true)
        {
            OnHeroAddHP(delta);
        }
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
        // Only the damage event is sent; the receiver works out attacker and target from its
        // _TargetUniqueCode.
        _C2CProxy.ObjectTakeDamage(_p2pGroupID, _rmiReliable, damage, critical, netevt);
    }
    private void SendHeroLinkedSkill(Player player, int skillCode)
    {
        /* 현재 이펙트 형값을 넘기지 않고 있음. */
        _C2CProxy.PlayerLinkedSkill(_p2pGroupID, _rmiReliable, player._UniqueCode, skillCode);
    }

    private void SendHeroAddMp(Player player, int delta)
    {
        _C2CProxy.PlayerAddMp(_p2pGroupID, _rmiReliable, player._UniqueCode, delta);
        OnHeroAddMP();
    }

    public void SendRemoteSetBuff(BuffEvent buff)
    {
        // Only sent while the opponent's puppet still has HP above 0.
        if (RemoteP2PPuppet != null && RemoteP2PPuppet._ActorRoot._CurrentHp > 0.0f)
        {
            _C2CProxy.RemoteSetBuff(_p2pGroupID, _rmiReliable, buff);
        }
    }
    private bool ReceivedRemoteSetBuff(HostID remote, RmiContext rmiContext, BuffEvent buff)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        if (isPlayEnded || RemoteP2PPuppet == null)
        {
            return true;
        }

        // A dead hero takes no buff. Otherwise the buff is re-owned by the puppet and aimed at the
        // hero before it is applied and shown.
        if (_heroRoot._StateMachine._CurrentKey != Constants.ObjectState.ActorDie)
        {
            buff._Owner = RemoteP2PPuppet._ActorRoot;
            buff._Target = _heroRoot;
            _heroRoot.TakeBuff(buff);
            _heroRoot.ShowDebuffUI(buff);
        }
        return true;
    }

    protected override bool RecvPuppetAttack(HostID remote, RmiContext rmi, int charSeq, int atkCount, Vector3 pos, Vector3 dir)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        // Attacks are dropped while the puppet is stunned, magnetized or not ready, the same rule
        // as non-death states.
        if (ReceivedStateCheck() == false)
        {
            return true;
        }

        P2PPuppet puppet = GetPuppet(charSeq);
        if (puppet == null)
        {
            return false;
        }
        puppet._ActorRoot._CurAttackCount = atkCount;
        // The attack is queued as a puppet act carrying the sender's position and direction; the
        // return value of Play is the handler's result.
        P2PPuppetAct promise = new P2PPuppetAct(pos, dir, Constants.ObjectState.ActorAttack);
        return puppet.Play(promise);
    }

    protected override bool RecvObjectTakeDamage(HostID remote, RmiContext rmi, float damage, bool critical, NetDamageEvent netevt)
    {
        if (remote == _netClient.LocalHostID)
        {
            return false;
        }

        if (isPlayEnded)
        {
            return true;
        }

        // Roles come from the event: if its target code is the puppet's sequence, the local hero
        // hit the puppet; any other code means the puppet hit the hero.
        Player attacker = null, defencer = null;

        // '내 타겟(defencer)'이 '상대방 퍼펫(remote)'이 일 경우로만 통과
        if (netevt._TargetUniqueCode == RemoteP2PPuppet._Info._Sequence)
        {
            // 타겟 파악
            netevt._Target = RemoteP2PPuppet._ActorRoot;
            netevt._Owner = _heroRoot;
            defencer = RemoteP2PPuppet._ActorRoot;
            attacker = _heroRoot;
        }
        else
        {
            // 타겟 파악
            netevt._Target = _heroRoot;
            netevt._Owner = RemoteP2PPuppet._ActorRoot;
            defencer = _heroRoot;
            attacker = RemoteP2PPuppet._ActorRoot;
        }

        // Every TakeBuff_Before passive runs even after one defends. If any finishes with Defend,
        // the whole hit is cancelled after the loop.
        List<AutoInvoke.InvokePassive> passiveTakeBuffBefore = defencer.SelectInvokePassive(AutoInvoke.ProcessType.TakeBuff_Before);
        if (passiveTakeBuffBefore != null)
        {
            bool cancled = false;
            for (int i = 0; i < passiveTakeBuffBefore.Count; ++i)
            {
                if (passiveTakeBuffBefore[i] == null)
                {
                    continue;
                }
                defencer.ActiveInvokePassive(passiveTakeBuffBefore[i], defencer, netevt);
                if (passiveTakeBuffBefore[i]._ResultType == AutoInvoke.ResultType.Defend)
                {
                    cancled = true;
                }
            }
            if (cancled == true)
            {
                return true;
            }
        }

        // 최대체력, 현재체력의 공성력을 무시
        if (netevt._BuffValueType != BuffValueType.MaxHpPercent && netevt._BuffValueType != BuffValueType.CurHpPercent)
        {
            // Damage based on a percentage of max or current HP skips ReduceDamage. Flat damage of
            // 1000 is reduced by the defender; a MaxHpPercent hit lands unreduced.
            damage = defencer.ReduceDamage(damage);
        }
        if (netevt._ApplyDamage == true)
        {
            // The float is negated and cast to int, which truncates toward zero: 123.7 damage
            // removes 123 HP.
            defencer.AddHp((int)-damage);
        }
        defencer.ShowDebuffUI(netevt);

        // 맞았을 때 소리재생
        if (0 < defencer._damageSoundPathKey)
        {
            defencer.PlayDamageSound(defencer._damageSoundPathKey);
        }

        // 피격 이펙트 + 이벤트
        defencer.BeatenEffect(netevt, critical);

        // An on-hit abnormal from the attacker's passive is rolled only when the defender has
        // neither an abnormal state nor a damage-over-time effect, so one never stacks on another.
        if (defencer._CurrentAbnormal == Constants.AbnormalType.None && defencer._CurrentDotDamage == Constants.DotDamagelType.None)
        {
            BuffEvent evt = attacker.GetAbnormalPassive(critical);

            if (evt != null)
            {
                defencer.TakeBuff(evt);
            }
        }

        // 피격-종료시 트리거 발동
        passiveTakeBuffBefore = defencer.SelectInvokePassive(AutoInvoke.ProcessType.TakeBuff_After);
        if (passiveTakeBuffBefore != null)
        {
            for (int i = 0; i < passiveTakeBuffBefore.Count; ++i)
            {
                if (passiveTakeBuffBefore[i] == null)
                {
                    continue;
                }
                defencer.ActiveInvokePassive(passiveTakeBuffBefore[i], defencer, netevt);
            }
        }

        return true;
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

    private void SendHeroFury(Player player, float furyVal)
    {
        _C2CProxy.PlayerFury(_p2pGroupID, _rmiReliable, player._UniqueCode, furyVal);
    }

    public void SendHeroInvokePassive(Player player, P2PAutoInvoke.Key key, int code, List<int> uniqCodes)
    {
        _C2CProxy.PlayerInvokePassive(_p2pGroupID, _rmiReliable, player._UniqueCode, (int)key, code, uniqCodes);
    }

    private void SendHeroSpawnPet(Player player, int petSeq, int uniqCode)
    {
        _C2CProxy.PlayerSpawnPet(_p2pGroupID, _rmiReliable, player._UniqueCode, player.transform.position, petSeq, uniqCode);
    }

    private void SendProjectileCreate(ProjectileController projCtl)
    {
        // Projectiles fired by a puppet are not re-sent. A negative register index means the
        // projectile is not registered with its owner and nothing is sent; otherwise the first
        // enabled projectile's unique code identifies it.
        if (projCtl._Owner.IsPuppet() == true)
        {
            return;
        }

        int registIdx = projCtl.GetOwnerRegistIndex();
        if (registIdx < 0)
        {
            return;
        }

        _C2CProxy.ProjectileCreate(_p2pGroupID, _rmiReliable, projCtl._Owner._UniqueCode, registIdx, projCtl._EnableProjectiles[0]._UniqueCode);
    }

    private void SendProjectileTarget(Projectile proj)
    {
        if (proj._ShootingOwner == null)
        {
            Debug.LogError("shooting owner is null");
        }
        else
        {
            // && binds tighter than ||. Hero shots are always sent, and other non-puppet shooters
            // are sent only by the net master; a monster's projectile on the other client is not
            // sent.
            if (proj._ShootingOwner.IsHero() == true || proj._ShootingOwner.IsPuppet() == false && _NetMaster == true)
            {
                _C2CProxy.ProjectileTarget(_p2pGroupID, _rmiReliable, proj._UniqueCode, proj._Target._UniqueCode);
            }
        }
    }

    protected override void OnDestroy()
    {
        // Undoes what RecvSystemInfo registered for the opponent, destroys the puppet and drops it
        // from _Puppets. The play type set by PvpSystemStart goes back to Local and the proxies
        // wired in SetProxy are cleared before the base teardown.
        if (RemoteP2PPuppet != null)
        {
            int puppetSeq = RemoteP2PPuppet._Info._Sequence;
            SingletonBase<ItemManager>.Instance.RemoveExcludeInven(puppetSeq);
            SingletonBase<CostumeItemManager>.Instance.SetDontDestroyRemoteCostume(puppetSeq, false);
            SingletonBase<CostumeItemManager>.Instance.RemoveRemoteCostume(puppetSeq);

            RemoteP2PPuppet.DestroyActor();
            _Puppets.Remove(puppetSeq);
        }

        SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.Local;
        NetProxy.ProxyUtility.ProxyAllClear();

        base.OnDestroy();
    }

    public void PrepareAssets()
    {
        // Requests the arena, common actor, pet and pet skill assets from the shared assets
        // singleton.
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareArenaAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PrepareCommonActorAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetAssets();
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.PreparePetSkillAssets();
    }

    public void PvpSystemStart()
    {
        // Marks the game as PVP play; OnDestroy sets it back to Local.
        SingletonBase<GameInfo>.Instance._FieldPlayType = FieldPlayType.PVP;
    }

    /* OnAppPause로 인해 호출됨. (Android recent key 처리) */
    public void LoseByOnAppPause()
    {
        // Acts only in a loaded PvpField. It drops the connection and starts the wait coroutine.
        // Since the scene is already loaded, DisconnectLose runs inside StartCoroutine without
        // waiting a frame.
        if (SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.PvpField
         && SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == true)
        {
            _netClient.Disconnect();
            StartCoroutine(DisconnectWaitForLoading());
        }
    }

    // ****** members ******
    private class PVPC2CProxy : HSPVPC2C.Proxy
    {
        /// <summary>
        /// Pass-through hook reached only because NetClientAttachProxy enables
        /// enableNotifySendByProxy.
        /// </summary>
        public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Nettention.Proud.Message msg)
        {
            base.NotifySendByProxy(remotes, summary, rmiContext, msg);
        }
    }

    private class PVPS2CStub : HSPVPS2C.Stub
    {
        /// <summary>
        /// Pass-through hook reached only because NetClientAttachSub enables
        /// enableNotifyCallFromStub.
        /// </summary>
        public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
        {
            base.NotifyCallFromStub(RMIId, methodName, parameters);
        }
    }

    private class PVPC2SProxy : HSPVPC2S.Proxy
    {
        public override void NotifySendByProxy(HostID[] remotes, MessageSummary summary, RmiContext rmiContext, Nettention.Proud.Message msg)
        {
            base.NotifySendByProxy(remotes, summary, rmiContext, msg);
        }
    }

    private class PVPC2CStub : HSPVPC2C.Stub
    {
        public override void NotifyCallFromStub(RmiID RMIId, string methodName, string parameters)
        {
            base.NotifyCallFromStub(RMIId, methodName, parameters);
        }
    }

    // ******************** pvp 내 기본 members ******************** 
    public enum PlayerType
    {
        Hero = 0,
        Remote = 1,
    }

    // proxies and stubs
    internal HSPVPC2C.Proxy _C2CProxy = new PVPC2CProxy();
    /// <summary>
    /// Created with the manager and attached to the net client in NetClientAttachProxy and
    /// NetClientAttachSub.
    /// </summary>
    internal HSPVPC2S.Proxy _C2SProxy = new PVPC2SProxy();
    internal HSPVPS2C.Stub _S2CStub = new PVPS2CStub();
    internal HSPVPC2C.Stub _C2CStub = new PVPC2CStub();

    // fields
    private Vector3[] _SpawnPositions = new Vector3[]
    {
        new Vector3(-0.09f, 0.006f, 0.106f), new Vector3(0.109f, 0.006f, -0.106f)
    };
    private Vector3 HeroSpawnPosition
    {
        // The two clients take opposite slots: the master's hero uses slot 0, and the other client
        // puts its remote puppet there. Both clients therefore place each player at the same
        // point.
        get { return (_NetMaster == true) ? _SpawnPositions[0] : _SpawnPositions[1]; }
    }
    private Vector3 RemoteSpawnPosition
    {
        get { return (_NetMaster == true) ? _SpawnPositions[1] : _SpawnPositions[0]; }
    }

    // 결과를 그냥 보여주기 위한 용도
    public bool IsPlayEnded
    {
        get { return isPlayEnded; }
    }

    public bool _CompleteHeroRegisterInfo = false; // 내 정보 세팅 끝
    public bool _CompleteRemoteRegisterInfo = false; // 서버에서 상대 정보를 받아옴
    public bool _CompletePuppet = false; // 내 퍼펫 세팅 끝
    /// <summary>
    /// Set when this side has sent its skill list, so a received list is answered only once.
    /// </summary>
    private bool _sendReadySkill = false;
    public bool _CompleteReadyPuppetSkills = false; // 스킬정보를 넘긴 상태
    public bool _CompleteRemoteReadySkills = false; // 상대방이 스킬 정보까지 넘긴 상태
    public bool _CompleteLoadingHero = false; // 내가 로딩 완료함
    public bool _CompleteLoadingRemote = false; // 상대방 로딩 완료
    private System.Action loadCompleteAction = null;

    private PVPUserInfo _heroPVPUserInfo = null;
    private PVPUserInfo _remotePVPUserInfo = null;
    private UIModePVPHUD _uiHUD = null;

    // for play, other's manager
    protected ExceptionNetworkType exceptionNetworkType = ExceptionNetworkType.None;

    /// <summary>
    /// Written by RecvJudgement and read by WaitEnd to override the result.
    /// </summary>
    public EndType _EndType { get; protected set; }

    /// <summary>무승부 판정은 클라이언트에서 알아서 하기 때문에, result는 클라이언트 전용..! </summary>
    public ResultType _ResultType { get; protected set; }

    // exception이라도 result가 뜨도록 맞춤. 다만 알림만 다르게 뜸.
    public ExceptionNetworkType _ExceptionNetworkType { get; protected set; }

    public long _ServerTimeMs
    {
        get
        {
            // Without a server connection this reads 0, so a start time or timer computed then
            // starts from 0.
            if (_netClient.HasServerConnection() == false)
            {
                return 0;
            }
            return _netClient.GetServerTimeMs();
        }
    }

    public int _ServerPingMs
    {
        get
        {
            // Without a server connection this reads 0; otherwise it is the recent reliable ping
            // to the server.
            if (_netClient.HasServerConnection() == false)
            {
                return 0;
            }
            return _netClient.GetRecentReliablePingMs(HostID.HostID_Server);
        }
    }

    /// <summary>
    /// Sent as the target only in Target play; Random play sends -1.
    /// </summary>
    public int matchingTargetSeq = -1;

    private const int MaxUser = 1;

    /// <summary>
    /// Seconds for the ready countdown; SendSystemStart converts it to ms, 3.0 becoming 3000.
    /// </summary>
    private const float _ReadyTime = 3.0f;
    private List<Transform> _specialSpawnTrans = new List<Transform>();
    /// <summary>
    /// Balls on the field. They are added when spawned (master) or when SpawnBuff arrives (other
    /// client), and removed on pickup, on DeleteBuff, or by HandleBallObjects.
    /// </summary>
    private List<SpecialObject> _balls = new List<SpecialObject>();
    /// <summary>
    /// Object code of every master-spawned ball; the same code travels in SpawnBuff.
    /// </summary>
    private const int SpecialBallCode = 790010001;

    /// <summary>
    /// Seconds WaitEnd waits before choosing the result notice.
    /// </summary>
    private const float _EndWaitTime = 2.5f;
    /// <summary>
    /// Set by End, DisconnectLose and RecvJudgement and never cleared in this class; almost every
    /// handler checks it first.
    /// </summary>
    private bool isPlayEnded = false;

    // field
    public PlayType playType;

    /// <summary>
    /// Set when the ready countdown finishes with a HUD present; gates the LateUpdate timer.
    /// </summary>
    private bool _isPVPStarted = false;
    private System.Action _quitAfterAction = null;
    private ArenaFireFloor _arenaFireFloor;

    /// <summary>
    /// Turned on with the match start and off at any end; Update spawns balls only while it is true
    /// on the master.
    /// </summary>
    private bool _ballSpawnUpdate = false;
    /// <summary>
    /// Seconds left until the next ball attempt, refilled by SetSpawnTime.
    /// </summary>
    private float _spawnTime = 0.0f;
    private float _ballSpawnTimeMin = 0.0f;
    private float _ballSpawnTimeMax = 0.0f;

    /// <summary>
    /// Set when this client's own looped-back SystemQuit arrives; Update then runs the stored quit
    /// action once.
    /// </summary>
    private bool _reserveSelfDestroy = false;
}
