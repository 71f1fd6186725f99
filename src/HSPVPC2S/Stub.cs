/*
 * Decodes RMI messages that arrive for the PVP server and passes each one to a handler the game
 * can replace. ProcessReceivedMessage reads an RmiID from the front of the message and matches it
 * against IDs 2001 to 2005. For a match it reads that RMI's arguments in their fixed wire order,
 * optionally logs them, builds an RmiContext describing how the message arrived, and calls the
 * handler between optional profiling hooks. The flags enableNotifyCallFromStub and
 * enableStubProfiling and the core object come from the RmiStub base, so switching them there
 * changes every case here. An ID outside this set makes the method return false with the message's
 * read position restored.
 */
using Nettention.Proud;

// Remote RMI(= Remote Method Invocation) request and response.
namespace HSPVPC2S
{
    /// <summary>
    /// Receives the calls of the client to the PVP server
    /// and hands each to the delegate field of the same name.
    /// The game assigns those fields; any it leaves alone keep a default that returns false.
    /// </summary>
    class Stub : Nettention.Proud.RmiStub
    {
        /// <summary>
        /// Every handler signature begins with the sender's HostID and an RmiContext, then lists
        /// the RMI's own arguments in the order ProcessReceivedMessage reads them off the wire.
        /// Reordering parameters here without reordering those reads would bind values to the wrong
        /// parameters, and since most are ints no read would fail.
        /// </summary>
        public delegate bool RequestRegisterInfoDelegate(HostID remote, RmiContext rmiContext, int charSeq, int targetSeq, int maxHp, string serviceAddress, string zenvalorID, int userSeq, int matchingPoint);
        public delegate bool RequestJudgementDelegate(HostID remote, RmiContext rmiContext, int uid, int endType);
        public delegate bool RequestDecreaseHPDelegate(HostID remote, RmiContext rmiContext, int uid, int delta);
        public delegate bool RequestDecreaseLifeDelegate(HostID remote, RmiContext rmiContext, int uid);
        public delegate bool RequestFinishMatchDelegate(HostID remote, RmiContext rmiContext, int uid);

        /// <summary>
        /// This name goes to core's post-read check, to the not-implemented warning and to
        /// NotifyCallFromStub. The profiling summaries spell the same text as a string literal, so
        /// renaming the RMI means changing both.
        /// </summary>
        private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
        /// <summary>
        /// The default ignores its arguments and returns false. The message is still fully decoded
        /// and the case still returns true, but core's not-implemented warning fires until the game
        /// assigns its own handler.
        /// </summary>
        public RequestRegisterInfoDelegate RequestRegisterInfo = delegate (HostID remote, RmiContext rmiContext, int charSeq, int targetSeq, int maxHp, string serviceAddress, string zenvalorID, int userSeq, int matchingPoint)
        { return false; };
        private const string RmiName_RequestJudgement = "RequestJudgement";
        public RequestJudgementDelegate RequestJudgement = delegate (HostID remote, RmiContext rmiContext, int uid, int endType)
        { return false; };
        private const string RmiName_RequestDecreaseHP = "RequestDecreaseHP";
        public RequestDecreaseHPDelegate RequestDecreaseHP = delegate (HostID remote, RmiContext rmiContext, int uid, int delta)
        { return false; };
        private const string RmiName_RequestDecreaseLife = "RequestDecreaseLife";
        public RequestDecreaseLifeDelegate RequestDecreaseLife = delegate (HostID remote, RmiContext rmiContext, int uid)
        { return false; };
        private const string RmiName_RequestFinishMatch = "RequestFinishMatch";
        public RequestFinishMatchDelegate RequestFinishMatch = delegate (HostID remote, RmiContext rmiContext, int uid)
        { return false; };
        /// <summary>
        /// Holds the same text as the first RMI name in this stub, RequestRegisterInfo.
        /// </summary>
        private const string RmiName_First = RmiName_RequestRegisterInfo;

        /// <summary>
        /// Runs just before a handler, and only when enableStubProfiling is set. The default does
        /// nothing. It runs before the start time is taken, so its own cost never appears in the
        /// elapsed time reported afterwards.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(Nettention.Proud.BeforeRmiSummary summary) { };

        /// <summary>
        /// Runs after the handler under the same flag. Its summary reports the milliseconds spent
        /// in the handler call, including any not-implemented warning raised for a false result.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(Nettention.Proud.AfterRmiSummary summary) { };

        // main driver. calls the delegate above
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            // A sender of HostID_None only triggers a warning. Decoding and dispatch continue with
            // that value as remote and as rmiContext.sentFrom.
            HostID remote = pa.RemoteHostID;
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            Message message = pa.ReadOnlyMessage;
            // The offset before the RMI ID is kept so the unmatched path can rewind to it and
            // leave the message as it was received.
            int readOffsetBackup = message.ReadOffset;
            RmiID rmiID;
            // If an RMI ID cannot be read from the message, nothing is dispatched and control
            // jumps straight to the rewind and return false.
            if (message.Read(out rmiID)==false)
                goto LabelException;

            // Each matched case returns true no matter what its handler returned. Only an ID that
            // matches no case falls out of the switch to the rewind path.
            switch (rmiID)
            {
            // Seven values follow the ID in this order: charSeq, targetSeq, maxHp, serviceAddress,
            // zenvalorID, userSeq, matchingPoint. The reads consume the message one after another,
            // so the sender must write them in exactly this sequence.
            case (RmiID)2001: // RequestRegisterInfo
                {
                    int charSeq;
                    Marshaler.Read(message, out charSeq);
                    int targetSeq;
                    Marshaler.Read(message, out targetSeq);
                    int maxHp;
                    Marshaler.Read(message, out maxHp);
                    string serviceAddress;
                    // The two strings are read with the same Marshaler.Read overload family as the
                    // ints, at their own positions in the sequence. Reading a string where the
                    // sender wrote an int, or the other way round, would shift every later read.
                    Marshaler.Read(message, out serviceAddress);
                    string zenvalorID;
                    Marshaler.Read(message, out zenvalorID);
                    int userSeq;
                    Marshaler.Read(message, out userSeq);
                    int matchingPoint;
                    Marshaler.Read(message, out matchingPoint);

                    // This is called only after the last argument is read, so core gets the read
                    // position at the end of the arguments together with this RMI's name.
                    core.PostCheckReadMessage(message,RmiName_RequestRegisterInfo);

                    if (enableNotifyCallFromStub)
                    {
                        // The log is each argument's text followed by a comma. For example charSeq
                        // 7, targetSeq 12, maxHp 500, serviceAddress "s", zenvalorID "z", userSeq
                        // 3 and matchingPoint 1000 produce "7,12,500,s,z,3,1000,".
                        string callLog = string.Empty;
                        callLog += charSeq.ToString() + ",";
                        callLog += targetSeq.ToString() + ",";
                        callLog += maxHp.ToString() + ",";
                        callLog += serviceAddress.ToString() + ",";
                        callLog += zenvalorID.ToString() + ",";
                        callLog += userSeq.ToString() + ",";
                        callLog += matchingPoint.ToString() + ",";

                        NotifyCallFromStub((RmiID)2001 , RmiName_RequestRegisterInfo, callLog);
                    }

                    // A new context is built for every call. It copies the sender, relay flag,
                    // host tag, encryption mode and compression mode from this received message,
                    // so the handler can see how this particular message arrived.
                    RmiContext rmiContext = new RmiContext();
                    rmiContext.sentFrom = pa.RemoteHostID;
                    rmiContext.relayed = pa.IsRelayed;
                    rmiContext.hostTag = hostTag;
                    rmiContext.encryptMode=pa.EncryptMode;
                    rmiContext.compressMode=pa.CompressMode;

                    // The profiling summary repeats the numeric ID and writes the name as a
                    // literal rather than using RmiName_RequestRegisterInfo.
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)2001;
                        before.rmiName="RequestRegisterInfo";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    // The start time is read whether or not profiling is on. Only the
                    // after-summary uses it.
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    // The handler is called directly within this method, with the decoded values
                    // in the same order as its delegate signature.
                    bool ret = RequestRegisterInfo(remote, rmiContext , charSeq, targetSeq, maxHp, serviceAddress, zenvalorID, userSeq, matchingPoint);

                    // A false result only produces core's not-implemented warning. It does not
                    // change the true that this case returns.
                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_RequestRegisterInfo);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2001;
                        after.rmiName="RequestRegisterInfo";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        // Elapsed time is the difference between two millisecond readings. A start
                        // of 1000 and an end of 1003 gives 3.
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads uid and then endType. With uid 5 and endType 2, the call log reads "5,2,".
            case (RmiID)2002: // RequestJudgement
                {
                    int uid;
                    Marshaler.Read(message, out uid);
                    int endType;
                    Marshaler.Read(message, out endType);

                    core.PostCheckReadMessage(message,RmiName_RequestJudgement);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uid.ToString() + ",";
                        callLog += endType.ToString() + ",";

                        NotifyCallFromStub((RmiID)2002 , RmiName_RequestJudgement, callLog);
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
                        before.rmiID=(RmiID)2002;
                        before.rmiName="RequestJudgement";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = RequestJudgement(remote, rmiContext , uid, endType);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_RequestJudgement);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2002;
                        after.rmiName="RequestJudgement";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Reads uid and then delta, both ints. Swapping the two reads would pass the uid value
            // to the handler as delta without any error.
            case (RmiID)2003: // RequestDecreaseHP
                {
                    int uid;
                    Marshaler.Read(message, out uid);
                    int delta;
                    Marshaler.Read(message, out delta);

                    core.PostCheckReadMessage(message,RmiName_RequestDecreaseHP);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uid.ToString() + ",";
                        callLog += delta.ToString() + ",";

                        NotifyCallFromStub((RmiID)2003 , RmiName_RequestDecreaseHP, callLog);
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
                        before.rmiID=(RmiID)2003;
                        before.rmiName="RequestDecreaseHP";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = RequestDecreaseHP(remote, rmiContext , uid, delta);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_RequestDecreaseHP);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2003;
                        after.rmiName="RequestDecreaseHP";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // The only argument is uid, read with the same Marshaler as the other cases in this
            // stub.
            case (RmiID)2004: // RequestDecreaseLife
                {
                    int uid;
                    Marshaler.Read(message, out uid);

                    core.PostCheckReadMessage(message,RmiName_RequestDecreaseLife);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uid.ToString() + ",";

                        NotifyCallFromStub((RmiID)2004 , RmiName_RequestDecreaseLife, callLog);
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
                        before.rmiID=(RmiID)2004;
                        before.rmiName="RequestDecreaseLife";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = RequestDecreaseLife(remote, rmiContext , uid);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_RequestDecreaseLife);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2004;
                        after.rmiName="RequestDecreaseLife";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // This has the same single-uid layout as RequestDecreaseLife. The RMI ID read at the
            // top is the only thing that tells the two apart.
            case (RmiID)2005: // RequestFinishMatch
                {
                    int uid;
                    Marshaler.Read(message, out uid);

                    core.PostCheckReadMessage(message,RmiName_RequestFinishMatch);

                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += uid.ToString() + ",";

                        NotifyCallFromStub((RmiID)2005 , RmiName_RequestFinishMatch, callLog);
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
                        before.rmiID=(RmiID)2005;
                        before.rmiName="RequestFinishMatch";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();

                    bool ret = RequestFinishMatch(remote, rmiContext , uid);

                    if(ret==false)
                        core.ShowNotImplementedRmiWarning(RmiName_RequestFinishMatch);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2005;
                        after.rmiName="RequestFinishMatch";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            } // end of switch

            // Reached only when the ID could not be read or matched no case. Rewinding to the
            // saved offset undoes the ID read, and returning false reports that this stub did not
            // handle the message.
            LabelException:
            message.ReadOffset=readOffsetBackup;
            return false;
        }

        /// <summary>
        /// Returns the array held in Common as it is. The switch above is what decides which IDs
        /// this stub actually dispatches.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            get { return Common.RmiIDList;}
        }
    }
}
