/*
 * Decodes the RMI messages that party members send one another and passes each one to a handler
 * the game can replace. ProcessReceivedMessage reads an RmiID, matches it against IDs 4001 to
 * 4027, and reads that RMI's arguments with P2PMarshaler in a fixed wire order. It then optionally
 * logs them, builds an RmiContext from the way the message arrived, and calls the handler between
 * optional profiling hooks. Arguments include Unity Vector3 values, a List<int>, and the types
 * P2PUserInfo, NetDamageEvent and NetBuffEvent; P2PMarshaler picks each decoding overload from the
 * out variable's type. Unmatched IDs rewind the message and return false, while matched ones
 * return true whether or not the handler reports success.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

// Remote RMI(= Remote Method Invocation) request and response.
namespace HSPartyC2C
{
    /// <summary>
    /// Receives the calls of party peers to each other (sent to the party's P2P group)
    /// and hands each to the delegate field of the same name.
    /// The game assigns those fields; any it leaves alone keep a default that returns false.
    /// </summary>
    class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// After the sender and context, each signature lists its arguments in the order the
        /// matching case reads them. If a case's reads and its signature disagree, most values are
        /// ints and would simply land in the wrong parameters with no error raised.
        /// </summary>
        public delegate bool SystemInfoDelegate(HostID remote, RmiContext rmiContext, P2PUserInfo info, bool response);
        public delegate bool SystemReadyDelegate(HostID remote, RmiContext rmiContext, int charSeq, bool ready);
        public delegate bool SystemLoadCompleteDelegate(HostID remote, RmiContext rmiContext, int charSeq);
        /// <summary>
        /// HeroCompleteRegisterInfo and StageReadyWakeUp carry no arguments. The RMI ID by itself
        /// is the whole message body.
        /// </summary>
        public delegate bool HeroCompleteRegisterInfoDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool StageCommandDelegate(HostID remote, RmiContext rmiContext, int command, int type);
        public delegate bool StageReadyWakeUpDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// Vector3 is Unity's type, from the UnityEngine import. It is decoded by its own
        /// P2PMarshaler overload and passed to handlers by value.
        /// </summary>
        public delegate bool ObjectStateDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir);
        public delegate bool ObjectAddHpDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int delta);
        public delegate bool ObjectPositionDelegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos);
        public delegate bool ObjectDirectionDelegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir);
        /// <summary>
        /// Unlike the other Object RMIs, this one has no uniqCode parameter. On the wire a float
        /// damage and a bool critical come before netevt.
        /// </summary>
        public delegate bool ObjectTakeDamageDelegate(HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt);
        public delegate bool PlayerAttackDelegate(HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir);
        public delegate bool PlayerSkillDelegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc);
        public delegate bool PlayerLinkedSkillDelegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode);
        public delegate bool PlayerAddMpDelegate(HostID remote, RmiContext rmiContext, int charSeq, int delta);
        public delegate bool PlayerLevelUpDelegate(HostID remote, RmiContext rmiContext, int charSeq, int type, int level);
        public delegate bool PlayerBlessDelegate(HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id);
        public delegate bool PlayerSmoothMoveDelegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir);
        public delegate bool PlayerRunDashDelegate(HostID remote, RmiContext rmiContext, int charSeq);
        public delegate bool PlayerFeverDelegate(HostID remote, RmiContext rmiContext, int charSeq);
        /// <summary>
        /// uniqCodes is the only argument in this stub whose length is not fixed by its type. It is
        /// the last value read for this RMI, so its encoded length decides where the argument data
        /// ends.
        /// </summary>
        public delegate bool PlayerInvokePassiveDelegate(HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes);
        public delegate bool PlayerSpawnPetDelegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode);
        public delegate bool ProjectileCreateDelegate(HostID remote, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode);
        public delegate bool ProjectileTargetDelegate(HostID remote, RmiContext rmiContext, int projUniqCode, int targetUniqCode);
        /// <summary>
        /// MonsterSpawn has the longest layout in this stub: objectCode, uniqCode, pos, dir,
        /// isMinion, defaultBuffCode, which is two ints, two vectors, a bool and an int.
        /// </summary>
        public delegate bool MonsterSpawnDelegate(HostID remote, RmiContext rmiContext, int objectCode, int uniqCode, Vector3 pos, Vector3 dir, bool isMinion, int defaultBuffCode);
        public delegate bool MonsterTargetDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int targetUniqCode);
        public delegate bool MonsterTakeBuffDelegate(HostID remote, RmiContext rmiContext, NetBuffEvent netevt);

        /// <summary>
        /// Each RMI name constant goes to core's post-read check, to the not-implemented warning
        /// and to NotifyCallFromStub. The profiling summaries below repeat the name as a literal,
        /// so renaming an RMI means changing both places.
        /// </summary>
        private const string RmiName_SystemInfo = "SystemInfo";
        /// <summary>
        /// The default handler discards its arguments and returns false. An RMI the game never
        /// assigns is still decoded and counted as handled, but every arrival raises core's
        /// not-implemented warning.
        /// </summary>
        public SystemInfoDelegate SystemInfo = delegate (HostID remote, RmiContext rmiContext, P2PUserInfo info, bool response)
        { return false; };
        private const string RmiName_SystemReady = "SystemReady";
        public SystemReadyDelegate SystemReady = delegate (HostID remote, RmiContext rmiContext, int charSeq, bool ready)
        { return false; };
        private const string RmiName_SystemLoadComplete = "SystemLoadComplete";
        public SystemLoadCompleteDelegate SystemLoadComplete = delegate (HostID remote, RmiContext rmiContext, int charSeq)
        { return false; };
        private const string RmiName_HeroCompleteRegisterInfo = "HeroCompleteRegisterInfo";
        /// <summary>
        /// The no-argument default gets only the sender and context, and also returns false.
        /// </summary>
        public HeroCompleteRegisterInfoDelegate HeroCompleteRegisterInfo = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_StageCommand = "StageCommand";
        public StageCommandDelegate StageCommand = delegate (HostID remote, RmiContext rmiContext, int command, int type)
        { return false; };
        private const string RmiName_StageReadyWakeUp = "StageReadyWakeUp";
        public StageReadyWakeUpDelegate StageReadyWakeUp = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_ObjectState = "ObjectState";
        public ObjectStateDelegate ObjectState = delegate (HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir)
        { return false; };
        private const string RmiName_ObjectAddHp = "ObjectAddHp";
        public ObjectAddHpDelegate ObjectAddHp = delegate (HostID remote, RmiContext rmiContext, int uniqCode, int delta)
        { return false; };
        private const string RmiName_ObjectPosition = "ObjectPosition";
        public ObjectPositionDelegate ObjectPosition = delegate (HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos)
        { return false; };
        private const string RmiName_ObjectDirection = "ObjectDirection";
        public ObjectDirectionDelegate ObjectDirection = delegate (HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir)
        { return false; };
        private const string RmiName_ObjectTakeDamage = "ObjectTakeDamage";
        public ObjectTakeDamageDelegate ObjectTakeDamage = delegate (HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt)
        { return false; };
        private const string RmiName_PlayerAttack = "PlayerAttack";
        public PlayerAttackDelegate PlayerAttack = delegate (HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir)
        { return false; };
        private const string RmiName_PlayerSkill = "PlayerSkill";
        public PlayerSkillDelegate PlayerSkill = delegate (HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc)
        { return false; };
        private const string RmiName_PlayerLinkedSkill = "PlayerLinkedSkill";
        public PlayerLinkedSkillDelegate PlayerLinkedSkill = delegate (HostID remote, RmiContext rmiContext, int charSeq, int skillCode)
        { return false; };
        private const string RmiName_PlayerAddMp = "PlayerAddMp";
        public PlayerAddMpDelegate PlayerAddMp = delegate (HostID remote, RmiContext rmiContext, int charSeq, int delta)
        { return false; };
        private const string RmiName_PlayerLevelUp = "PlayerLevelUp";
        public PlayerLevelUpDelegate PlayerLevelUp = delegate (HostID remote, RmiContext rmiContext, int charSeq, int type, int level)
        { return false; };
        private const string RmiName_PlayerBless = "PlayerBless";
        public PlayerBlessDelegate PlayerBless = delegate (HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id)
        { return false; };
        private const string RmiName_PlayerSmoothMove = "PlayerSmoothMove";
        public PlayerSmoothMoveDelegate PlayerSmoothMove = delegate (HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir)
        { return false; };
        private const string RmiName_PlayerRunDash = "PlayerRunDash";
        public PlayerRunDashDelegate PlayerRunDash = delegate (HostID remote, RmiContext rmiContext, int charSeq)
        { return false; };
        private const string RmiName_PlayerFever = "PlayerFever";
        public PlayerFeverDelegate PlayerFever = delegate (HostID remote, RmiContext rmiContext, int charSeq)
        { return false; };
        private const string RmiName_PlayerInvokePassive = "PlayerInvokePassive";
        public PlayerInvokePassiveDelegate PlayerInvokePassive = delegate (HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes)
        { return false; };
        private const string RmiName_PlayerSpawnPet = "PlayerSpawnPet";
        public PlayerSpawnPetDelegate PlayerSpawnPet = delegate (HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode)
        { return false; };
        private const string RmiName_ProjectileCreate = "ProjectileCreate";
        public ProjectileCreateDelegate ProjectileCreate = delegate (HostID remote, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode)
        { return false; };
        private const string RmiName_ProjectileTarget = "ProjectileTarget";
        public ProjectileTargetDelegate ProjectileTarget = delegate (HostID remote, RmiContext rmiContext, int projUniqCode, int targetUniqCode)
        { return false; };
        private const string RmiName_MonsterSpawn = "MonsterSpawn";
        public MonsterSpawnDelegate MonsterSpawn = delegate (HostID remote, RmiContext rmiContext, int objectCode, int uniqCode, Vector3 pos, Vector3 dir, bool isMinion, int defaultBuffCode)
        { return false; };
        private const string RmiName_MonsterTarget = "MonsterTarget";
        public MonsterTargetDelegate MonsterTarget = delegate (HostID remote, RmiContext rmiContext, int uniqCode, int targetUniqCode)
        { return false; };
        private const string RmiName_MonsterTakeBuff = "MonsterTakeBuff";
        public MonsterTakeBuffDelegate MonsterTakeBuff = delegate (HostID remote, RmiContext rmiContext, NetBuffEvent netevt)
        { return false; };
        /// <summary>
        /// Holds the same text as the first RMI name listed, SystemInfo.
        /// </summary>
        private const string RmiName_First = RmiName_SystemInfo;

        /// <summary>
        /// Called before a handler only when enableStubProfiling is on. The default is a no-op, so
        /// with profiling on and no hook assigned, the summary is built and then dropped.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(Nettention.Proud.BeforeRmiSummary summary) { };

        /// <summary>
        /// Called after the handler under the same flag. Its summary carries elapsedTime, measured
        /// from just after the before-hook to just after the handler and any not-implemented
        /// warning.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(Nettention.Proud.AfterRmiSummary summary) { };

        // main driver. calls the delegate above
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            HostID remote = pa.RemoteHostID;
            // A sender of HostID_None only triggers a warning. Dispatch continues, and that value
            // becomes remote and rmiContext.sentFrom.
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            Message message = pa.ReadOnlyMessage;
            // The offset before the RMI ID is saved because the ID read moves the offset forward.
            // The unmatched path needs to undo that move.
            int readOffsetBackup = message.ReadOffset;
            RmiID rmiID;
            // If no RMI ID can be read, control jumps straight to the rewind, and none of the
            // cases or hooks run.
            if (message.Read(out rmiID)==false)
                goto LabelException;

            // Only IDs 4001 to 4027 have cases. Every case ends in return true, so the code after
            // the switch runs only for an unmatched ID.
            switch (rmiID)
            {
            // Reads a P2PUserInfo and then a bool. The log text for info is whatever
            // P2PUserInfo.ToString returns.
            case (RmiID)4001: // SystemInfo
                {
                    P2PUserInfo info;
                    // How info is encoded is defined by the P2PMarshaler read for P2PUserInfo.
                    // This case only fixes that info comes before response.
                    P2PMarshaler.Read(message, out info);
                    bool response;
                    P2PMarshaler.Read(message, out response);

                    // The post-read check runs after both reads, so core sees the offset at the
                    // end of the arguments along with this RMI's name.
                    core.PostCheckReadMessage(message,RmiName_SystemInfo);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += info.ToString() + ",";
                        // bool.ToString gives "True" or "False". A response of true adds "True,"
                        // to the log.
                        callLog += response.ToString() + ",";

                        NotifyCallFromStub((RmiID)4001 , RmiName_SystemInfo, callLog);
                    }

                    // A new context for this call copies the sender, relay flag, host tag,
                    // encryption mode and compression mode from the received message. sentFrom
                    // always equals remote.
                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    // The summary's name is a literal equal to RmiName_SystemInfo, and its ID
                    // repeats the case label.
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4001;
                        before.rmiName="SystemInfo";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    // The start time is taken even with profiling off, after the before-hook so
                    // that the hook's cost is excluded.
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler is called directly, inside this method, with the decoded info
                    // and response.
                    bool ret = SystemInfo(remote, rmiContext , info, response);

                    // A false result raises core's not-implemented warning and nothing more. The
                    // case still returns true.
                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SystemInfo);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4001;
                        after.rmiName="SystemInfo";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        // Elapsed milliseconds: a start reading of 2000 and an end reading of 2004
                        // gives 4.
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq and then ready. With charSeq 3 and ready false, the log reads
            // "3,False,".
            case (RmiID)4002: // SystemReady
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    bool ready;
                    P2PMarshaler.Read(message, out ready);

                    core.PostCheckReadMessage(message,RmiName_SystemReady);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += ready.ToString() + ",";

                        NotifyCallFromStub((RmiID)4002 , RmiName_SystemReady, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4002;
                        before.rmiName="SystemReady";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = SystemReady(remote, rmiContext , charSeq, ready);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SystemReady);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4002;
                        after.rmiName="SystemReady";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // The only argument is charSeq. For charSeq 8, the log is "8,".
            case (RmiID)4003: // SystemLoadComplete
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);

                    core.PostCheckReadMessage(message,RmiName_SystemLoadComplete);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";

                        NotifyCallFromStub((RmiID)4003 , RmiName_SystemLoadComplete, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4003;
                        before.rmiName="SystemLoadComplete";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = SystemLoadComplete(remote, rmiContext , charSeq);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SystemLoadComplete);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4003;
                        after.rmiName="SystemLoadComplete";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // No arguments are read, so the post-read check gets the offset directly after the RMI
            // ID.
            case (RmiID)4004: // HeroCompleteRegisterInfo
                {

                    core.PostCheckReadMessage(message,RmiName_HeroCompleteRegisterInfo);

                    if (enableNotifyCallFromStub)
                    {
                        // The log stays an empty string because there is nothing to append.
                        // NotifyCallFromStub still receives the ID and name.
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4004 , RmiName_HeroCompleteRegisterInfo, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4004;
                        before.rmiName="HeroCompleteRegisterInfo";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler gets only the sender and the context built above.
                    bool ret = HeroCompleteRegisterInfo(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroCompleteRegisterInfo);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4004;
                        after.rmiName="HeroCompleteRegisterInfo";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads command and then type, both ints. With command 2 and type 0, the log is
            // "2,0,".
            case (RmiID)4005: // StageCommand
                {
                    int command;
                    P2PMarshaler.Read(message, out command);
                    int type;
                    P2PMarshaler.Read(message, out type);

                    core.PostCheckReadMessage(message,RmiName_StageCommand);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += command.ToString() + ",";
                        callLog += type.ToString() + ",";

                        NotifyCallFromStub((RmiID)4005 , RmiName_StageCommand, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4005;
                        before.rmiName="StageCommand";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = StageCommand(remote, rmiContext , command, type);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_StageCommand);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4005;
                        after.rmiName="StageCommand";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Takes no arguments and is handled like HeroCompleteRegisterInfo, except for its ID,
            // name and handler.
            case (RmiID)4006: // StageReadyWakeUp
                {

                    core.PostCheckReadMessage(message,RmiName_StageReadyWakeUp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4006 , RmiName_StageReadyWakeUp, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4006;
                        before.rmiName="StageReadyWakeUp";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = StageReadyWakeUp(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_StageReadyWakeUp);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4006;
                        after.rmiName="StageReadyWakeUp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads uniqCode, stateKey, pos and dir, in that order. PlayerAttack uses the same
            // int, int, Vector3, Vector3 shape, so only the ID tells the two apart.
            case (RmiID)4007: // ObjectState
                {
                    int uniqCode;
                    P2PMarshaler.Read(message, out uniqCode);
                    int stateKey;
                    P2PMarshaler.Read(message, out stateKey);
                    Vector3 pos;
                    P2PMarshaler.Read(message, out pos);
                    Vector3 dir;
                    P2PMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_ObjectState);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += stateKey.ToString() + ",";
                        // A Vector3's text contains commas of its own, so the argument separators
                        // in this log can't be told apart from the commas inside each vector.
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4007 , RmiName_ObjectState, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4007;
                        before.rmiName="ObjectState";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ObjectState(remote, rmiContext , uniqCode, stateKey, pos, dir);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ObjectState);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4007;
                        after.rmiName="ObjectState";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads uniqCode and then delta. delta reaches the handler exactly as read, sign
            // included, so uniqCode 11 with delta -30 logs "11,-30,".
            case (RmiID)4008: // ObjectAddHp
                {
                    int uniqCode;
                    P2PMarshaler.Read(message, out uniqCode);
                    int delta;
                    P2PMarshaler.Read(message, out delta);

                    core.PostCheckReadMessage(message,RmiName_ObjectAddHp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += delta.ToString() + ",";

                        NotifyCallFromStub((RmiID)4008 , RmiName_ObjectAddHp, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4008;
                        before.rmiName="ObjectAddHp";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ObjectAddHp(remote, rmiContext , uniqCode, delta);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ObjectAddHp);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4008;
                        after.rmiName="ObjectAddHp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads uniqCode and pos only. Unlike ObjectState, no direction is carried.
            case (RmiID)4009: // ObjectPosition
                {
                    int uniqCode;
                    P2PMarshaler.Read(message, out uniqCode);
                    Vector3 pos;
                    P2PMarshaler.Read(message, out pos);

                    core.PostCheckReadMessage(message,RmiName_ObjectPosition);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += pos.ToString() + ",";

                        NotifyCallFromStub((RmiID)4009 , RmiName_ObjectPosition, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4009;
                        before.rmiName="ObjectPosition";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ObjectPosition(remote, rmiContext , uniqCode, pos);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ObjectPosition);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4009;
                        after.rmiName="ObjectPosition";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Same wire shape as ObjectPosition, an int followed by a Vector3, with dir in place
            // of pos. Only the RMI ID separates the two.
            case (RmiID)4010: // ObjectDirection
                {
                    int uniqCode;
                    P2PMarshaler.Read(message, out uniqCode);
                    Vector3 dir;
                    P2PMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_ObjectDirection);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4010 , RmiName_ObjectDirection, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4010;
                        before.rmiName="ObjectDirection";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ObjectDirection(remote, rmiContext , uniqCode, dir);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ObjectDirection);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4010;
                        after.rmiName="ObjectDirection";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads a float damage, a bool critical, then a NetDamageEvent. No uniqCode is read
            // here.
            case (RmiID)4011: // ObjectTakeDamage
                {
                    float damage;
                    P2PMarshaler.Read(message, out damage);
                    bool critical;
                    P2PMarshaler.Read(message, out critical);
                    NetDamageEvent netevt;
                    // netevt is decoded by the P2PMarshaler read for NetDamageEvent, and its log
                    // text comes from that type's ToString.
                    P2PMarshaler.Read(message, out netevt);

                    core.PostCheckReadMessage(message,RmiName_ObjectTakeDamage);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        // float.ToString uses the current culture. With a comma as decimal
                        // separator, 12.5 prints as "12,5" and adds one more comma to the log.
                        callLog += damage.ToString() + ",";
                        callLog += critical.ToString() + ",";
                        callLog += netevt.ToString() + ",";

                        NotifyCallFromStub((RmiID)4011 , RmiName_ObjectTakeDamage, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4011;
                        before.rmiName="ObjectTakeDamage";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ObjectTakeDamage(remote, rmiContext , damage, critical, netevt);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ObjectTakeDamage);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4011;
                        after.rmiName="ObjectTakeDamage";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq, atkCount, pos and dir. For charSeq 4 and atkCount 2, the log starts
            // "4,2," and is followed by the two vectors' text.
            case (RmiID)4012: // PlayerAttack
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    int atkCount;
                    P2PMarshaler.Read(message, out atkCount);
                    Vector3 pos;
                    P2PMarshaler.Read(message, out pos);
                    Vector3 dir;
                    P2PMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_PlayerAttack);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += atkCount.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4012 , RmiName_PlayerAttack, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4012;
                        before.rmiName="PlayerAttack";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerAttack(remote, rmiContext , charSeq, atkCount, pos, dir);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerAttack);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4012;
                        after.rmiName="PlayerAttack";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads five values: charSeq, skillCode, pos, dir, and finally the int etc, which
            // comes after the two vectors.
            case (RmiID)4013: // PlayerSkill
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    int skillCode;
                    P2PMarshaler.Read(message, out skillCode);
                    Vector3 pos;
                    P2PMarshaler.Read(message, out pos);
                    Vector3 dir;
                    P2PMarshaler.Read(message, out dir);
                    int etc;
                    P2PMarshaler.Read(message, out etc);

                    core.PostCheckReadMessage(message,RmiName_PlayerSkill);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += skillCode.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";
                        callLog += etc.ToString() + ",";

                        NotifyCallFromStub((RmiID)4013 , RmiName_PlayerSkill, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4013;
                        before.rmiName="PlayerSkill";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerSkill(remote, rmiContext , charSeq, skillCode, pos, dir, etc);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerSkill);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4013;
                        after.rmiName="PlayerSkill";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq and skillCode only, with no position or direction, unlike PlayerSkill.
            case (RmiID)4014: // PlayerLinkedSkill
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    int skillCode;
                    P2PMarshaler.Read(message, out skillCode);

                    core.PostCheckReadMessage(message,RmiName_PlayerLinkedSkill);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += skillCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4014 , RmiName_PlayerLinkedSkill, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4014;
                        before.rmiName="PlayerLinkedSkill";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerLinkedSkill(remote, rmiContext , charSeq, skillCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerLinkedSkill);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4014;
                        after.rmiName="PlayerLinkedSkill";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq and then delta. With 4 and 15, the log is "4,15,".
            case (RmiID)4015: // PlayerAddMp
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    int delta;
                    P2PMarshaler.Read(message, out delta);

                    core.PostCheckReadMessage(message,RmiName_PlayerAddMp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += delta.ToString() + ",";

                        NotifyCallFromStub((RmiID)4015 , RmiName_PlayerAddMp, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4015;
                        before.rmiName="PlayerAddMp";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerAddMp(remote, rmiContext , charSeq, delta);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerAddMp);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4015;
                        after.rmiName="PlayerAddMp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads three ints in order: charSeq, type, level. With 6, 1 and 20, the log is
            // "6,1,20,".
            case (RmiID)4016: // PlayerLevelUp
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    int type;
                    P2PMarshaler.Read(message, out type);
                    int level;
                    P2PMarshaler.Read(message, out level);

                    core.PostCheckReadMessage(message,RmiName_PlayerLevelUp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += type.ToString() + ",";
                        callLog += level.ToString() + ",";

                        NotifyCallFromStub((RmiID)4016 , RmiName_PlayerLevelUp, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4016;
                        before.rmiName="PlayerLevelUp";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerLevelUp(remote, rmiContext , charSeq, type, level);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerLevelUp);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4016;
                        after.rmiName="PlayerLevelUp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq, code, the float value and then id. The float sits between ints, so
            // both sides must agree on its type and position for id to be read from the right
            // place.
            case (RmiID)4017: // PlayerBless
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    int code;
                    P2PMarshaler.Read(message, out code);
                    float value;
                    P2PMarshaler.Read(message, out value);
                    int id;
                    P2PMarshaler.Read(message, out id);

                    core.PostCheckReadMessage(message,RmiName_PlayerBless);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += code.ToString() + ",";
                        callLog += value.ToString() + ",";
                        callLog += id.ToString() + ",";

                        NotifyCallFromStub((RmiID)4017 , RmiName_PlayerBless, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4017;
                        before.rmiName="PlayerBless";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerBless(remote, rmiContext , charSeq, code, value, id);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerBless);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4017;
                        after.rmiName="PlayerBless";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq, pos and dir. It carries no state key, unlike ObjectState.
            case (RmiID)4018: // PlayerSmoothMove
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    Vector3 pos;
                    P2PMarshaler.Read(message, out pos);
                    Vector3 dir;
                    P2PMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_PlayerSmoothMove);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4018 , RmiName_PlayerSmoothMove, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4018;
                        before.rmiName="PlayerSmoothMove";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerSmoothMove(remote, rmiContext , charSeq, pos, dir);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerSmoothMove);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4018;
                        after.rmiName="PlayerSmoothMove";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // The only argument is charSeq.
            case (RmiID)4019: // PlayerRunDash
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);

                    core.PostCheckReadMessage(message,RmiName_PlayerRunDash);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";

                        NotifyCallFromStub((RmiID)4019 , RmiName_PlayerRunDash, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4019;
                        before.rmiName="PlayerRunDash";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerRunDash(remote, rmiContext , charSeq);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerRunDash);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4019;
                        after.rmiName="PlayerRunDash";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Same single-charSeq layout as PlayerRunDash. Only the ID differs.
            case (RmiID)4020: // PlayerFever
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);

                    core.PostCheckReadMessage(message,RmiName_PlayerFever);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";

                        NotifyCallFromStub((RmiID)4020 , RmiName_PlayerFever, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4020;
                        before.rmiName="PlayerFever";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerFever(remote, rmiContext , charSeq);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerFever);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4020;
                        after.rmiName="PlayerFever";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq, key, code and then the list uniqCodes.
            case (RmiID)4021: // PlayerInvokePassive
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    int key;
                    P2PMarshaler.Read(message, out key);
                    int code;
                    P2PMarshaler.Read(message, out code);
                    List<int> uniqCodes;
                    // The list is the final read, so the message's remaining length has to match
                    // what P2PMarshaler expects for a List<int>.
                    P2PMarshaler.Read(message, out uniqCodes);

                    core.PostCheckReadMessage(message,RmiName_PlayerInvokePassive);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += key.ToString() + ",";
                        callLog += code.ToString() + ",";
                        // List<int>.ToString returns the type name, so this log entry shows the
                        // list's type rather than its elements.
                        callLog += uniqCodes.ToString() + ",";

                        NotifyCallFromStub((RmiID)4021 , RmiName_PlayerInvokePassive, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4021;
                        before.rmiName="PlayerInvokePassive";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerInvokePassive(remote, rmiContext , charSeq, key, code, uniqCodes);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerInvokePassive);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4021;
                        after.rmiName="PlayerInvokePassive";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads charSeq, pos, petSeq and uniqCode. Here the vector is second, between ints,
            // not after them as in most other cases.
            case (RmiID)4022: // PlayerSpawnPet
                {
                    int charSeq;
                    P2PMarshaler.Read(message, out charSeq);
                    Vector3 pos;
                    P2PMarshaler.Read(message, out pos);
                    int petSeq;
                    P2PMarshaler.Read(message, out petSeq);
                    int uniqCode;
                    P2PMarshaler.Read(message, out uniqCode);

                    core.PostCheckReadMessage(message,RmiName_PlayerSpawnPet);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += petSeq.ToString() + ",";
                        callLog += uniqCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4022 , RmiName_PlayerSpawnPet, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4022;
                        before.rmiName="PlayerSpawnPet";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerSpawnPet(remote, rmiContext , charSeq, pos, petSeq, uniqCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerSpawnPet);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4022;
                        after.rmiName="PlayerSpawnPet";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads three ints in order: ownerUniqCode, index, projUniqCode. With 10, 0 and 55,
            // the log is "10,0,55,".
            case (RmiID)4023: // ProjectileCreate
                {
                    int ownerUniqCode;
                    P2PMarshaler.Read(message, out ownerUniqCode);
                    int index;
                    P2PMarshaler.Read(message, out index);
                    int projUniqCode;
                    P2PMarshaler.Read(message, out projUniqCode);

                    core.PostCheckReadMessage(message,RmiName_ProjectileCreate);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += ownerUniqCode.ToString() + ",";
                        callLog += index.ToString() + ",";
                        callLog += projUniqCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4023 , RmiName_ProjectileCreate, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4023;
                        before.rmiName="ProjectileCreate";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ProjectileCreate(remote, rmiContext , ownerUniqCode, index, projUniqCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ProjectileCreate);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4023;
                        after.rmiName="ProjectileCreate";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads projUniqCode and then targetUniqCode. Putting them in the opposite order would
            // swap the two codes at the handler.
            case (RmiID)4024: // ProjectileTarget
                {
                    int projUniqCode;
                    P2PMarshaler.Read(message, out projUniqCode);
                    int targetUniqCode;
                    P2PMarshaler.Read(message, out targetUniqCode);

                    core.PostCheckReadMessage(message,RmiName_ProjectileTarget);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += projUniqCode.ToString() + ",";
                        callLog += targetUniqCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4024 , RmiName_ProjectileTarget, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4024;
                        before.rmiName="ProjectileTarget";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ProjectileTarget(remote, rmiContext , projUniqCode, targetUniqCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ProjectileTarget);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4024;
                        after.rmiName="ProjectileTarget";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads the six MonsterSpawn values in their declared order. The bool isMinion comes
            // fifth, between the vectors and defaultBuffCode.
            case (RmiID)4025: // MonsterSpawn
                {
                    int objectCode;
                    P2PMarshaler.Read(message, out objectCode);
                    int uniqCode;
                    P2PMarshaler.Read(message, out uniqCode);
                    Vector3 pos;
                    P2PMarshaler.Read(message, out pos);
                    Vector3 dir;
                    P2PMarshaler.Read(message, out dir);
                    bool isMinion;
                    P2PMarshaler.Read(message, out isMinion);
                    int defaultBuffCode;
                    P2PMarshaler.Read(message, out defaultBuffCode);

                    core.PostCheckReadMessage(message,RmiName_MonsterSpawn);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += objectCode.ToString() + ",";
                        callLog += uniqCode.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";
                        // isMinion prints as "True" or "False", so a minion spawn adds "True," to
                        // the log.
                        callLog += isMinion.ToString() + ",";
                        callLog += defaultBuffCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4025 , RmiName_MonsterSpawn, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4025;
                        before.rmiName="MonsterSpawn";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = MonsterSpawn(remote, rmiContext , objectCode, uniqCode, pos, dir, isMinion, defaultBuffCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_MonsterSpawn);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4025;
                        after.rmiName="MonsterSpawn";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads uniqCode and then targetUniqCode, the same int-int shape as ProjectileTarget.
            case (RmiID)4026: // MonsterTarget
                {
                    int uniqCode;
                    P2PMarshaler.Read(message, out uniqCode);
                    int targetUniqCode;
                    P2PMarshaler.Read(message, out targetUniqCode);

                    core.PostCheckReadMessage(message,RmiName_MonsterTarget);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += targetUniqCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4026 , RmiName_MonsterTarget, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4026;
                        before.rmiName="MonsterTarget";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = MonsterTarget(remote, rmiContext , uniqCode, targetUniqCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_MonsterTarget);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4026;
                        after.rmiName="MonsterTarget";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // The only argument is a NetBuffEvent, decoded by its P2PMarshaler overload. Its log
            // text comes from that type's ToString.
            case (RmiID)4027: // MonsterTakeBuff
                {
                    NetBuffEvent netevt;
                    P2PMarshaler.Read(message, out netevt);

                    core.PostCheckReadMessage(message,RmiName_MonsterTakeBuff);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += netevt.ToString() + ",";

                        NotifyCallFromStub((RmiID)4027 , RmiName_MonsterTakeBuff, callLog);
                    }

                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4027;
                        before.rmiName="MonsterTakeBuff";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = MonsterTakeBuff(remote, rmiContext , netevt);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_MonsterTakeBuff);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4027;
                        after.rmiName="MonsterTakeBuff";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            } // end of switch

            // Reached only when no ID could be read or the ID matched no case. The offset goes
            // back to where the ID started.
            LabelException:
            message.ReadOffset=readOffsetBackup;
            // false tells the caller this stub did not handle the message. No hook, log or handler
            // has run on this path.
            return false;
        }

        /// <summary>
        /// Returns the array held in Common unchanged. Dispatch itself is decided by the switch
        /// above.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            get { return Common.RmiIDList;}
        }
    }
}
