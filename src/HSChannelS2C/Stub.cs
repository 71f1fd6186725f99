/*
 * Decodes incoming remote calls with IDs 3001 through 3010 and hands each one to a replaceable
 * handler delegate. ProcessReceivedMessage reads the ID from the front of the message and picks
 * the matching case. That case builds an RmiContext from the received message, reads the arguments
 * in a fixed wire order and optionally logs them through NotifyCallFromStub. It then calls the
 * handler between the optional before and after profiling hooks. Each handler field starts as an
 * anonymous method returning false, so every call is reported as not implemented until application
 * code assigns its own handler. Apart from the delegate fields, everything about one message lives
 * in locals of a single ProcessReceivedMessage call.
 */
using System;
using Nettention.Proud;

namespace HSChannelS2C
{

    /// <summary> RMI stubs </summary>

    internal class Stub : RmiStub
    {
        /// <summary>
        /// Runs after each handler returns, but only while enableStubProfiling is on. It receives
        /// the rmi ID, name, sender host ID, host tag and elapsed milliseconds. It starts as an
        /// empty method so Invoke always has a target. Keep it non-null, because the dispatcher
        /// calls Invoke on it directly.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(AfterRmiSummary summary)
        {
        };
        /// <summary>
        /// Runs just before the handler, with the same summary fields except elapsed time, and only
        /// while profiling is on. By then the arguments are already read and logged, so this hook
        /// sees the call but cannot change what the handler receives. Like the after-hook, it must
        /// stay non-null.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(BeforeRmiSummary summary)
        {
        };

        /// <summary>
        /// This reports the ID list held in Common. The switch below handles 3001 to 3010.
        /// </summary>
        public override RmiID[] GetRmiIDList { get {return Common.RmiIDList; }}
        // RMI name definitions that will be used as the second parameter of NotifyCallFromStub event.
        private const string RmiName_NotifyRegisterInfo = "NotifyRegisterInfo";
        private const string RmiName_NotifyJoinChannel = "NotifyJoinChannel";
        private const string RmiName_NotifyChangeChannel = "NotifyChangeChannel";
        private const string RmiName_NotifySecretResult = "NotifySecretResult";
        private const string RmiName_NotifySecretMessage = "NotifySecretMessage";
        private const string RmiName_NotifyParty = "NotifyParty";
        private const string RmiName_NotifyCancelParty = "NotifyCancelParty";
        private const string RmiName_NotifyDenyParty = "NotifyDenyParty";
        private const string RmiName_NotifyFailedParty = "NotifyFailedParty";
        private const string RmiName_NotifyBossRaidStatus = "NotifyBossRaidStatus";
        /// <summary>
        /// Holds the same text as the name used for the lowest ID, 3001.
        /// </summary>
        private const string RmiName_First = "NotifyRegisterInfo";


        /// <summary>
        /// Returns true only when the ID is one of 3001 to 3010 and the message was dispatched. Any
        /// other ID, or a message too short to hold an ID, returns false with the read position put
        /// back where it started.
        /// </summary>
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            // Read once and reused as the handler's first argument and in both profiling
            // summaries. rmiContext.sentFrom reads the same property again, so handlers get this
            // value twice.
            HostID remote = pa.RemoteHostID;
            // A sender of HostID_None only raises a warning. Decoding and dispatch carry on
            // exactly as for any other sender.
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);
            // Every read below advances this message's read position in place. That is why the
            // starting offset is saved before anything is read.
            Message msg = pa.ReadOnlyMessage;
            // Saved so the reject paths can rewind to the exact position the caller handed in,
            // leaving the message unconsumed.
            int readOffset = msg.ReadOffset;
            RmiID rmiID = 0;
            // The ID is the first field on the wire. Every argument read in the cases below starts
            // right after it.
            if (!msg.Read(out rmiID))
            {
                msg.ReadOffset = readOffset;
                return false;
            }

            // Each case repeats one fixed sequence: context, argument reads, post-read check,
            // optional log, optional before-hook, timed handler call, not-implemented warning on
            // false, optional after-hook. A change to that sequence has to be repeated in all ten
            // cases to keep them consistent.
            switch (rmiID)
            {
            // 3001 carries the registering host ID followed by the server version string.
            case (RmiID)3001:
                    {
                        // A fresh context per message, so a handler that keeps a reference to it
                        // never sees values from a later call.
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        HostID registerHostID;
                        // The out variable's declared type picks the Marshaler.Read overload, and
                        // so decides how the bytes are decoded. The order of these reads must
                        // mirror the order the sender wrote them.
                        Marshaler.Read(msg, out registerHostID);
                        System.String serverVersion;
                        Marshaler.Read(msg, out serverVersion);
                        // Runs after the last argument is read and before logging or the handler,
                        // with this call's name as its second argument.
                        core.PostCheckReadMessage(msg, RmiName_NotifyRegisterInfo);

                        // Log text is built only when enableNotifyCallFromStub is set. Each
                        // argument's ToString is followed by a comma, so the text always ends with
                        // a trailing comma.
                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += registerHostID.ToString() + ",";
                          logText += serverVersion.ToString() + ",";
                          NotifyCallFromStub((RmiID)3001, RmiName_NotifyRegisterInfo, logText);
                        }

                        // The before-hook fires after logging, so a log entry can appear for a
                        // call whose profiling summary comes later.
                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3001;
                            summary.rmiName = RmiName_NotifyRegisterInfo;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        // This timestamp is taken whether or not profiling is on. The elapsed time
                        // below covers the handler and, when it returns false, the not-implemented
                        // warning as well.
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // The handler receives remote and rmiContext ahead of the decoded
                        // arguments. Its bool result only controls the warning; it does not change
                        // what ProcessReceivedMessage returns.
                        bool ret = NotifyRegisterInfo(remote,rmiContext,registerHostID,serverVersion);
                        if (!ret)
                        {
                            // The literal passed here equals RmiName_NotifyRegisterInfo, so the
                            // warning names the call the same way as the other cases.
                            core.ShowNotImplementedRmiWarning("NotifyRegisterInfo");
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3001;
                            summary.rmiName = RmiName_NotifyRegisterInfo;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            // A difference of whole milliseconds: a handler that finishes within
                            // the same millisecond tick reports 0.
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                // Leads to return true, so a recognised ID counts as handled even when its handler
                // returned false.
                break;
            // 3002 carries a channel number, a group host ID and an error code, in that order.
            case (RmiID)3002:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        Int32 channel;
                        // Channel and error are read as Int32 and groupID as HostID. Swapping any
                        // two reads would decode the bytes as the wrong fields.
                        Marshaler.Read(msg, out channel);
                        HostID groupID;
                        Marshaler.Read(msg, out groupID);
                        Int32 error;
                        Marshaler.Read(msg, out error);
                        // Checks the message under the NotifyJoinChannel name, so anything it
                        // reports is tied to 3002.
                        core.PostCheckReadMessage(msg, RmiName_NotifyJoinChannel);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          // For channel 2 and error 0, the log text starts with "2," and ends with
                          // ",0,", with groupID's own text between them.
                          logText += channel.ToString() + ",";
                          logText += groupID.ToString() + ",";
                          logText += error.ToString() + ",";
                          NotifyCallFromStub((RmiID)3002, RmiName_NotifyJoinChannel, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3002;
                            summary.rmiName = RmiName_NotifyJoinChannel;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // The argument order matches NotifyJoinChannelDelegate's parameter list,
                        // not just the order of the reads.
                        bool ret = NotifyJoinChannel(remote,rmiContext,channel,groupID,error);
                        if (!ret)
                        {
                            // A handler that returns false, including the default one, produces
                            // this warning on every 3002 message.
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyJoinChannel);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3002;
                            summary.rmiName = RmiName_NotifyJoinChannel;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3003 has the same wire layout and handler signature as 3002 but goes to
            // NotifyChangeChannel. Its log, warning and profiling entries use its own name and ID.
            case (RmiID)3003:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        Int32 channel;
                        Marshaler.Read(msg, out channel);
                        HostID groupID;
                        Marshaler.Read(msg, out groupID);
                        Int32 error;
                        Marshaler.Read(msg, out error);
                        // Checks under the NotifyChangeChannel name, so the call is reported
                        // separately from the identically shaped 3002.
                        core.PostCheckReadMessage(msg, RmiName_NotifyChangeChannel);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += channel.ToString() + ",";
                          logText += groupID.ToString() + ",";
                          logText += error.ToString() + ",";
                          NotifyCallFromStub((RmiID)3003, RmiName_NotifyChangeChannel, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3003;
                            summary.rmiName = RmiName_NotifyChangeChannel;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // Channel, groupID and error go to NotifyChangeChannel in the same order
                        // as they were read.
                        bool ret = NotifyChangeChannel(remote,rmiContext,channel,groupID,error);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyChangeChannel);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3003;
                            summary.rmiName = RmiName_NotifyChangeChannel;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3004 carries a target host ID, a target name string and an Int32 error code.
            case (RmiID)3004:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        HostID toHostID;
                        Marshaler.Read(msg, out toHostID);
                        System.String toName;
                        Marshaler.Read(msg, out toName);
                        Int32 error;
                        Marshaler.Read(msg, out error);
                        // Runs before anything is handed on, with the 3004 call name.
                        core.PostCheckReadMessage(msg, RmiName_NotifySecretResult);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += toHostID.ToString() + ",";
                          logText += toName.ToString() + ",";
                          logText += error.ToString() + ",";
                          NotifyCallFromStub((RmiID)3004, RmiName_NotifySecretResult, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3004;
                            summary.rmiName = RmiName_NotifySecretResult;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // toHostID and toName come from the message body and are separate from
                        // remote, which is the host that delivered the message.
                        bool ret = NotifySecretResult(remote,rmiContext,toHostID,toName,error);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifySecretResult);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3004;
                            summary.rmiName = RmiName_NotifySecretResult;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3005 carries a sender host ID, a sender name and the message text. When logging is
            // on, all three appear in the log text, including the full message body.
            case (RmiID)3005:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        HostID fromHostID;
                        Marshaler.Read(msg, out fromHostID);
                        System.String fromName;
                        Marshaler.Read(msg, out fromName);
                        System.String message;
                        Marshaler.Read(msg, out message);
                        // The last read is the message string, so this check runs only after the
                        // full text has been read.
                        core.PostCheckReadMessage(msg, RmiName_NotifySecretMessage);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += fromHostID.ToString() + ",";
                          logText += fromName.ToString() + ",";
                          // For fromName "abc" and message "hi", the log text ends in "abc,hi,",
                          // with fromHostID's own text in front.
                          logText += message.ToString() + ",";
                          NotifyCallFromStub((RmiID)3005, RmiName_NotifySecretMessage, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3005;
                            summary.rmiName = RmiName_NotifySecretMessage;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // fromHostID is the ID carried in the body, which need not equal remote,
                        // the host the message arrived from.
                        bool ret = NotifySecretMessage(remote,rmiContext,fromHostID,fromName,message);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifySecretMessage);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3005;
                            summary.rmiName = RmiName_NotifySecretMessage;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3006 has nine arguments, the longest layout here: sender host and name,
            // characterSeq, areaCode, stageCode, isHardMode, ip, port and uid. Each read starts
            // where the previous one ended, so this order is the contract with the sender.
            case (RmiID)3006:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        HostID fromHostID;
                        Marshaler.Read(msg, out fromHostID);
                        System.String fromName;
                        Marshaler.Read(msg, out fromName);
                        Int32 characterSeq;
                        Marshaler.Read(msg, out characterSeq);
                        Int32 areaCode;
                        Marshaler.Read(msg, out areaCode);
                        Int32 stageCode;
                        Marshaler.Read(msg, out stageCode);
                        Boolean isHardMode;
                        // A Boolean read. It appears in the log text as True or False via
                        // Boolean.ToString.
                        Marshaler.Read(msg, out isHardMode);
                        System.String ip;
                        // The ip arrives as a string and port as a separate Int32. Neither value
                        // is parsed or range-checked here.
                        Marshaler.Read(msg, out ip);
                        Int32 port;
                        Marshaler.Read(msg, out port);
                        Int32 uid;
                        Marshaler.Read(msg, out uid);
                        // Checks the message only after all nine fields are read, with the 3006
                        // call name.
                        core.PostCheckReadMessage(msg, RmiName_NotifyParty);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += fromHostID.ToString() + ",";
                          logText += fromName.ToString() + ",";
                          logText += characterSeq.ToString() + ",";
                          logText += areaCode.ToString() + ",";
                          logText += stageCode.ToString() + ",";
                          logText += isHardMode.ToString() + ",";
                          logText += ip.ToString() + ",";
                          logText += port.ToString() + ",";
                          logText += uid.ToString() + ",";
                          // With all nine fields logged, the text holds nine comma-terminated
                          // values, ending with uid's digits and a comma.
                          NotifyCallFromStub((RmiID)3006, RmiName_NotifyParty, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3006;
                            summary.rmiName = RmiName_NotifyParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // Passes all nine decoded values in read order, matching
                        // NotifyPartyDelegate's parameter list exactly.
                        bool ret = NotifyParty(remote,rmiContext,fromHostID,fromName,characterSeq,areaCode,stageCode,isHardMode,ip,port,uid);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyParty);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3006;
                            summary.rmiName = RmiName_NotifyParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3007 carries a single sender-name string, the same layout as 3008.
            case (RmiID)3007:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        System.String fromName;
                        Marshaler.Read(msg, out fromName);
                        // Checks under the NotifyCancelParty name, which keeps 3007 apart from the
                        // identically shaped 3008.
                        core.PostCheckReadMessage(msg, RmiName_NotifyCancelParty);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          // For fromName "abc", the whole log text is "abc,".
                          logText += fromName.ToString() + ",";
                          NotifyCallFromStub((RmiID)3007, RmiName_NotifyCancelParty, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3007;
                            summary.rmiName = RmiName_NotifyCancelParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // The handler gets only the sender name beyond remote and rmiContext.
                        bool ret = NotifyCancelParty(remote,rmiContext,fromName);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyCancelParty);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3007;
                            summary.rmiName = RmiName_NotifyCancelParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3008 has the same single-string layout as 3007 but is routed to NotifyDenyParty.
            case (RmiID)3008:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        System.String fromName;
                        Marshaler.Read(msg, out fromName);
                        // Checks under the NotifyDenyParty name.
                        core.PostCheckReadMessage(msg, RmiName_NotifyDenyParty);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += fromName.ToString() + ",";
                          NotifyCallFromStub((RmiID)3008, RmiName_NotifyDenyParty, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3008;
                            summary.rmiName = RmiName_NotifyDenyParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // A false result, including from the default handler, logs a warning
                        // naming NotifyDenyParty.
                        bool ret = NotifyDenyParty(remote,rmiContext,fromName);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyDenyParty);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3008;
                            summary.rmiName = RmiName_NotifyDenyParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3009 carries a sender name followed by an Int32 named type, in that order.
            case (RmiID)3009:
                    {
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        System.String fromName;
                        Marshaler.Read(msg, out fromName);
                        Int32 type;
                        Marshaler.Read(msg, out type);
                        // Runs after both fields are read, with the NotifyFailedParty name.
                        core.PostCheckReadMessage(msg, RmiName_NotifyFailedParty);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += fromName.ToString() + ",";
                          // For name "abc" and type 2, the log text is "abc,2,".
                          logText += type.ToString() + ",";
                          NotifyCallFromStub((RmiID)3009, RmiName_NotifyFailedParty, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3009;
                            summary.rmiName = RmiName_NotifyFailedParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // type is handed on unchanged; this method puts no meaning or range on it.
                        bool ret = NotifyFailedParty(remote,rmiContext,fromName,type);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyFailedParty);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3009;
                            summary.rmiName = RmiName_NotifyFailedParty;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
            // 3010 carries the raid's sequence and code, its status, the finisher's name and the
            // attack packet time.
            case (RmiID)3010:
                    {
                        // Built the same way as in every other case; only the arguments and the
                        // handler differ for 3010.
                        RmiContext rmiContext = new RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID; // the sender of a message.
                        rmiContext.relayed = pa.IsRelayed; // if message is sent by S2S Proxy, then this is true.
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode; // encryption mode.
                        rmiContext.compressMode = pa.CompressMode; // compression mode.

                        Int32 raidSeq;
                        // raidSeq and raidCode are Int32, status and finisher are strings, and
                        // attackPacketTime is Int32. The reads must stay in this order to match
                        // the sender.
                        Marshaler.Read(msg, out raidSeq);
                        Int32 raidCode;
                        Marshaler.Read(msg, out raidCode);
                        System.String status;
                        Marshaler.Read(msg, out status);
                        System.String finisher;
                        Marshaler.Read(msg, out finisher);
                        Int32 attackPacketTime;
                        Marshaler.Read(msg, out attackPacketTime);
                        // Checks under the NotifyBossRaidStatus name once the fifth field is read.
                        core.PostCheckReadMessage(msg, RmiName_NotifyBossRaidStatus);

                        if (enableNotifyCallFromStub)
                        {
                          string logText = String.Empty;
                          logText += raidSeq.ToString() + ",";
                          logText += raidCode.ToString() + ",";
                          logText += status.ToString() + ",";
                          logText += finisher.ToString() + ",";
                          logText += attackPacketTime.ToString() + ",";
                          // For raidSeq 1, raidCode 2, status "s", finisher "f" and
                          // attackPacketTime 30, the text is "1,2,s,f,30,".
                          NotifyCallFromStub((RmiID)3010, RmiName_NotifyBossRaidStatus, logText);
                        }

                        if (enableStubProfiling)
                        {
                            BeforeRmiSummary summary = new BeforeRmiSummary();
                            summary.rmiID = (RmiID)3010;
                            summary.rmiName = RmiName_NotifyBossRaidStatus;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            BeforeRmiInvocation.Invoke(summary);
                        }
                        // The timing covers only the handler and the possible warning, not the
                        // five reads above.
                        long __ps = PreciseCurrentTime.GetTimeMs();

                        // All five values go to the handler in read order.
                        bool ret = NotifyBossRaidStatus(remote,rmiContext,raidSeq,raidCode,status,finisher,attackPacketTime);
                        if (!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyBossRaidStatus);
                        }
                        if (enableStubProfiling)
                        {
                            AfterRmiSummary summary = new AfterRmiSummary();
                            summary.rmiID = (RmiID)3010;
                            summary.rmiName = RmiName_NotifyBossRaidStatus;
                            summary.hostID = remote;
                            summary.hostTag = hostTag;
                            summary.elapsedTime = PreciseCurrentTime.GetTimeMs() - __ps;
                            AfterRmiInvocation.Invoke(summary);
                        }
                    }
                break;
                // Any ID outside the ten cases lands here.
                default:
                    // Rewinding undoes the ID read at the top, so nothing of this message is
                    // consumed.
                    msg.ReadOffset = readOffset;
                    return false;
            }
            // Reached only through a case's break, so a true result means a known ID was decoded
            // and its handler was called.
            return true;
        }

        /// <summary>
        /// Handler signature for 3001. Returning true marks the call as implemented and suppresses
        /// the warning.
        /// </summary>
        public delegate bool NotifyRegisterInfoDelegate(
            HostID remote, RmiContext rmiContext, HostID registerHostID, System.String serverVersion);
        /// <summary>
        /// The default handler returns false, so until it is replaced each 3001 message raises a
        /// not-implemented warning yet still makes ProcessReceivedMessage return true. If several
        /// handlers are added with +=, the dispatcher sees only the last one's return value.
        /// </summary>
        public NotifyRegisterInfoDelegate NotifyRegisterInfo = delegate( HostID remote, RmiContext rmiContext, HostID registerHostID, System.String serverVersion )
        {
            // Returning false here is what routes an unassigned call to
            // ShowNotImplementedRmiWarning.
            return false;
        };

        /// <summary>
        /// Handler signature for 3002. Its parameters follow the read order of channel, groupID and
        /// error.
        /// </summary>
        public delegate bool NotifyJoinChannelDelegate(
            HostID remote, RmiContext rmiContext, Int32 channel, HostID groupID, Int32 error);
        /// <summary>
        /// Until replaced, every 3002 message triggers the NotifyJoinChannel warning.
        /// </summary>
        public NotifyJoinChannelDelegate NotifyJoinChannel = delegate( HostID remote, RmiContext rmiContext, Int32 channel, HostID groupID, Int32 error )
        {
            return false;
        };

        /// <summary>
        /// Same parameter list as NotifyJoinChannelDelegate but a distinct type. A method that fits
        /// both can be assigned to either field.
        /// </summary>
        public delegate bool NotifyChangeChannelDelegate(
            HostID remote, RmiContext rmiContext, Int32 channel, HostID groupID, Int32 error);
        /// <summary>
        /// Until replaced, every 3003 message triggers the NotifyChangeChannel warning.
        /// </summary>
        public NotifyChangeChannelDelegate NotifyChangeChannel = delegate( HostID remote, RmiContext rmiContext, Int32 channel, HostID groupID, Int32 error )
        {
            return false;
        };

        /// <summary>
        /// Handler signature for 3004: target host ID, target name and error code.
        /// </summary>
        public delegate bool NotifySecretResultDelegate(
            HostID remote, RmiContext rmiContext, HostID toHostID, System.String toName, Int32 error);
        /// <summary>
        /// The default returns false, leading to a warning on each 3004 message.
        /// </summary>
        public NotifySecretResultDelegate NotifySecretResult = delegate( HostID remote, RmiContext rmiContext, HostID toHostID, System.String toName, Int32 error )
        {
            return false;
        };

        /// <summary>
        /// Handler signature for 3005: sender host ID, sender name and message text.
        /// </summary>
        public delegate bool NotifySecretMessageDelegate(
            HostID remote, RmiContext rmiContext, HostID fromHostID, System.String fromName, System.String message);
        /// <summary>
        /// The default returns false, leading to a warning on each 3005 message.
        /// </summary>
        public NotifySecretMessageDelegate NotifySecretMessage = delegate( HostID remote, RmiContext rmiContext, HostID fromHostID, System.String fromName, System.String message )
        {
            return false;
        };

        /// <summary>
        /// Handler signature for 3006, with the nine decoded values in the order they are read from
        /// the message.
        /// </summary>
        public delegate bool NotifyPartyDelegate(
            HostID remote, RmiContext rmiContext, HostID fromHostID, System.String fromName, Int32 characterSeq, Int32 areaCode, Int32 stageCode, Boolean isHardMode, System.String ip, Int32 port, Int32 uid);
        /// <summary>
        /// The default returns false, leading to a warning on each 3006 message.
        /// </summary>
        public NotifyPartyDelegate NotifyParty = delegate( HostID remote, RmiContext rmiContext, HostID fromHostID, System.String fromName, Int32 characterSeq, Int32 areaCode, Int32 stageCode, Boolean isHardMode, System.String ip, Int32 port, Int32 uid )
        {
            return false;
        };

        /// <summary>
        /// Handler signature for 3007, taking only the sender name.
        /// </summary>
        public delegate bool NotifyCancelPartyDelegate(
            HostID remote, RmiContext rmiContext, System.String fromName);
        /// <summary>
        /// The default returns false, leading to a warning on each 3007 message.
        /// </summary>
        public NotifyCancelPartyDelegate NotifyCancelParty = delegate( HostID remote, RmiContext rmiContext, System.String fromName )
        {
            return false;
        };

        /// <summary>
        /// Handler signature for 3008. It has the same shape as NotifyCancelPartyDelegate but is a
        /// separate type.
        /// </summary>
        public delegate bool NotifyDenyPartyDelegate(
            HostID remote, RmiContext rmiContext, System.String fromName);
        /// <summary>
        /// The default returns false, leading to a warning on each 3008 message.
        /// </summary>
        public NotifyDenyPartyDelegate NotifyDenyParty = delegate( HostID remote, RmiContext rmiContext, System.String fromName )
        {
            return false;
        };

        /// <summary>
        /// Handler signature for 3009: sender name and the Int32 type value.
        /// </summary>
        public delegate bool NotifyFailedPartyDelegate(
            HostID remote, RmiContext rmiContext, System.String fromName, Int32 type);
        /// <summary>
        /// The default returns false, leading to a warning on each 3009 message.
        /// </summary>
        public NotifyFailedPartyDelegate NotifyFailedParty = delegate( HostID remote, RmiContext rmiContext, System.String fromName, Int32 type )
        {
            return false;
        };

        /// <summary>
        /// Handler signature for 3010, with the five raid fields in read order.
        /// </summary>
        public delegate bool NotifyBossRaidStatusDelegate(
            HostID remote, RmiContext rmiContext, Int32 raidSeq, Int32 raidCode, System.String status, System.String finisher, Int32 attackPacketTime);
        /// <summary>
        /// The default returns false, leading to a warning on each 3010 message, while the
        /// dispatcher still returns true.
        /// </summary>
        public NotifyBossRaidStatusDelegate NotifyBossRaidStatus = delegate( HostID remote, RmiContext rmiContext, Int32 raidSeq, Int32 raidCode, System.String status, System.String finisher, Int32 attackPacketTime )
        {
            return false;
        };
    }
}
