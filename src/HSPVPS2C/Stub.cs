/*
 * Decodes RMI messages the PVP server sends to the client and passes each to a replaceable
 * handler, the same way HSPVPC2S.Stub does. ProcessReceivedMessage reads an RmiID and matches 3001
 * or 3002. For a match it reads the arguments in wire order, optionally logs them, builds an
 * RmiContext and calls the handler between optional profiling hooks. Any other ID rewinds the
 * message and returns false.
 */
using Nettention.Proud;

// Remote RMI(= Remote Method Invocation) request and response.
namespace HSPVPS2C
{
    /// <summary>
    /// Receives the calls of the PVP server to the client
    /// and hands each to the delegate field of the same name.
    /// The game assigns those fields; any it leaves alone keep a default that returns false.
    /// </summary>
    class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// The first argument after the context is a HostID rather than an int. The matching read
        /// below uses the HostID overload, so the sender has to write a HostID at that position.
        /// </summary>
        public delegate bool NotifyRegisterInfoCompleteDelegate(HostID remote, RmiContext rmiContext, HostID p2pGroupID, int uid, string serverVersion);
        public delegate bool NotifyJudgementDelegate(HostID remote, RmiContext rmiContext, int endType, int winnerCharSeq);

        private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
        /// <summary>
        /// The default returns false. The message is still decoded and counted as handled, but the
        /// not-implemented warning is raised.
        /// </summary>
        public NotifyRegisterInfoCompleteDelegate NotifyRegisterInfoComplete = delegate (HostID remote, RmiContext rmiContext, HostID p2pGroupID, int uid, string serverVersion)
        { return false; };
        private const string RmiName_NotifyJudgement = "NotifyJudgement";
        public NotifyJudgementDelegate NotifyJudgement = delegate (HostID remote, RmiContext rmiContext, int endType, int winnerCharSeq)
        { return false; };
        private const string RmiName_First = RmiName_NotifyRegisterInfoComplete;

        /// <summary>
        /// Called before a handler only when enableStubProfiling is on. It runs before the start
        /// time is taken.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(Nettention.Proud.BeforeRmiSummary summary) { };

        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(Nettention.Proud.AfterRmiSummary summary) { };

        // main driver. calls the delegate above
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            HostID remote = pa.RemoteHostID;
            // A sender of HostID_None only triggers a warning. Processing continues with that ID.
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            Message message = pa.ReadOnlyMessage;
            // The offset before the RMI ID is kept so an unmatched message can be put back exactly
            // as it arrived.
            int readOffsetBackup = message.ReadOffset;
            RmiID rmiID;
            if (message.Read(out rmiID)==false)
                goto LabelException;

            switch (rmiID)
            {
            // Reads p2pGroupID, uid and serverVersion, in that order.
            case (RmiID)3001: // NotifyRegisterInfoComplete
                {
                    HostID p2pGroupID;
                    // Read with the HostID overload, so the bytes it consumes depend on how
                    // Marshaler encodes a HostID, not an int.
                    Marshaler.Read(message, out p2pGroupID);
                    int uid;
                    Marshaler.Read(message, out uid);
                    string serverVersion;
                    Marshaler.Read(message, out serverVersion);

                    core.PostCheckReadMessage(message,RmiName_NotifyRegisterInfoComplete);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += p2pGroupID.ToString() + ",";
                        callLog += uid.ToString() + ",";
                        // The log text for p2pGroupID comes from HostID's own ToString. With uid
                        // 9, the middle of the log reads "9,".
                        callLog += serverVersion.ToString() + ",";

                        NotifyCallFromStub((RmiID)3001 , RmiName_NotifyRegisterInfoComplete, callLog);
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
                        before.rmiID=(RmiID)3001;
                        before.rmiName="NotifyRegisterInfoComplete";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler receives p2pGroupID as a HostID value, separate from remote,
                    // which is the sender of this message.
                    bool ret = NotifyRegisterInfoComplete(remote, rmiContext , p2pGroupID, uid, serverVersion);

                    // A false result only produces the not-implemented warning. The case still
                    // returns true.
                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_NotifyRegisterInfoComplete);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)3001;
                        after.rmiName="NotifyRegisterInfoComplete";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads endType and then winnerCharSeq. For endType 1 and winnerCharSeq 42, the log is
            // "1,42,".
            case (RmiID)3002: // NotifyJudgement
                {
                    int endType;
                    Marshaler.Read(message, out endType);
                    int winnerCharSeq;
                    Marshaler.Read(message, out winnerCharSeq);

                    core.PostCheckReadMessage(message,RmiName_NotifyJudgement);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += endType.ToString() + ",";
                        callLog += winnerCharSeq.ToString() + ",";

                        NotifyCallFromStub((RmiID)3002 , RmiName_NotifyJudgement, callLog);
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
                        before.rmiID=(RmiID)3002;
                        before.rmiName="NotifyJudgement";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = NotifyJudgement(remote, rmiContext , endType, winnerCharSeq);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_NotifyJudgement);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)3002;
                        after.rmiName="NotifyJudgement";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            } // end of switch

            // Reached when the ID was unreadable or unmatched. The read offset goes back to before
            // the ID and the method returns false.
            LabelException:
            message.ReadOffset=readOffsetBackup;
            return false;
        }

        /// <summary>
        /// Returns the array from Common unchanged. The switch above determines which IDs are
        /// dispatched.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            get { return Common.RmiIDList;}
        }
    }
}
