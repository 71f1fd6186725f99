/*
 * Decodes calls that peers send to each other and routes each one to a handler that game code can
 * replace. ProcessReceivedMessage reads an RmiID from the received message and picks the matching
 * case among 4001 to 4031. That case reads the call's arguments in a fixed order with
 * PVPMarshaler, then invokes the delegate field of the same name with the sender's HostID and a
 * newly built RmiContext. Around each invocation it can emit a call log and before/after profiling
 * summaries, depending on flags inherited from RmiStub. An unassigned handler returns false, which
 * only raises a not-implemented warning. An ID this class does not know makes the method rewind
 * the message and return false.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

// Remote RMI(= Remote Method Invocation) request and response.
namespace HSPVPC2C
{
    /// <summary>
    /// Receives the calls of PVP peers to each other (sent to the match's P2P group)
    /// and hands each to the delegate field of the same name.
    /// The game assigns those fields; any it leaves alone keep a default that returns false.
    /// </summary>
    class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// Every handler signature starts with the sender's HostID and the RmiContext built for
        /// that one call. The call's own arguments follow, in exactly the order
        /// ProcessReceivedMessage reads them from the message. The bool result only tells the stub
        /// whether the call was handled: false makes it post a not-implemented warning, but the
        /// message still counts as consumed.
        /// </summary>
        public delegate bool SystemInfoDelegate(HostID remote, RmiContext rmiContext, PVPNetManager.PVPUserInfo info, bool response);
        /// <summary>
        /// Calls with no arguments beyond remote and rmiContext, like this one, carry all their
        /// meaning in the RmiID itself. Their cases read nothing from the message after the ID.
        /// </summary>
        public delegate bool SystemLoadingCompleteDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// serverTimeMs is read as a single long and passed through unchanged, so any conversion
        /// against local time belongs to the handler.
        /// </summary>
        public delegate bool SystemStartDelegate(HostID remote, RmiContext rmiContext, long serverTimeMs);
        public delegate bool SystemQuitDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool HeroCompleteRegisterInfoDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// skillCodes is the List&lt;int&gt; that PVPMarshaler builds for this message. The handler
        /// receives that list object directly, and the stub keeps no reference to it afterwards.
        /// </summary>
        public delegate bool HeroReadySkillsDelegate(HostID remote, RmiContext rmiContext, List<int> skillCodes);
        public delegate bool HeroCompleteReadySkillsDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool HeroCompletePuppetDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// HeroEatBuff and DeleteBuff take the same two ints, objCode then buffCode. Because both
        /// are ints, swapping them at a call site still compiles but puts each value into the
        /// other's slot.
        /// </summary>
        public delegate bool HeroEatBuffDelegate(HostID remote, RmiContext rmiContext, int objCode, int buffCode);
        /// <summary>
        /// SpawnBuff is the only buff call that also carries a position, read after the two ints.
        /// </summary>
        public delegate bool SpawnBuffDelegate(HostID remote, RmiContext rmiContext, int objCode, int buffCode, Vector3 position);
        /// <summary>
        /// RemoteSetBuff carries a whole BuffEvent read in one PVPMarshaler call, unlike the
        /// neighbouring buff calls, which send separate ints.
        /// </summary>
        public delegate bool RemoteSetBuffDelegate(HostID remote, RmiContext rmiContext, BuffEvent buff);
        public delegate bool DeleteBuffDelegate(HostID remote, RmiContext rmiContext, int objCode, int buffCode);
        /// <summary>
        /// The Object calls address their target by uniqCode, while the Player calls further down
        /// use charSeq. ObjectState sends a state key, a position and a direction together in one
        /// message.
        /// </summary>
        public delegate bool ObjectStateDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int stateKey, Vector3 pos, Vector3 dir);
        public delegate bool ObjectAddHpDelegate(HostID remote, RmiContext rmiContext, int uniqCode, int delta);
        public delegate bool ObjectPositionDelegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 pos);
        public delegate bool ObjectDirectionDelegate(HostID remote, RmiContext rmiContext, int uniqCode, Vector3 dir);
        /// <summary>
        /// ObjectTakeDamage is the one Object call with no uniqCode parameter. Its arguments are
        /// the damage amount, the critical flag and a NetDamageEvent, read in that order.
        /// </summary>
        public delegate bool ObjectTakeDamageDelegate(HostID remote, RmiContext rmiContext, float damage, bool critical, NetDamageEvent netevt);
        /// <summary>
        /// Every Player handler begins with charSeq. In PlayerAttack, PlayerSkill and
        /// PlayerSmoothMove the Vector3 pair is read position first, then direction.
        /// </summary>
        public delegate bool PlayerAttackDelegate(HostID remote, RmiContext rmiContext, int charSeq, int atkCount, Vector3 pos, Vector3 dir);
        public delegate bool PlayerSkillDelegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode, Vector3 pos, Vector3 dir, int etc);
        public delegate bool PlayerLinkedSkillDelegate(HostID remote, RmiContext rmiContext, int charSeq, int skillCode);
        public delegate bool PlayerAddMpDelegate(HostID remote, RmiContext rmiContext, int charSeq, int delta);
        public delegate bool PlayerLevelUpDelegate(HostID remote, RmiContext rmiContext, int charSeq, int type, int level);
        public delegate bool PlayerBlessDelegate(HostID remote, RmiContext rmiContext, int charSeq, int code, float value, int id);
        public delegate bool PlayerSmoothMoveDelegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, Vector3 dir);
        public delegate bool PlayerRunDashDelegate(HostID remote, RmiContext rmiContext, int charSeq);
        public delegate bool PlayerFeverDelegate(HostID remote, RmiContext rmiContext, int charSeq);
        public delegate bool PlayerFuryDelegate(HostID remote, RmiContext rmiContext, int charSeq, float furyVal);
        /// <summary>
        /// PlayerInvokePassive is the second call, after HeroReadySkills, that carries a
        /// List&lt;int&gt;. Here the list comes last, after three ints.
        /// </summary>
        public delegate bool PlayerInvokePassiveDelegate(HostID remote, RmiContext rmiContext, int charSeq, int key, int code, List<int> uniqCodes);
        public delegate bool PlayerSpawnPetDelegate(HostID remote, RmiContext rmiContext, int charSeq, Vector3 pos, int petSeq, int uniqCode);
        /// <summary>
        /// ProjectileCreate names the owner, an index and the new projectile's code.
        /// ProjectileTarget pairs a projectile code with a target code.
        /// </summary>
        public delegate bool ProjectileCreateDelegate(HostID remote, RmiContext rmiContext, int ownerUniqCode, int index, int projUniqCode);
        public delegate bool ProjectileTargetDelegate(HostID remote, RmiContext rmiContext, int projUniqCode, int targetUniqCode);

        /// <summary>
        /// Each RmiName_ constant is passed to PostCheckReadMessage, NotifyCallFromStub and
        /// ShowNotImplementedRmiWarning for its call. The profiling summaries set rmiName from
        /// separate string literals instead. Renaming a call therefore means changing both the
        /// constant and the two literals in its case.
        /// </summary>
        private const string RmiName_SystemInfo = "SystemInfo";
        /// <summary>
        /// Each handler field starts as an anonymous method that returns false, so an unassigned
        /// call still dispatches and only raises the not-implemented warning. The fields are public
        /// and can be replaced at any time. Because the stub invokes them without a check, a field
        /// set to null makes its call throw NullReferenceException when a matching message arrives.
        /// </summary>
        public SystemInfoDelegate SystemInfo = delegate (HostID remote, RmiContext rmiContext, PVPNetManager.PVPUserInfo info, bool response)
        { return false; };
        private const string RmiName_SystemLoadingComplete = "SystemLoadingComplete";
        /// <summary>
        /// Like every default here, this one ignores its arguments. Its only role is to keep the
        /// field non-null until game code assigns a real handler.
        /// </summary>
        public SystemLoadingCompleteDelegate SystemLoadingComplete = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_SystemStart = "SystemStart";
        public SystemStartDelegate SystemStart = delegate (HostID remote, RmiContext rmiContext, long serverTimeMs)
        { return false; };
        private const string RmiName_SystemQuit = "SystemQuit";
        public SystemQuitDelegate SystemQuit = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_HeroCompleteRegisterInfo = "HeroCompleteRegisterInfo";
        public HeroCompleteRegisterInfoDelegate HeroCompleteRegisterInfo = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_HeroReadySkills = "HeroReadySkills";
        public HeroReadySkillsDelegate HeroReadySkills = delegate (HostID remote, RmiContext rmiContext, List<int> skillCodes)
        { return false; };
        private const string RmiName_HeroCompleteReadySkills = "HeroCompleteReadySkills";
        public HeroCompleteReadySkillsDelegate HeroCompleteReadySkills = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_HeroCompletePuppet = "HeroCompletePuppet";
        public HeroCompletePuppetDelegate HeroCompletePuppet = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_HeroEatBuff = "HeroEatBuff";
        public HeroEatBuffDelegate HeroEatBuff = delegate (HostID remote, RmiContext rmiContext, int objCode, int buffCode)
        { return false; };
        private const string RmiName_SpawnBuff = "SpawnBuff";
        public SpawnBuffDelegate SpawnBuff = delegate (HostID remote, RmiContext rmiContext, int objCode, int buffCode, Vector3 position)
        { return false; };
        private const string RmiName_RemoteSetBuff = "RemoteSetBuff";
        public RemoteSetBuffDelegate RemoteSetBuff = delegate (HostID remote, RmiContext rmiContext, BuffEvent buff)
        { return false; };
        private const string RmiName_DeleteBuff = "DeleteBuff";
        public DeleteBuffDelegate DeleteBuff = delegate (HostID remote, RmiContext rmiContext, int objCode, int buffCode)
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
        private const string RmiName_PlayerFury = "PlayerFury";
        public PlayerFuryDelegate PlayerFury = delegate (HostID remote, RmiContext rmiContext, int charSeq, float furyVal)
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
        /// <summary>
        /// Aliases the name of SystemInfo, which has the lowest ID in the switch, 4001.
        /// </summary>
        private const string RmiName_First = RmiName_SystemInfo;

        /// <summary>
        /// Profiling hook invoked just before a handler, and only when enableStubProfiling is set.
        /// It receives the call's ID, name, sender and hostTag. The default does nothing, so
        /// turning on profiling without assigning it costs only the summary allocation.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(Nettention.Proud.BeforeRmiSummary summary) { };

        /// <summary>
        /// Counterpart hook invoked after the handler and the not-implemented check, again only
        /// under enableStubProfiling. Its summary adds elapsedTime in milliseconds to the fields
        /// the before summary carries.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(Nettention.Proud.AfterRmiSummary summary) { };

        // main driver. calls the delegate above
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            // The sender comes from the received packet. It is passed to the handler both directly
            // as remote and again as rmiContext.sentFrom.
            HostID remote = pa.RemoteHostID;
            // A packet without a sender only raises a warning. Dispatch goes on, so handlers may
            // receive HostID_None as remote.
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            // Every read below advances this message's ReadOffset, and the cases never move it
            // back. Each argument read therefore starts where the previous one stopped.
            Message message = pa.ReadOnlyMessage;
            // The offset from before the RmiID is saved so the failure path can put the message
            // back exactly as it was handed in, including the bytes of the ID itself.
            int readOffsetBackup = message.ReadOffset;
            RmiID rmiID;
            // If even the ID cannot be read, nothing else is tried and the method goes straight to
            // the rewind-and-return-false path.
            if (message.Read(out rmiID)==false)
                goto LabelException;

            // Each case sits in its own block, so locals such as rmiContext, ret, callLog and the
            // argument variables can reuse the same names in every case. There is no default
            // label, so an ID outside 4001 to 4031 falls out of the switch to LabelException.
            switch (rmiID)
            {
            // Every case follows the same order: read arguments, post-check, optional log, build
            // context, optional before-profile, call handler, warn on false, optional
            // after-profile, return true. SystemInfo reads a PVPUserInfo and then a bool. That
            // order must match how the sender wrote them, or each value lands in the wrong
            // variable.
            case (RmiID)4001: // SystemInfo
                {
                    PVPNetManager.PVPUserInfo info;
                    // Reading info moves the offset past however many bytes its format takes, so
                    // response is read from the position right after it.
                    PVPMarshaler.Read(message, out info);
                    bool response;
                    PVPMarshaler.Read(message, out response);

                    // The post-check runs once every argument has been read and before any logging
                    // or handler call, and it is given this call's name.
                    core.PostCheckReadMessage(message,RmiName_SystemInfo);

                    // The call log is built only when enableNotifyCallFromStub is on, so the
                    // argument ToString calls cost nothing otherwise.
                    if (enableNotifyCallFromStub)
                    {
                        // Each argument's text is appended in read order, each followed by a
                        // comma, so a non-empty log always ends with a comma. With response false,
                        // the last part is "False,".
                        string callLog = string.Empty;
                        callLog += info.ToString() + ",";
                        callLog += response.ToString() + ",";

                        // The ID and name passed here are the same pair the profiling summaries
                        // below report for this call.
                        NotifyCallFromStub((RmiID)4001 , RmiName_SystemInfo, callLog);
                    }

                    // A new context is created for each call and filled only from this packet. A
                    // handler that keeps it does not see it change when later messages arrive.
                    RmiContext rmiContext = new RmiContext();
                    // sentFrom repeats remote. relayed, encryptMode and compressMode let a handler
                    // see how this particular message travelled.
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    // hostTag is the object passed into ProcessReceivedMessage, forwarded
                    // unchanged to the context and to both profiling summaries.
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    if (enableStubProfiling)
                    {
                        // The before summary carries no timing; only the after summary gets
                        // elapsedTime.
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4001;
                        before.rmiName="SystemInfo";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        // The hook is invoked directly, so it runs before the handler on the same
                        // thread and can observe the call even if the handler throws.
                        BeforeRmiInvocation(before);
                    }
                    // The start time is taken even when profiling is off; it is only read inside
                    // the after block.
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler runs synchronously, and the stub waits for it to return before
                    // checking its result.
                    bool ret = SystemInfo(remote, rmiContext , info, response);

                    // A false result is reported through core but does not change the outcome. The
                    // case still returns true because the message was recognised and its arguments
                    // consumed.
                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SystemInfo);

                    if (enableStubProfiling)
                    {
                        // A new after summary is built per call, so the hook can keep it without
                        // it being overwritten.
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4001;
                        after.rmiName="SystemInfo";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        // Elapsed time covers the handler and any not-implemented warning, since
                        // both run after the start time was taken. For a start of 5000 ms and an
                        // end of 5007 ms, elapsedTime is 7.
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                // True tells the caller that this stub consumed the message. The read offset is
                // left past the last argument rather than restored.
                return true;

            // SystemLoadingComplete has no arguments, so the post-check follows the ID read
            // directly and the call log stays an empty string.
            case (RmiID)4002: // SystemLoadingComplete
                {

                    core.PostCheckReadMessage(message,RmiName_SystemLoadingComplete);

                    if (enableNotifyCallFromStub)
                    {
                        // With no arguments, the log passed on is the empty string, not a lone
                        // comma.
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4002 , RmiName_SystemLoadingComplete, callLog);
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
                        before.rmiName="SystemLoadingComplete";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler receives only the sender and the context; the ID alone says what
                    // happened.
                    bool ret = SystemLoadingComplete(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SystemLoadingComplete);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4002;
                        after.rmiName="SystemLoadingComplete";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // SystemStart reads one long, serverTimeMs, and forwards it untouched. A value of
            // 123456 is logged as "123456,".
            case (RmiID)4003: // SystemStart
                {
                    long serverTimeMs;
                    PVPMarshaler.Read(message, out serverTimeMs);

                    core.PostCheckReadMessage(message,RmiName_SystemStart);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        // long.ToString gives plain digits, so this log holds exactly one comma,
                        // the trailing one.
                        callLog += serverTimeMs.ToString() + ",";

                        NotifyCallFromStub((RmiID)4003 , RmiName_SystemStart, callLog);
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
                        before.rmiName="SystemStart";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = SystemStart(remote, rmiContext , serverTimeMs);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SystemStart);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4003;
                        after.rmiName="SystemStart";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // SystemQuit, like SystemLoadingComplete, carries nothing after its ID. The two cases
            // differ only in ID, name and the handler they call.
            case (RmiID)4004: // SystemQuit
                {

                    core.PostCheckReadMessage(message,RmiName_SystemQuit);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4004 , RmiName_SystemQuit, callLog);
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
                        before.rmiName="SystemQuit";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = SystemQuit(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SystemQuit);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4004;
                        after.rmiName="SystemQuit";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroCompleteRegisterInfo is another call without arguments, so its post-check
            // follows directly on the ID read.
            case (RmiID)4005: // HeroCompleteRegisterInfo
                {

                    core.PostCheckReadMessage(message,RmiName_HeroCompleteRegisterInfo);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4005 , RmiName_HeroCompleteRegisterInfo, callLog);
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
                        before.rmiName="HeroCompleteRegisterInfo";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroCompleteRegisterInfo(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroCompleteRegisterInfo);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4005;
                        after.rmiName="HeroCompleteRegisterInfo";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroReadySkills reads one List<int>, whose length comes from the marshaler's list
            // format. The whole list is then handed to the handler.
            case (RmiID)4006: // HeroReadySkills
                {
                    List<int> skillCodes;
                    // The stub never inspects the elements, so an empty list reaches the handler
                    // just as a full one does.
                    PVPMarshaler.Read(message, out skillCodes);

                    core.PostCheckReadMessage(message,RmiName_HeroReadySkills);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += skillCodes.ToString() + ",";

                        NotifyCallFromStub((RmiID)4006 , RmiName_HeroReadySkills, callLog);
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
                        before.rmiName="HeroReadySkills";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroReadySkills(remote, rmiContext , skillCodes);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroReadySkills);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4006;
                        after.rmiName="HeroReadySkills";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroCompleteReadySkills follows HeroReadySkills in ID order and takes no arguments.
            // Any link between the two calls lives in the handlers, not in this stub.
            case (RmiID)4007: // HeroCompleteReadySkills
                {

                    core.PostCheckReadMessage(message,RmiName_HeroCompleteReadySkills);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4007 , RmiName_HeroCompleteReadySkills, callLog);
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
                        before.rmiName="HeroCompleteReadySkills";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroCompleteReadySkills(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroCompleteReadySkills);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4007;
                        after.rmiName="HeroCompleteReadySkills";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroCompletePuppet also takes no arguments. Its log is empty, and the handler gets
            // only remote and rmiContext.
            case (RmiID)4008: // HeroCompletePuppet
                {

                    core.PostCheckReadMessage(message,RmiName_HeroCompletePuppet);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4008 , RmiName_HeroCompletePuppet, callLog);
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
                        before.rmiName="HeroCompletePuppet";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroCompletePuppet(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroCompletePuppet);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4008;
                        after.rmiName="HeroCompletePuppet";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroEatBuff reads objCode, then buffCode. With objCode 12 and buffCode 5, the log
            // reads "12,5," and the handler is called as HeroEatBuff(remote, rmiContext, 12, 5).
            case (RmiID)4009: // HeroEatBuff
                {
                    int objCode;
                    PVPMarshaler.Read(message, out objCode);
                    int buffCode;
                    PVPMarshaler.Read(message, out buffCode);

                    core.PostCheckReadMessage(message,RmiName_HeroEatBuff);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += objCode.ToString() + ",";
                        callLog += buffCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4009 , RmiName_HeroEatBuff, callLog);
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
                        before.rmiName="HeroEatBuff";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroEatBuff(remote, rmiContext , objCode, buffCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroEatBuff);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4009;
                        after.rmiName="HeroEatBuff";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // SpawnBuff reads two ints and then a Vector3. The vector's own ToString text contains
            // commas, so this log has more commas than arguments.
            case (RmiID)4010: // SpawnBuff
                {
                    int objCode;
                    PVPMarshaler.Read(message, out objCode);
                    int buffCode;
                    PVPMarshaler.Read(message, out buffCode);
                    Vector3 position;
                    // position is read last. A sender that wrote it before the ints would shift
                    // every value read here.
                    PVPMarshaler.Read(message, out position);

                    core.PostCheckReadMessage(message,RmiName_SpawnBuff);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += objCode.ToString() + ",";
                        callLog += buffCode.ToString() + ",";
                        callLog += position.ToString() + ",";

                        NotifyCallFromStub((RmiID)4010 , RmiName_SpawnBuff, callLog);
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
                        before.rmiName="SpawnBuff";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = SpawnBuff(remote, rmiContext , objCode, buffCode, position);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_SpawnBuff);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4010;
                        after.rmiName="SpawnBuff";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // RemoteSetBuff reads a single BuffEvent and logs whatever text BuffEvent.ToString
            // produces.
            case (RmiID)4011: // RemoteSetBuff
                {
                    BuffEvent buff;
                    PVPMarshaler.Read(message, out buff);

                    core.PostCheckReadMessage(message,RmiName_RemoteSetBuff);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += buff.ToString() + ",";

                        NotifyCallFromStub((RmiID)4011 , RmiName_RemoteSetBuff, callLog);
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
                        before.rmiName="RemoteSetBuff";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = RemoteSetBuff(remote, rmiContext , buff);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_RemoteSetBuff);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4011;
                        after.rmiName="RemoteSetBuff";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // DeleteBuff has the same wire layout as HeroEatBuff, objCode then buffCode. It
            // differs only in its ID, 4012, and the handler it invokes.
            case (RmiID)4012: // DeleteBuff
                {
                    int objCode;
                    PVPMarshaler.Read(message, out objCode);
                    int buffCode;
                    PVPMarshaler.Read(message, out buffCode);

                    core.PostCheckReadMessage(message,RmiName_DeleteBuff);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += objCode.ToString() + ",";
                        callLog += buffCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4012 , RmiName_DeleteBuff, callLog);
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
                        before.rmiName="DeleteBuff";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = DeleteBuff(remote, rmiContext , objCode, buffCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_DeleteBuff);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4012;
                        after.rmiName="DeleteBuff";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // ObjectState reads uniqCode, stateKey, pos and dir in that order. For uniqCode 3 and
            // stateKey 2, the log starts "3,2," followed by the two vectors' text.
            case (RmiID)4013: // ObjectState
                {
                    int uniqCode;
                    PVPMarshaler.Read(message, out uniqCode);
                    int stateKey;
                    PVPMarshaler.Read(message, out stateKey);
                    Vector3 pos;
                    PVPMarshaler.Read(message, out pos);
                    Vector3 dir;
                    PVPMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_ObjectState);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += stateKey.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4013 , RmiName_ObjectState, callLog);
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
                        before.rmiName="ObjectState";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // pos and dir share one type, so passing them to the handler in the wrong
                    // order would still compile; the order shown matches the read order.
                    bool ret = ObjectState(remote, rmiContext , uniqCode, stateKey, pos, dir);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ObjectState);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4013;
                        after.rmiName="ObjectState";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // ObjectAddHp reads uniqCode and a signed delta, and the stub neither clamps nor
            // checks the sign. With uniqCode 9 and delta -25, the handler receives -25 and the log
            // reads "9,-25,".
            case (RmiID)4014: // ObjectAddHp
                {
                    int uniqCode;
                    PVPMarshaler.Read(message, out uniqCode);
                    int delta;
                    PVPMarshaler.Read(message, out delta);

                    core.PostCheckReadMessage(message,RmiName_ObjectAddHp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += delta.ToString() + ",";

                        NotifyCallFromStub((RmiID)4014 , RmiName_ObjectAddHp, callLog);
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
                        after.rmiID=(RmiID)4014;
                        after.rmiName="ObjectAddHp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // ObjectPosition reads only uniqCode and pos. Direction changes travel separately as
            // ObjectDirection, ID 4016.
            case (RmiID)4015: // ObjectPosition
                {
                    int uniqCode;
                    PVPMarshaler.Read(message, out uniqCode);
                    Vector3 pos;
                    PVPMarshaler.Read(message, out pos);

                    core.PostCheckReadMessage(message,RmiName_ObjectPosition);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += pos.ToString() + ",";

                        NotifyCallFromStub((RmiID)4015 , RmiName_ObjectPosition, callLog);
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
                        after.rmiID=(RmiID)4015;
                        after.rmiName="ObjectPosition";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // ObjectDirection mirrors ObjectPosition, with dir in place of pos, read after
            // uniqCode.
            case (RmiID)4016: // ObjectDirection
                {
                    int uniqCode;
                    PVPMarshaler.Read(message, out uniqCode);
                    Vector3 dir;
                    PVPMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_ObjectDirection);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uniqCode.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4016 , RmiName_ObjectDirection, callLog);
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
                        after.rmiID=(RmiID)4016;
                        after.rmiName="ObjectDirection";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // ObjectTakeDamage reads a float, a bool and a NetDamageEvent. float.ToString follows
            // the current culture, so 12.5 may be logged as "12,5", adding a comma to the log.
            case (RmiID)4017: // ObjectTakeDamage
                {
                    float damage;
                    PVPMarshaler.Read(message, out damage);
                    bool critical;
                    PVPMarshaler.Read(message, out critical);
                    NetDamageEvent netevt;
                    // netevt is read last, after the fixed-size damage and critical values.
                    PVPMarshaler.Read(message, out netevt);

                    core.PostCheckReadMessage(message,RmiName_ObjectTakeDamage);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += damage.ToString() + ",";
                        callLog += critical.ToString() + ",";
                        callLog += netevt.ToString() + ",";

                        NotifyCallFromStub((RmiID)4017 , RmiName_ObjectTakeDamage, callLog);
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
                        before.rmiName="ObjectTakeDamage";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler gets the three values in read order: damage, critical, netevt.
                    bool ret = ObjectTakeDamage(remote, rmiContext , damage, critical, netevt);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ObjectTakeDamage);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4017;
                        after.rmiName="ObjectTakeDamage";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerAttack reads charSeq, atkCount, pos and dir. For charSeq 1 and atkCount 3, the
            // log begins "1,3,".
            case (RmiID)4018: // PlayerAttack
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    int atkCount;
                    PVPMarshaler.Read(message, out atkCount);
                    Vector3 pos;
                    PVPMarshaler.Read(message, out pos);
                    Vector3 dir;
                    PVPMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_PlayerAttack);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += atkCount.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4018 , RmiName_PlayerAttack, callLog);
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
                        after.rmiID=(RmiID)4018;
                        after.rmiName="PlayerAttack";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerSkill has the longest argument list in this stub: charSeq, skillCode, pos,
            // dir, and then etc, an int read after both vectors.
            case (RmiID)4019: // PlayerSkill
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    int skillCode;
                    PVPMarshaler.Read(message, out skillCode);
                    Vector3 pos;
                    PVPMarshaler.Read(message, out pos);
                    Vector3 dir;
                    PVPMarshaler.Read(message, out dir);
                    int etc;
                    // etc comes after the vectors on the wire. Adding an argument before it would
                    // change where it is read from, on both sending and receiving ends.
                    PVPMarshaler.Read(message, out etc);

                    core.PostCheckReadMessage(message,RmiName_PlayerSkill);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += skillCode.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";
                        callLog += etc.ToString() + ",";

                        NotifyCallFromStub((RmiID)4019 , RmiName_PlayerSkill, callLog);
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
                        after.rmiID=(RmiID)4019;
                        after.rmiName="PlayerSkill";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerLinkedSkill carries just charSeq and skillCode, with no position or direction.
            case (RmiID)4020: // PlayerLinkedSkill
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    int skillCode;
                    PVPMarshaler.Read(message, out skillCode);

                    core.PostCheckReadMessage(message,RmiName_PlayerLinkedSkill);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += skillCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4020 , RmiName_PlayerLinkedSkill, callLog);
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
                        after.rmiID=(RmiID)4020;
                        after.rmiName="PlayerLinkedSkill";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerAddMp reads charSeq and a signed delta, the player counterpart of ObjectAddHp.
            // Negative values pass through unchanged.
            case (RmiID)4021: // PlayerAddMp
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    int delta;
                    PVPMarshaler.Read(message, out delta);

                    core.PostCheckReadMessage(message,RmiName_PlayerAddMp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += delta.ToString() + ",";

                        NotifyCallFromStub((RmiID)4021 , RmiName_PlayerAddMp, callLog);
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
                        after.rmiID=(RmiID)4021;
                        after.rmiName="PlayerAddMp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerLevelUp reads charSeq, type and level as three ints. charSeq 2, type 1 and
            // level 10 log as "2,1,10,".
            case (RmiID)4022: // PlayerLevelUp
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    int type;
                    PVPMarshaler.Read(message, out type);
                    int level;
                    PVPMarshaler.Read(message, out level);

                    core.PostCheckReadMessage(message,RmiName_PlayerLevelUp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += type.ToString() + ",";
                        callLog += level.ToString() + ",";

                        NotifyCallFromStub((RmiID)4022 , RmiName_PlayerLevelUp, callLog);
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
                        before.rmiName="PlayerLevelUp";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // type and level are both ints, so only parameter position keeps them apart at
                    // the handler.
                    bool ret = PlayerLevelUp(remote, rmiContext , charSeq, type, level);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerLevelUp);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4022;
                        after.rmiName="PlayerLevelUp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerBless reads charSeq, code, a float value and then id. value is logged through
            // float.ToString, which uses the current culture's decimal separator.
            case (RmiID)4023: // PlayerBless
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    int code;
                    PVPMarshaler.Read(message, out code);
                    float value;
                    PVPMarshaler.Read(message, out value);
                    int id;
                    PVPMarshaler.Read(message, out id);

                    core.PostCheckReadMessage(message,RmiName_PlayerBless);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += code.ToString() + ",";
                        callLog += value.ToString() + ",";
                        callLog += id.ToString() + ",";

                        NotifyCallFromStub((RmiID)4023 , RmiName_PlayerBless, callLog);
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
                        after.rmiID=(RmiID)4023;
                        after.rmiName="PlayerBless";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerSmoothMove reads charSeq, pos and dir, the same vector order as PlayerAttack
            // but without the attack count.
            case (RmiID)4024: // PlayerSmoothMove
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    Vector3 pos;
                    PVPMarshaler.Read(message, out pos);
                    Vector3 dir;
                    PVPMarshaler.Read(message, out dir);

                    core.PostCheckReadMessage(message,RmiName_PlayerSmoothMove);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += dir.ToString() + ",";

                        NotifyCallFromStub((RmiID)4024 , RmiName_PlayerSmoothMove, callLog);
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
                        after.rmiID=(RmiID)4024;
                        after.rmiName="PlayerSmoothMove";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerRunDash reads only charSeq, so charSeq 4 logs as "4,".
            case (RmiID)4025: // PlayerRunDash
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);

                    core.PostCheckReadMessage(message,RmiName_PlayerRunDash);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";

                        NotifyCallFromStub((RmiID)4025 , RmiName_PlayerRunDash, callLog);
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
                        after.rmiID=(RmiID)4025;
                        after.rmiName="PlayerRunDash";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerFever shares PlayerRunDash's layout, one int charSeq, and differs only by its
            // ID, 4026, and its handler.
            case (RmiID)4026: // PlayerFever
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);

                    core.PostCheckReadMessage(message,RmiName_PlayerFever);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";

                        NotifyCallFromStub((RmiID)4026 , RmiName_PlayerFever, callLog);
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
                        after.rmiID=(RmiID)4026;
                        after.rmiName="PlayerFever";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerFury reads charSeq and a float furyVal. Like the other float arguments, the
            // float is logged with the current culture.
            case (RmiID)4027: // PlayerFury
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    float furyVal;
                    PVPMarshaler.Read(message, out furyVal);

                    core.PostCheckReadMessage(message,RmiName_PlayerFury);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += furyVal.ToString() + ",";

                        NotifyCallFromStub((RmiID)4027 , RmiName_PlayerFury, callLog);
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
                        before.rmiName="PlayerFury";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = PlayerFury(remote, rmiContext , charSeq, furyVal);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerFury);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4027;
                        after.rmiName="PlayerFury";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerInvokePassive reads charSeq, key and code, and finally a List<int> uniqCodes,
            // so the list's length decides where the message's data ends.
            case (RmiID)4028: // PlayerInvokePassive
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    int key;
                    PVPMarshaler.Read(message, out key);
                    int code;
                    PVPMarshaler.Read(message, out code);
                    List<int> uniqCodes;
                    // The list is read last; every int before it must be read first for the
                    // marshaler to find the list's start.
                    PVPMarshaler.Read(message, out uniqCodes);

                    core.PostCheckReadMessage(message,RmiName_PlayerInvokePassive);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += key.ToString() + ",";
                        callLog += code.ToString() + ",";
                        callLog += uniqCodes.ToString() + ",";

                        NotifyCallFromStub((RmiID)4028 , RmiName_PlayerInvokePassive, callLog);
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
                        before.rmiID=(RmiID)4028;
                        before.rmiName="PlayerInvokePassive";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler receives the list the marshaler built for this message, and
                    // nothing here keeps a reference to it afterwards.
                    bool ret = PlayerInvokePassive(remote, rmiContext , charSeq, key, code, uniqCodes);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerInvokePassive);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4028;
                        after.rmiName="PlayerInvokePassive";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // PlayerSpawnPet reads charSeq, then pos, then petSeq and uniqCode. Unlike the Player
            // calls that send their vectors last, here the vector sits between ints.
            case (RmiID)4029: // PlayerSpawnPet
                {
                    int charSeq;
                    PVPMarshaler.Read(message, out charSeq);
                    Vector3 pos;
                    PVPMarshaler.Read(message, out pos);
                    int petSeq;
                    PVPMarshaler.Read(message, out petSeq);
                    int uniqCode;
                    PVPMarshaler.Read(message, out uniqCode);

                    core.PostCheckReadMessage(message,RmiName_PlayerSpawnPet);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += pos.ToString() + ",";
                        callLog += petSeq.ToString() + ",";
                        callLog += uniqCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4029 , RmiName_PlayerSpawnPet, callLog);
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
                        before.rmiID=(RmiID)4029;
                        before.rmiName="PlayerSpawnPet";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // uniqCode is passed on exactly as the sender wrote it; the stub neither
                    // allocates nor checks it.
                    bool ret = PlayerSpawnPet(remote, rmiContext , charSeq, pos, petSeq, uniqCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_PlayerSpawnPet);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4029;
                        after.rmiName="PlayerSpawnPet";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // ProjectileCreate reads ownerUniqCode, index and projUniqCode. For 7, 0 and 101, the
            // log is "7,0,101,".
            case (RmiID)4030: // ProjectileCreate
                {
                    int ownerUniqCode;
                    PVPMarshaler.Read(message, out ownerUniqCode);
                    int index;
                    PVPMarshaler.Read(message, out index);
                    int projUniqCode;
                    // projUniqCode is read last, after the owner and index it belongs with.
                    PVPMarshaler.Read(message, out projUniqCode);

                    core.PostCheckReadMessage(message,RmiName_ProjectileCreate);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += ownerUniqCode.ToString() + ",";
                        callLog += index.ToString() + ",";
                        callLog += projUniqCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4030 , RmiName_ProjectileCreate, callLog);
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
                        before.rmiID=(RmiID)4030;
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
                        after.rmiID=(RmiID)4030;
                        after.rmiName="ProjectileCreate";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // ProjectileTarget has the highest ID, 4031. It reads projUniqCode, then
            // targetUniqCode, and is the last case before the switch ends.
            case (RmiID)4031: // ProjectileTarget
                {
                    int projUniqCode;
                    PVPMarshaler.Read(message, out projUniqCode);
                    int targetUniqCode;
                    PVPMarshaler.Read(message, out targetUniqCode);

                    core.PostCheckReadMessage(message,RmiName_ProjectileTarget);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += projUniqCode.ToString() + ",";
                        callLog += targetUniqCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4031 , RmiName_ProjectileTarget, callLog);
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
                        before.rmiID=(RmiID)4031;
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
                        after.rmiID=(RmiID)4031;
                        after.rmiName="ProjectileTarget";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                // Every recognised ID returns from inside its case, so only unmatched IDs get past
                // the switch.
                return true;

            } // end of switch

            // Reached when the ID cannot be read or matches no case. The offset goes back to its
            // value on entry, so the message is left as it was handed in.
            LabelException:
            message.ReadOffset=readOffsetBackup;
            // False comes only from this path; every case returns true, even when its handler
            // returned false.
            return false;
        }

        /// <summary>
        /// Returns the shared Common.RmiIDList rather than a list built from the switch. When a
        /// call is added or removed, the cases here and that list have to be kept in step by hand.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            get { return Common.RmiIDList;}
        }
    }
}
