/*
 * Decodes messages received from other channel peers. ProcessReceivedMessage reads the RMI ID,
 * picks one of fourteen cases (4001 to 4014), reads that call's parameters in a fixed order, then
 * builds an RmiContext and calls the public delegate of the same name. Around each call it can log
 * the parameters and report Before and After summaries with the elapsed time, depending on the
 * base class switches. A delegate left at its default returns false, which only triggers a
 * not-implemented warning. An ID that fails to read or matches no case restores the read offset
 * and returns false.
 */
using System.Collections.Generic;
using UnityEngine;
using Nettention.Proud;

// Remote RMI(= Remote Method Invocation) request and response.
namespace HSChannelC2C
{
    /// <summary>
    /// Receives the calls of channel peers to each other (sent to the channel group or to one peer)
    /// and hands each to the delegate field of the same name.
    /// The game assigns those fields; any it leaves alone keep a default that returns false.
    /// </summary>
    class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// Each delegate takes the sender's HostID and the RmiContext first, then the decoded
        /// parameters in the same order the matching case reads them from the message.
        /// </summary>
        public delegate bool ChannelChatDelegate(HostID remote, RmiContext rmiContext, string name, string msg);
        public delegate bool HeroInfoDelegate(HostID remote, RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, int vipLevel, int weaponForgeLevel);
        public delegate bool HeroChangeStateDelegate(HostID remote, RmiContext rmiContext, Vector3 position, Vector3 direction, int state);
        public delegate bool HeroChangeEquipedItemDelegate(HostID remote, RmiContext rmiContext, int itemCode);
        public delegate bool HeroChangeEquipedCostumeDelegate(HostID remote, RmiContext rmiContext, List<int> equipedCostumes, List<int> visibleCostumes);
        public delegate bool HeroChangeVisibleCostumeDelegate(HostID remote, RmiContext rmiContext, List<int> visibleCostumes);
        public delegate bool HeroChangeNameDelegate(HostID remote, RmiContext rmiContext, string name);
        public delegate bool HeroChangeGuildDelegate(HostID remote, RmiContext rmiContext, string name, int emblemCode);
        public delegate bool HeroLevelUpDelegate(HostID remote, RmiContext rmiContext, int levelNormal, int levelParagon);
        public delegate bool HeroDashDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// The sender's address arrives as a string ip and a ushort port, alongside the name, level
        /// and class data.
        /// </summary>
        public delegate bool RequestPVPDelegate(HostID remote, RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid);
        public delegate bool CancelPVPDelegate(HostID remote, RmiContext rmiContext, string targetName, string senderName);
        public delegate bool DenyPVPDelegate(HostID remote, RmiContext rmiContext, string targetName, string senderName);
        public delegate bool FailedPVPDelegate(HostID remote, RmiContext rmiContext, string targetName, string senderName, int type);

        /// <summary>
        /// Each RmiName constant is passed to PostCheckReadMessage, NotifyCallFromStub and
        /// ShowNotImplementedRmiWarning for its case. The profiling summaries instead use a literal
        /// with the same text.
        /// </summary>
        private const string RmiName_ChannelChat = "ChannelChat";
        /// <summary>
        /// The default handler returns false, so an unassigned RMI is still fully read and
        /// consumed; only a warning shows that nothing handled it.
        /// </summary>
        public ChannelChatDelegate ChannelChat = delegate (HostID remote, RmiContext rmiContext, string name, string msg)
        { return false; };
        private const string RmiName_HeroInfo = "HeroInfo";
        public HeroInfoDelegate HeroInfo = delegate (HostID remote, RmiContext rmiContext, int userSeq, int characterSeq, int level, int paragonLevel, int classCode, string name, Vector3 position, Vector3 direction, List<int> equipedItems, int vipLevel, int weaponForgeLevel)
        { return false; };
        private const string RmiName_HeroChangeState = "HeroChangeState";
        public HeroChangeStateDelegate HeroChangeState = delegate (HostID remote, RmiContext rmiContext, Vector3 position, Vector3 direction, int state)
        { return false; };
        private const string RmiName_HeroChangeEquipedItem = "HeroChangeEquipedItem";
        public HeroChangeEquipedItemDelegate HeroChangeEquipedItem = delegate (HostID remote, RmiContext rmiContext, int itemCode)
        { return false; };
        private const string RmiName_HeroChangeEquipedCostume = "HeroChangeEquipedCostume";
        public HeroChangeEquipedCostumeDelegate HeroChangeEquipedCostume = delegate (HostID remote, RmiContext rmiContext, List<int> equipedCostumes, List<int> visibleCostumes)
        { return false; };
        private const string RmiName_HeroChangeVisibleCostume = "HeroChangeVisibleCostume";
        public HeroChangeVisibleCostumeDelegate HeroChangeVisibleCostume = delegate (HostID remote, RmiContext rmiContext, List<int> visibleCostumes)
        { return false; };
        private const string RmiName_HeroChangeName = "HeroChangeName";
        public HeroChangeNameDelegate HeroChangeName = delegate (HostID remote, RmiContext rmiContext, string name)
        { return false; };
        private const string RmiName_HeroChangeGuild = "HeroChangeGuild";
        public HeroChangeGuildDelegate HeroChangeGuild = delegate (HostID remote, RmiContext rmiContext, string name, int emblemCode)
        { return false; };
        private const string RmiName_HeroLevelUp = "HeroLevelUp";
        public HeroLevelUpDelegate HeroLevelUp = delegate (HostID remote, RmiContext rmiContext, int levelNormal, int levelParagon)
        { return false; };
        private const string RmiName_HeroDash = "HeroDash";
        public HeroDashDelegate HeroDash = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        private const string RmiName_RequestPVP = "RequestPVP";
        public RequestPVPDelegate RequestPVP = delegate (HostID remote, RmiContext rmiContext, string targetName, string senderName, int senderLevel, int senderParagonLevel, int senderClassCode, int senderHS, int senderCharSeq, string ip, ushort port, int uid)
        { return false; };
        private const string RmiName_CancelPVP = "CancelPVP";
        public CancelPVPDelegate CancelPVP = delegate (HostID remote, RmiContext rmiContext, string targetName, string senderName)
        { return false; };
        private const string RmiName_DenyPVP = "DenyPVP";
        public DenyPVPDelegate DenyPVP = delegate (HostID remote, RmiContext rmiContext, string targetName, string senderName)
        { return false; };
        private const string RmiName_FailedPVP = "FailedPVP";
        public FailedPVPDelegate FailedPVP = delegate (HostID remote, RmiContext rmiContext, string targetName, string senderName, int type)
        { return false; };
        /// <summary>
        /// The name of ID 4001, the lowest ID this stub handles.
        /// </summary>
        private const string RmiName_First = RmiName_ChannelChat;

        /// <summary>
        /// Both profiling defaults are empty, so the profiling calls below never hit a null
        /// delegate when nothing has been attached.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(Nettention.Proud.BeforeRmiSummary summary) { };

        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(Nettention.Proud.AfterRmiSummary summary) { };

        // main driver. calls the delegate above
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            // remote is read once and used both as the delegate's first argument and as hostID in
            // the profiling summaries.
            HostID remote = pa.RemoteHostID;
            // A message from HostID_None gets a warning but is still decoded and dispatched.
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            Message message = pa.ReadOnlyMessage;
            // Saved so the failure path can put the read position back to where it was before the
            // ID was read.
            int readOffsetBackup = message.ReadOffset;
            RmiID rmiID;
            // A failed read of the ID jumps to LabelException before anything has been dispatched.
            if (message.Read(out rmiID)==false)
                goto LabelException;

            // There is no default case. An ID outside 4001-4014 leaves the switch and falls into
            // LabelException, so the caller gets false with the offset restored.
            switch (rmiID)
            {
            // ChannelChat carries two strings, name then msg; reading them in another order would
            // swap them.
            case (RmiID)4001: // ChannelChat
                {
                    string name;
                    Marshaler.Read(message, out name);
                    string msg;
                    Marshaler.Read(message, out msg);

                    // Called after the last parameter is read and before any logging or dispatch,
                    // with this RMI's name.
                    core.PostCheckReadMessage(message,RmiName_ChannelChat);

                    // The log is the ToString of each parameter followed by a comma; for example,
                    // name "A" and msg "hi" give "A,hi,".
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += name.ToString() + ",";
                        callLog += msg.ToString() + ",";

                        NotifyCallFromStub((RmiID)4001 , RmiName_ChannelChat, callLog);
                    }

                    // The context copies the sender, relay flag, host tag, and encryption and
                    // compression modes from the received message, so the handler can see how the
                    // call arrived.
                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    // The Before summary is sent before the start time is taken, so time spent in
                    // its handler is not part of elapsedTime.
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)4001;
                        before.rmiName="ChannelChat";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    // Taken even when profiling is off; it is read only in the After block.
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = ChannelChat(remote, rmiContext , name, msg);

                    // A false return only shows a warning. The case still returns true, so the
                    // message counts as handled either way.
                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_ChannelChat);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4001;
                        after.rmiName="ChannelChat";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        // Milliseconds from PreciseCurrentTime, covering the delegate call and the
                        // warning check after it.
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                // true tells the caller that this stub consumed the message.
                return true;

            // HeroInfo carries eleven values in wire order: five ints, the name, the position and
            // direction vectors, the equipped item list, then vipLevel and weaponForgeLevel.
            case (RmiID)4002: // HeroInfo
                {
                    int userSeq;
                    Marshaler.Read(message, out userSeq);
                    int characterSeq;
                    Marshaler.Read(message, out characterSeq);
                    int level;
                    Marshaler.Read(message, out level);
                    int paragonLevel;
                    Marshaler.Read(message, out paragonLevel);
                    int classCode;
                    Marshaler.Read(message, out classCode);
                    string name;
                    Marshaler.Read(message, out name);
                    Vector3 position;
                    Marshaler.Read(message, out position);
                    Vector3 direction;
                    Marshaler.Read(message, out direction);
                    List<int> equipedItems;
                    Marshaler.Read(message, out equipedItems);
                    int vipLevel;
                    Marshaler.Read(message, out vipLevel);
                    int weaponForgeLevel;
                    Marshaler.Read(message, out weaponForgeLevel);

                    core.PostCheckReadMessage(message,RmiName_HeroInfo);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += userSeq.ToString() + ",";
                        callLog += characterSeq.ToString() + ",";
                        callLog += level.ToString() + ",";
                        callLog += paragonLevel.ToString() + ",";
                        callLog += classCode.ToString() + ",";
                        callLog += name.ToString() + ",";
                        callLog += position.ToString() + ",";
                        callLog += direction.ToString() + ",";
                        // List<int>.ToString gives the type name, so the log shows no item codes
                        // for this list.
                        callLog += equipedItems.ToString() + ",";
                        callLog += vipLevel.ToString() + ",";
                        callLog += weaponForgeLevel.ToString() + ",";

                        NotifyCallFromStub((RmiID)4002 , RmiName_HeroInfo, callLog);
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
                        // This literal must stay equal to RmiName_HeroInfo if either is renamed;
                        // otherwise profiling and the warnings would report different names.
                        before.rmiName="HeroInfo";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // Arguments go out in the same order they were read, after remote and
                    // rmiContext.
                    bool ret = HeroInfo(remote, rmiContext , userSeq, characterSeq, level, paragonLevel, classCode, name, position, direction, equipedItems, vipLevel, weaponForgeLevel);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroInfo);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4002;
                        after.rmiName="HeroInfo";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroChangeState carries position, then direction, then the state as an int.
            case (RmiID)4003: // HeroChangeState
                {
                    Vector3 position;
                    Marshaler.Read(message, out position);
                    Vector3 direction;
                    Marshaler.Read(message, out direction);
                    int state;
                    Marshaler.Read(message, out state);

                    core.PostCheckReadMessage(message,RmiName_HeroChangeState);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += position.ToString() + ",";
                        callLog += direction.ToString() + ",";
                        callLog += state.ToString() + ",";

                        NotifyCallFromStub((RmiID)4003 , RmiName_HeroChangeState, callLog);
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
                        before.rmiName="HeroChangeState";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The int state is passed through exactly as read; this stub gives it no
                    // meaning.
                    bool ret = HeroChangeState(remote, rmiContext , position, direction, state);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroChangeState);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4003;
                        after.rmiName="HeroChangeState";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroChangeEquipedItem carries a single int item code.
            case (RmiID)4004: // HeroChangeEquipedItem
                {
                    int itemCode;
                    Marshaler.Read(message, out itemCode);

                    core.PostCheckReadMessage(message,RmiName_HeroChangeEquipedItem);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += itemCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4004 , RmiName_HeroChangeEquipedItem, callLog);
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
                        before.rmiName="HeroChangeEquipedItem";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroChangeEquipedItem(remote, rmiContext , itemCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroChangeEquipedItem);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4004;
                        after.rmiName="HeroChangeEquipedItem";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroChangeEquipedCostume carries two int lists, equipped first and visible second;
            // swapping the reads would swap their meaning.
            case (RmiID)4005: // HeroChangeEquipedCostume
                {
                    List<int> equipedCostumes;
                    Marshaler.Read(message, out equipedCostumes);
                    List<int> visibleCostumes;
                    Marshaler.Read(message, out visibleCostumes);

                    core.PostCheckReadMessage(message,RmiName_HeroChangeEquipedCostume);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        // Both lists log as their type name, not their contents.
                        callLog += equipedCostumes.ToString() + ",";
                        callLog += visibleCostumes.ToString() + ",";

                        NotifyCallFromStub((RmiID)4005 , RmiName_HeroChangeEquipedCostume, callLog);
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
                        before.rmiName="HeroChangeEquipedCostume";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroChangeEquipedCostume(remote, rmiContext , equipedCostumes, visibleCostumes);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroChangeEquipedCostume);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4005;
                        after.rmiName="HeroChangeEquipedCostume";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroChangeVisibleCostume carries only a visible-costume list, the same type as the
            // second list of 4005.
            case (RmiID)4006: // HeroChangeVisibleCostume
                {
                    List<int> visibleCostumes;
                    Marshaler.Read(message, out visibleCostumes);

                    core.PostCheckReadMessage(message,RmiName_HeroChangeVisibleCostume);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += visibleCostumes.ToString() + ",";

                        NotifyCallFromStub((RmiID)4006 , RmiName_HeroChangeVisibleCostume, callLog);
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
                        before.rmiName="HeroChangeVisibleCostume";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroChangeVisibleCostume(remote, rmiContext , visibleCostumes);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroChangeVisibleCostume);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4006;
                        after.rmiName="HeroChangeVisibleCostume";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroChangeName carries one string.
            case (RmiID)4007: // HeroChangeName
                {
                    string name;
                    Marshaler.Read(message, out name);

                    core.PostCheckReadMessage(message,RmiName_HeroChangeName);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += name.ToString() + ",";

                        NotifyCallFromStub((RmiID)4007 , RmiName_HeroChangeName, callLog);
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
                        before.rmiName="HeroChangeName";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroChangeName(remote, rmiContext , name);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroChangeName);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4007;
                        after.rmiName="HeroChangeName";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroChangeGuild carries the guild name string, then the emblem code as an int.
            case (RmiID)4008: // HeroChangeGuild
                {
                    string name;
                    Marshaler.Read(message, out name);
                    int emblemCode;
                    Marshaler.Read(message, out emblemCode);

                    core.PostCheckReadMessage(message,RmiName_HeroChangeGuild);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += name.ToString() + ",";
                        callLog += emblemCode.ToString() + ",";

                        NotifyCallFromStub((RmiID)4008 , RmiName_HeroChangeGuild, callLog);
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
                        before.rmiName="HeroChangeGuild";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroChangeGuild(remote, rmiContext , name, emblemCode);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroChangeGuild);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4008;
                        after.rmiName="HeroChangeGuild";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroLevelUp carries the normal level, then the paragon level.
            case (RmiID)4009: // HeroLevelUp
                {
                    int levelNormal;
                    Marshaler.Read(message, out levelNormal);
                    int levelParagon;
                    Marshaler.Read(message, out levelParagon);

                    core.PostCheckReadMessage(message,RmiName_HeroLevelUp);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += levelNormal.ToString() + ",";
                        callLog += levelParagon.ToString() + ",";

                        NotifyCallFromStub((RmiID)4009 , RmiName_HeroLevelUp, callLog);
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
                        before.rmiName="HeroLevelUp";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = HeroLevelUp(remote, rmiContext , levelNormal, levelParagon);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroLevelUp);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4009;
                        after.rmiName="HeroLevelUp";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // HeroDash has no parameters, so the read check comes straight after the ID and the
            // log stays an empty string.
            case (RmiID)4010: // HeroDash
                {

                    core.PostCheckReadMessage(message,RmiName_HeroDash);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)4010 , RmiName_HeroDash, callLog);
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
                        before.rmiName="HeroDash";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // Only remote and rmiContext are passed.
                    bool ret = HeroDash(remote, rmiContext );

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_HeroDash);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4010;
                        after.rmiName="HeroDash";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // RequestPVP carries the target and sender names, sender level, paragon level, class
            // code and HS, the sender character seq, then ip, port and uid.
            case (RmiID)4011: // RequestPVP
                {
                    string targetName;
                    Marshaler.Read(message, out targetName);
                    string senderName;
                    Marshaler.Read(message, out senderName);
                    int senderLevel;
                    Marshaler.Read(message, out senderLevel);
                    int senderParagonLevel;
                    Marshaler.Read(message, out senderParagonLevel);
                    int senderClassCode;
                    Marshaler.Read(message, out senderClassCode);
                    int senderHS;
                    Marshaler.Read(message, out senderHS);
                    int senderCharSeq;
                    Marshaler.Read(message, out senderCharSeq);
                    string ip;
                    Marshaler.Read(message, out ip);
                    // port is read as a ushort, so it goes through the ushort overload rather than
                    // the int one used for the values around it.
                    ushort port;
                    Marshaler.Read(message, out port);
                    int uid;
                    Marshaler.Read(message, out uid);

                    core.PostCheckReadMessage(message,RmiName_RequestPVP);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += targetName.ToString() + ",";
                        callLog += senderName.ToString() + ",";
                        callLog += senderLevel.ToString() + ",";
                        callLog += senderParagonLevel.ToString() + ",";
                        callLog += senderClassCode.ToString() + ",";
                        callLog += senderHS.ToString() + ",";
                        callLog += senderCharSeq.ToString() + ",";
                        callLog += ip.ToString() + ",";
                        callLog += port.ToString() + ",";
                        callLog += uid.ToString() + ",";

                        NotifyCallFromStub((RmiID)4011 , RmiName_RequestPVP, callLog);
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
                        before.rmiName="RequestPVP";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // All ten decoded values are passed on in read order.
                    bool ret = RequestPVP(remote, rmiContext , targetName, senderName, senderLevel, senderParagonLevel, senderClassCode, senderHS, senderCharSeq, ip, port, uid);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_RequestPVP);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4011;
                        after.rmiName="RequestPVP";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // CancelPVP carries targetName, then senderName.
            case (RmiID)4012: // CancelPVP
                {
                    string targetName;
                    Marshaler.Read(message, out targetName);
                    string senderName;
                    Marshaler.Read(message, out senderName);

                    core.PostCheckReadMessage(message,RmiName_CancelPVP);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += targetName.ToString() + ",";
                        callLog += senderName.ToString() + ",";

                        NotifyCallFromStub((RmiID)4012 , RmiName_CancelPVP, callLog);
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
                        before.rmiName="CancelPVP";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = CancelPVP(remote, rmiContext , targetName, senderName);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_CancelPVP);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4012;
                        after.rmiName="CancelPVP";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // DenyPVP reads the same two strings in the same order as CancelPVP; only the ID and
            // the delegate differ.
            case (RmiID)4013: // DenyPVP
                {
                    string targetName;
                    Marshaler.Read(message, out targetName);
                    string senderName;
                    Marshaler.Read(message, out senderName);

                    core.PostCheckReadMessage(message,RmiName_DenyPVP);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += targetName.ToString() + ",";
                        callLog += senderName.ToString() + ",";

                        NotifyCallFromStub((RmiID)4013 , RmiName_DenyPVP, callLog);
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
                        before.rmiName="DenyPVP";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = DenyPVP(remote, rmiContext , targetName, senderName);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_DenyPVP);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4013;
                        after.rmiName="DenyPVP";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // FailedPVP reads the two names as in CancelPVP, then an int type.
            case (RmiID)4014: // FailedPVP
                {
                    string targetName;
                    Marshaler.Read(message, out targetName);
                    string senderName;
                    Marshaler.Read(message, out senderName);
                    int type;
                    Marshaler.Read(message, out type);

                    core.PostCheckReadMessage(message,RmiName_FailedPVP);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += targetName.ToString() + ",";
                        callLog += senderName.ToString() + ",";
                        callLog += type.ToString() + ",";

                        NotifyCallFromStub((RmiID)4014 , RmiName_FailedPVP, callLog);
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
                        before.rmiName="FailedPVP";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // type is passed through as read; this stub gives it no meaning.
                    bool ret = FailedPVP(remote, rmiContext , targetName, senderName, type);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_FailedPVP);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)4014;
                        after.rmiName="FailedPVP";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                // Last case; any higher ID goes past the switch to LabelException.
                return true;

            } // end of switch

            // No case jumps here, so this path runs only when the ID read failed or the ID had no
            // case, before any parameter was read.
            LabelException:
            message.ReadOffset=readOffsetBackup;
            // Returning false with the offset restored leaves the message positioned as it
            // arrived.
            return false;
        }

        /// <summary>
        /// Returns the ID list held by Common; this stub does not build its own.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            get { return Common.RmiIDList;}
        }
    }
}
