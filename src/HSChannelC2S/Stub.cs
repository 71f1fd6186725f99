/*
 * Decodes channel and party requests from incoming ProudNet messages and hands each to a public
 * delegate field that the game can replace. ProcessReceivedMessage reads an RmiID and picks one of
 * nine cases, 2001 to 2009. Each case reads that call's arguments in wire order, runs the
 * post-read check, and builds a context from the received message. It can also log and profile the
 * call before it invokes the matching delegate. An ID that cannot be read, or that matches no
 * case, rewinds the read offset and returns false. The logging and profiling flags and the core
 * object used here come from the RmiStub base.
 */
using Nettention.Proud;

// Remote RMI(= Remote Method Invocation) request and response.
namespace HSChannelC2S
{
    /// <summary>
    /// Receives channel and party requests and hands each to the delegate field of the same name.
    /// The game assigns those fields; any it leaves alone keep a default that returns false.
    /// </summary>
    class Stub : Nettention.Proud.RmiStub
    {
        // declaration of delegate type of member function; definition of meaningful classes
        // to use delegate type of member function
        
        public delegate bool RequestRegisterInfoDelegate(HostID remote, RmiContext rmiContext, int characterSeq, string characterName);
        /// <summary>
        /// In every delegate type here, the parameters after remote and rmiContext follow the order
        /// the matching switch case decodes them. This type has none, so its handler sees only the
        /// sender and the transport context.
        /// </summary>
        public delegate bool RequestJoinChannelDelegate(HostID remote, RmiContext rmiContext);
        public delegate bool RequestLeaveChannelDelegate(HostID remote, RmiContext rmiContext);
        /// <summary>
        /// The single int is the only payload of a channel change. It reaches the handler unchanged
        /// from the wire.
        /// </summary>
        public delegate bool RequestChangeChannelDelegate(HostID remote, RmiContext rmiContext, int channel);
        /// <summary>
        /// toHostID and toName are decoded as separate values, and the stub never checks that they
        /// refer to the same host. remote is the sender taken from the received message, not either
        /// of them.
        /// </summary>
        public delegate bool RequestSecretDelegate(HostID remote, RmiContext rmiContext, HostID toHostID, string toName, string fromName, string message);
        /// <summary>
        /// Nine payload values follow the context. Their order here matches both the decode order
        /// in case 2006 and the call made there, so a change to one of the three must be made to
        /// the other two.
        /// </summary>
        public delegate bool RequestPartyDelegate(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid);
        /// <summary>
        /// Cancel and deny share this shape, a target HostID followed by a sender name.
        /// </summary>
        public delegate bool RequestCancelPartyDelegate(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName);
        public delegate bool RequestDenyPartyDelegate(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName);
        /// <summary>
        /// The extra int is decoded after the two shared values and is forwarded as an opaque code.
        /// </summary>
        public delegate bool RequestFailedPartyDelegate(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName, int type);

        // easier-to-use stub member functions
        private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
        /// <summary>
        /// The default handlers return false, so ProcessReceivedMessage logs a not-implemented
        /// warning until the game assigns its own delegate.
        /// </summary>
        public RequestRegisterInfoDelegate RequestRegisterInfo = delegate (HostID remote, RmiContext rmiContext, int characterSeq, string characterName)
        { return false; };
        /// <summary>
        /// Each name constant is passed to PostCheckReadMessage, NotifyCallFromStub and
        /// ShowNotImplementedRmiWarning. The profiling summaries instead use a string literal with
        /// the same text, so renaming a constant without the literal makes the two reports
        /// disagree.
        /// </summary>
        private const string RmiName_RequestJoinChannel = "RequestJoinChannel";
        /// <summary>
        /// A handler is normally installed by plain assignment. If one is added with += instead,
        /// the default stays in the invocation list, and C# returns the value of the last delegate
        /// invoked.
        /// </summary>
        public RequestJoinChannelDelegate RequestJoinChannel = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        /// <summary>
        /// Leave, like join, carries no payload, so its default handler takes only remote and
        /// rmiContext.
        /// </summary>
        private const string RmiName_RequestLeaveChannel = "RequestLeaveChannel";
        public RequestLeaveChannelDelegate RequestLeaveChannel = delegate (HostID remote, RmiContext rmiContext)
        { return false; };
        /// <summary>
        /// Each constant is declared next to its delegate field, in the same order as the switch
        /// cases from 2001 up.
        /// </summary>
        private const string RmiName_RequestChangeChannel = "RequestChangeChannel";
        public RequestChangeChannelDelegate RequestChangeChannel = delegate (HostID remote, RmiContext rmiContext, int channel)
        { return false; };
        /// <summary>
        /// The handler name here is also the key the not-implemented warning reports when the
        /// default handler is still in place.
        /// </summary>
        private const string RmiName_RequestSecret = "RequestSecret";
        public RequestSecretDelegate RequestSecret = delegate (HostID remote, RmiContext rmiContext, HostID toHostID, string toName, string fromName, string message)
        { return false; };
        /// <summary>
        /// The party invite is the largest payload in this set, and its constant follows the same
        /// naming pattern as the rest.
        /// </summary>
        private const string RmiName_RequestParty = "RequestParty";
        public RequestPartyDelegate RequestParty = delegate (HostID remote, RmiContext rmiContext, HostID toHostID, string fromName, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid)
        { return false; };
        private const string RmiName_RequestCancelParty = "RequestCancelParty";
        public RequestCancelPartyDelegate RequestCancelParty = delegate (HostID remote, RmiContext rmiContext, HostID toHostID, string fromName)
        { return false; };
        private const string RmiName_RequestDenyParty = "RequestDenyParty";
        public RequestDenyPartyDelegate RequestDenyParty = delegate (HostID remote, RmiContext rmiContext, HostID toHostID, string fromName)
        { return false; };
        private const string RmiName_RequestFailedParty = "RequestFailedParty";
        /// <summary>
        /// The default for a failed party notice returns false, like every other default, so an
        /// unassigned handler is reported rather than silently dropped.
        /// </summary>
        public RequestFailedPartyDelegate RequestFailedParty = delegate (HostID remote, RmiContext rmiContext, HostID toHostID, string fromName, int type)
        { return false; };
        /// <summary>
        /// Aliases the name of the first RMI in this set, the one handled by case 2001.
        /// </summary>
        private const string RmiName_First = RmiName_RequestRegisterInfo;

        /// <summary>
        /// No-op profiling hooks. They are called only when enableStubProfiling is set, and they
        /// always receive a fresh summary object.
        /// </summary>
        public RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate(Nettention.Proud.BeforeRmiSummary summary) { };

        /// <summary>
        /// The after hook receives the elapsed milliseconds measured around the handler call, along
        /// with the same ID, name, host and tag that the before hook got.
        /// </summary>
        public RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate(Nettention.Proud.AfterRmiSummary summary) { };

        // main driver. calls the delegate above
        public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)
        {
            // remote is read once here and passed to both the handler and the profiling summaries.
            // Each rmiContext reads pa.RemoteHostID again, which gives the same value.
            HostID remote = pa.RemoteHostID;
            // A message with no known sender only produces a warning. Dispatch still goes ahead
            // with HostID_None as the remote.
            if (remote == HostID.HostID_None)
                ShowUnknownHostIDWarning(remote);

            // Every Read below advances this message's ReadOffset. All decoding in a case
            // therefore depends on the ID read having consumed exactly its own bytes first.
            Message message = pa.ReadOnlyMessage;
            // Saved so the message can be rewound to its start if this stub does not handle it.
            int readOffsetBackup = message.ReadOffset;
            // Filled by message.Read. If that read fails, rmiID is never examined.
            RmiID rmiID;
            // A message too short to hold an ID skips the switch entirely.
            if (message.Read(out rmiID)==false)
                goto LabelException;

            // An ID with no matching case leaves the switch and falls through to LabelException,
            // the same as a failed ID read.
            switch (rmiID)
            {
            // The case values are fixed numeric IDs. A sender must use the same number for each
            // call, or the request lands in the wrong case or in none.
            case (RmiID)2001: // RequestRegisterInfo
                {
                    
                    // Arguments must be read in the exact order and types the sender wrote them.
                    // The return value of each Marshaler.Read is not checked here, so a short
                    // message is left to PostCheckReadMessage.
                    int characterSeq;
                    // characterSeq is read before characterName because the sender writes the int
                    // first. Swapping them would decode the string's bytes as an int.
                    Marshaler.Read(message, out characterSeq);
                   
                    string characterName;
                    Marshaler.Read(message, out characterName);
                    

                    // Runs after the last argument has been read, so it sees where decoding ended
                    // for this call.
                    core.PostCheckReadMessage(message,RmiName_RequestRegisterInfo);
                    
                    // Logging is off unless the flag is set, so the string building below costs
                    // nothing in normal runs.
                    if (enableNotifyCallFromStub)
                    {
                        // Builds a comma-separated trace of the arguments, with a trailing comma
                        // after each one. For example, characterSeq 7 and name "Ann" give
                        // "7,Ann,".
                        string callLog = string.Empty;
                        callLog += characterSeq.ToString() + ",";
                        // ToString on a string returns the same text, so the name appears in the
                        // log exactly as decoded.
                        callLog += characterName.ToString() + ",";

                        // The log receives the numeric ID, the constant name and the argument
                        // trace built above.
                        NotifyCallFromStub((RmiID)2001 , RmiName_RequestRegisterInfo, callLog);
                    }

					// Copies the transport details of this message, so the handler can see how it
					// arrived without access to pa.
					RmiContext rmiContext = new RmiContext();
					// The same five fields are copied in every case, so handlers across all nine
					// calls see a context with the same meaning.
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode=pa.EncryptMode;
					rmiContext.compressMode=pa.CompressMode;

                    
                    // The before hook fires only after the arguments have been decoded and the
                    // context built, so decode time is not part of the measurement.
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)2001;
                        before.rmiName="RequestRegisterInfo";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        // This calls whatever delegate is in the field at this moment, so a hook
                        // replaced while the program runs takes effect from the next message.
                        BeforeRmiInvocation(before);
                    }
                    // Taken on every call, but used only when profiling is on. The elapsed time is
                    // the difference of two millisecond readings.
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // The handler field is read at call time, so assigning a new handler affects
                    // the next message. Its bool result only controls the warning below.
                    bool ret = RequestRegisterInfo(remote, rmiContext , characterSeq,characterName);
					
					// A false return from the handler only logs a warning. The message still
					// counts as processed and the method returns true.
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestRegisterInfo);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2001;
                        after.rmiName="RequestRegisterInfo";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        // Elapsed milliseconds cover the handler call plus the warning check. For
                        // example, a start of 1000 and an end of 1003 report 3.
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                // Returns true once the ID matched, whatever the handler returned. The caller
                // therefore stops offering this message to other stubs.
                return true;

            // Join shares its whole structure with case 2001, minus the argument reads.
            case (RmiID)2002: // RequestJoinChannel
                {
                    

                    // Join and leave carry no arguments beyond the ID, so nothing is read before
                    // this check.
                    core.PostCheckReadMessage(message,RmiName_RequestJoinChannel);
                    
                    if (enableNotifyCallFromStub)
                    {
                        // Stays empty because this call has no arguments to log.
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)2002 , RmiName_RequestJoinChannel, callLog);
                    }

					// A new context object is created for every message, so one call's values
					// never carry over into another.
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
                        before.rmiName="RequestJoinChannel";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    // The start time is taken after the before hook returns, so the hook's own run
                    // time is not included in elapsedTime.
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // Only the sender and context are passed, matching RequestJoinChannelDelegate.
                    bool ret = RequestJoinChannel(remote, rmiContext );
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestJoinChannel);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2002;
                        after.rmiName="RequestJoinChannel";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                // Like every matched case, this returns true without rewinding the read offset.
                return true;

            // Leave is built the same way as join: no reads, an empty log, and a handler call with
            // only remote and context.
            case (RmiID)2003: // RequestLeaveChannel
                {
                    

                    core.PostCheckReadMessage(message,RmiName_RequestLeaveChannel);
                    
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;

                        NotifyCallFromStub((RmiID)2003 , RmiName_RequestLeaveChannel, callLog);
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
                        before.rmiName="RequestLeaveChannel";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // A false result from the leave handler only leads to the warning below, with
                    // no other effect on the outcome.
                    bool ret = RequestLeaveChannel(remote, rmiContext );
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestLeaveChannel);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2003;
                        after.rmiName="RequestLeaveChannel";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Change channel decodes one int before the post-read check.
            case (RmiID)2004: // RequestChangeChannel
                {
                    
                    int channel;
                    // The channel number is passed to the handler exactly as received; no range
                    // check is made here.
                    Marshaler.Read(message, out channel);
                    

                    core.PostCheckReadMessage(message,RmiName_RequestChangeChannel);
                    
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        // With channel 3, for example, the trace becomes "3,".
                        callLog += channel.ToString() + ",";

                        NotifyCallFromStub((RmiID)2004 , RmiName_RequestChangeChannel, callLog);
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
                        before.rmiName="RequestChangeChannel";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // channel is the value decoded above, passed as the single payload argument.
                    bool ret = RequestChangeChannel(remote, rmiContext , channel);
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestChangeChannel);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2004;
                        after.rmiName="RequestChangeChannel";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Secret decodes a HostID followed by three strings, in the order toHostID, toName,
            // fromName, message.
            case (RmiID)2005: // RequestSecret
                {
					// In this case and the ones after it, the context is built before the
					// arguments are read. It depends only on pa and hostTag, so the position in
					// the sequence does not change its values.
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode=pa.EncryptMode;
					rmiContext.compressMode=pa.CompressMode;
					
                    
                    HostID toHostID;
                    // The target HostID comes from the message body. The stub does not compare it
                    // with remote, the host that actually sent the message.
                    Marshaler.Read(message, out toHostID);
                   
                    string toName;
                    Marshaler.Read(message, out toName);
                   
                    string fromName;
                    // fromName is the sender name as written in the message. The stub does not
                    // compare it with remote either.
                    Marshaler.Read(message, out fromName);
                   
                    // Named message1 because message already holds the incoming Message being
                    // decoded.
                    string message1;
                    Marshaler.Read(message, out message1);
                    

                    core.PostCheckReadMessage(message,RmiName_RequestSecret);
                    
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += toHostID.ToString() + ",";
                        callLog += toName.ToString() + ",";
                        callLog += fromName.ToString() + ",";
                        // The text goes into the log in full after a comma. A text that itself
                        // contains commas cannot be told apart from field separators in the trace.
                        callLog += message1.ToString() + ",";

                        NotifyCallFromStub((RmiID)2005 , RmiName_RequestSecret, callLog);
                    }

                    
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)2005;
                        before.rmiName="RequestSecret";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // The fourth argument is the decoded text, not the Message object.
                    bool ret = RequestSecret(remote, rmiContext , toHostID,toName,fromName,message1);
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestSecret);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2005;
                        after.rmiName="RequestSecret";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Party reads the most fields of any case, nine values in a fixed sequence.
            case (RmiID)2006: // RequestParty
                {
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode=pa.EncryptMode;
					rmiContext.compressMode=pa.CompressMode;
					
                    
                    // This field order is the wire layout for a party invite. Inserting, removing
                    // or reordering a field here must match the sender exactly, or every later
                    // field decodes wrongly.
                    HostID toHostID;
                    Marshaler.Read(message, out toHostID);
                   
                    string fromName;
                    // The name is a string, read between the HostID and the three ints that
                    // follow.
                    Marshaler.Read(message, out fromName);
                   
                    int characterSeq;
                    Marshaler.Read(message, out characterSeq);
                   
                    int areaCode;
                    Marshaler.Read(message, out areaCode);
                   
                    int stageCode;
                    // areaCode and stageCode are plain ints passed on without checks.
                    Marshaler.Read(message, out stageCode);
                   
                    // Decoded as idHardMode and passed in the handler's isHardMode position.
                    bool idHardMode;
                    Marshaler.Read(message, out idHardMode);
                   
                    string ip;
                    // The ip string and the port int that follows are decoded as given and are not
                    // parsed or validated here.
                    Marshaler.Read(message, out ip);
                   
                    int port;
                    Marshaler.Read(message, out port);
                   
                    int uid;
                    // uid is the last field. The post-read check runs right after it.
                    Marshaler.Read(message, out uid);
                    

                    core.PostCheckReadMessage(message,RmiName_RequestParty);
                    
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += toHostID.ToString() + ",";
                        callLog += fromName.ToString() + ",";
                        callLog += characterSeq.ToString() + ",";
                        callLog += areaCode.ToString() + ",";
                        callLog += stageCode.ToString() + ",";
                        // bool.ToString yields "True" or "False", so a hard-mode invite adds
                        // "True," to the trace.
                        callLog += idHardMode.ToString() + ",";
                        callLog += ip.ToString() + ",";
                        callLog += port.ToString() + ",";
                        callLog += uid.ToString() + ",";

                        // For example, a party trace ends with the port and uid, such as
                        // "...,7777,42,", for port 7777 and uid 42.
                        NotifyCallFromStub((RmiID)2006 , RmiName_RequestParty, callLog);
                    }

                    
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)2006;
                        before.rmiName="RequestParty";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // The arguments go in the same order they were decoded, which also matches the
                    // RequestPartyDelegate parameter order.
                    bool ret = RequestParty(remote, rmiContext , toHostID,fromName,characterSeq,areaCode,stageCode,idHardMode,ip,port,uid);
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestParty);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2006;
                        after.rmiName="RequestParty";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Cancel reads a HostID and then a sender name, the same layout that deny uses.
            case (RmiID)2007: // RequestCancelParty
                {
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode=pa.EncryptMode;
					rmiContext.compressMode=pa.CompressMode;
					
                    
                    HostID toHostID;
                    Marshaler.Read(message, out toHostID);
                   
                    string fromName;
                    Marshaler.Read(message, out fromName);
                    

                    core.PostCheckReadMessage(message,RmiName_RequestCancelParty);
                    
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += toHostID.ToString() + ",";
                        callLog += fromName.ToString() + ",";

                        NotifyCallFromStub((RmiID)2007 , RmiName_RequestCancelParty, callLog);
                    }

                    
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)2007;
                        before.rmiName="RequestCancelParty";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // The handler receives the target host and sender name in the order they were
                    // read.
                    bool ret = RequestCancelParty(remote, rmiContext , toHostID,fromName);
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestCancelParty);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2007;
                        after.rmiName="RequestCancelParty";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // Deny differs from cancel only in its ID, its name and the handler it calls.
            case (RmiID)2008: // RequestDenyParty
                {
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode=pa.EncryptMode;
					rmiContext.compressMode=pa.CompressMode;
					
                    
                    HostID toHostID;
                    Marshaler.Read(message, out toHostID);
                   
                    string fromName;
                    Marshaler.Read(message, out fromName);
                    

                    core.PostCheckReadMessage(message,RmiName_RequestDenyParty);
                    
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += toHostID.ToString() + ",";
                        callLog += fromName.ToString() + ",";

                        NotifyCallFromStub((RmiID)2008 , RmiName_RequestDenyParty, callLog);
                    }

                    
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)2008;
                        before.rmiName="RequestDenyParty";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // The same two values as cancel are passed, with the context first.
                    bool ret = RequestDenyParty(remote, rmiContext , toHostID,fromName);
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestDenyParty);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2008;
                        after.rmiName="RequestDenyParty";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                return true;

            // A failed-party notice reads the cancel and deny layout plus one trailing int.
            case (RmiID)2009: // RequestFailedParty
                {
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode=pa.EncryptMode;
					rmiContext.compressMode=pa.CompressMode;
					
                    
                    HostID toHostID;
                    Marshaler.Read(message, out toHostID);
                   
                    string fromName;
                    Marshaler.Read(message, out fromName);
                   
                    int type;
                    // The type code is forwarded without any interpretation.
                    Marshaler.Read(message, out type);
                    

                    core.PostCheckReadMessage(message,RmiName_RequestFailedParty);
                    
                    if (enableNotifyCallFromStub)
                    {
                        string callLog = string.Empty;
                        callLog += toHostID.ToString() + ",";
                        callLog += fromName.ToString() + ",";
                        // With type 2, for example, the trace ends "2,".
                        callLog += type.ToString() + ",";

                        NotifyCallFromStub((RmiID)2009 , RmiName_RequestFailedParty, callLog);
                    }

                    
                    if (enableStubProfiling)
                    {
                        BeforeRmiSummary before=new BeforeRmiSummary();
                        before.rmiID=(RmiID)2009;
                        before.rmiName="RequestFailedParty";
                        before.hostID=remote;
                        before.hostTag=hostTag;

                        BeforeRmiInvocation(before);
                    }
                    long __nsStartTime=PreciseCurrentTime.GetTimeMs();
                    
                    // type is passed last, after the target host and the sender name.
                    bool ret = RequestFailedParty(remote, rmiContext , toHostID,fromName,type);
					
					if(ret==false)
						core.ShowNotImplementedRmiWarning(RmiName_RequestFailedParty);

                    if (enableStubProfiling)
                    {
                        AfterRmiSummary after=new AfterRmiSummary();
                        after.rmiID=(RmiID)2009;
                        after.rmiName="RequestFailedParty";
                        after.hostID=remote;
                        after.hostTag=hostTag;
                        after.elapsedTime=PreciseCurrentTime.GetTimeMs()-__nsStartTime;
                        AfterRmiInvocation(after);
                    }
                }
                // This is the last case. Any other ID falls out of the switch to the label below.
                return true;

            } // end of switch

            // Reached both on a failed ID read and on an unrecognized ID. Restoring the offset
            // lets another stub read the same message from its beginning.
            LabelException:
            message.ReadOffset=readOffsetBackup;
            // A false return tells the caller that this stub did not consume the message.
            return false;
        }

        /// <summary>
        /// Reports the ID list defined in Common, not the case values used in the switch above.
        /// </summary>
        public override RmiID[] GetRmiIDList
        {
            // The property hands back Common.RmiIDList on each get, with no copy made here.
            get { return Common.RmiIDList;}
        }
    }

}
