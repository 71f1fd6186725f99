/*
 * Decodes incoming messages for one set of server-to-client world chat calls and hands each one to
 * an application-supplied handler. ProcessReceivedMessage reads an RmiID, and for IDs 3001 to 3006
 * it builds an RmiContext from the received packet, reads that call's parameters in a fixed order,
 * lets core check the read, and then invokes the matching public delegate field. Before and after
 * the handler it can report the call and profiling summaries, depending on the base class flags
 * enableNotifyCallFromStub and enableStubProfiling. Application code assigns the delegate fields
 * before messages arrive. Any unassigned handler returns false and causes a not-implemented
 * warning.
 */
using System;
using System.Collections.Generic;
using Nettention.Proud;
    namespace HSWorldChatS2C
    {
        /// <summary>
        /// Every handler is a public delegate field rather than a virtual method, so a caller wires
        /// up a call by assigning a lambda or method to the field, and any field it leaves alone
        /// keeps its default.
        /// </summary>
        internal class Stub : Nettention.Proud.RmiStub
        {
            /// <summary>
            /// These names label the RMI in warnings, call notifications and profiling summaries;
            /// the 3001 case spells out the same text as a literal instead of using this constant.
            /// </summary>
            private const string RmiName_NotifyRegisterInfoComplete="NotifyRegisterInfoComplete";
            private const string RmiName_NotifyMegaphone="NotifyMegaphone";
            private const string RmiName_NotifyJackpot="NotifyJackpot";
            private const string RmiName_NotifyGetItem="NotifyGetItem";
            private const string RmiName_NotifyIntensify="NotifyIntensify";
            private const string RmiName_NotifyGMMessage="NotifyGMMessage";
            private const string RmiName_First=RmiName_NotifyRegisterInfoComplete;
            /// <summary>
            /// Invoked only when enableStubProfiling is set, after the handler returns; the empty
            /// default means the invocation does nothing, rather than failing on a null delegate,
            /// when nobody has subscribed.
            /// </summary>
            public Nettention.Proud.RmiStub.AfterRmiInvocationDelegate AfterRmiInvocation = delegate{};
            /// <summary>
            /// Invoked only when enableStubProfiling is set, just before the handler runs; the
            /// empty default makes the invocation a no-op.
            /// </summary>
            public Nettention.Proud.RmiStub.BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate{};
            /// <summary>
            /// The default returns false, which ProcessReceivedMessage treats as "not implemented"
            /// and reports through core.ShowNotImplementedRmiWarning, while still returning true
            /// for the message.
            /// </summary>
            public NotifyRegisterInfoCompleteDelegate NotifyRegisterInfoComplete = delegate { return false; };
            /// <summary>
            /// remote is the sending host, rmiContext carries the packet's relay, encryption and
            /// compression details plus hostTag, and serverVersion is the only value read from the
            /// 3001 payload.
            /// </summary>
            public delegate bool NotifyRegisterInfoCompleteDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string serverVersion);
            public NotifyMegaphoneDelegate NotifyMegaphone = delegate { return false; };
            /// <summary>
            /// names and msgs arrive as two separate lists, read in that order; the stub does not
            /// check that they have the same length.
            /// </summary>
            public delegate bool NotifyMegaphoneDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, List<string> names, List<string> msgs);
            public NotifyJackpotDelegate NotifyJackpot = delegate { return false; };
            /// <summary>
            /// The four lists are read in the order names, places, counts, types, and no pairing
            /// between their elements is enforced here.
            /// </summary>
            public delegate bool NotifyJackpotDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, List<string> names, List<string> places, List<int> counts, List<int> types);
            public NotifyGetItemDelegate NotifyGetItem = delegate { return false; };
            /// <summary>
            /// Read order is names, itemDatas, places; itemDatas are passed on as strings without
            /// being parsed here.
            /// </summary>
            public delegate bool NotifyGetItemDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, List<string> names, List<string> itemDatas, List<string> places);
            public NotifyIntensifyDelegate NotifyIntensify = delegate { return false; };
            /// <summary>
            /// Read order is names, then itemDatas.
            /// </summary>
            public delegate bool NotifyIntensifyDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, List<string> names, List<string> itemDatas);
            public NotifyGMMessageDelegate NotifyGMMessage = delegate { return false; };
            /// <summary>
            /// msg is the single string read from the 3006 payload.
            /// </summary>
            public delegate bool NotifyGMMessageDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, string msg);

            /// <summary>
            /// Returns false only when no RmiID can be read or the ID is not one of 3001 to 3006,
            /// and in both cases the read offset is put back first. Every recognised ID returns
            /// true, even when the handler returned false.
            /// </summary>
            public override bool ProcessReceivedMessage(ReceivedMessage pa, object hostTag)		// pa contains a packet of user defined data.
            {
                HostID remote = pa.RemoteHostID;
                // The warning does not stop processing, so a message with no remote host is still
                // decoded and dispatched.
                if (remote == Nettention.Proud.HostID.HostID_None)
                    ShowUnknownHostIDWarning(remote); // RMI works only when called by a remote computer.

                Message message = pa.ReadOnlyMessage;
                // Saved so that a failed or unrecognised message can be rewound to the position it
                // had on entry.
                int rmiMessageOffset = message.ReadOffset;

                RmiID rmiID;
                if (message.Read(out rmiID) == false)
                {
                    // Rewinding leaves the message as it was received, so the caller sees an
                    // unread message together with the false result.
                    message.ReadOffset = rmiMessageOffset;
                    return false;
                }

                // The case labels must match the IDs the sender writes; GetRmiIDList reports the
                // list from Common, which is separate from these labels.
                switch (rmiID) {
                /******
                    * S2C.NotifyRegisterInfoComplete
                    */
                case (RmiID)3001:
                    {
                        // 'var' and Type alias can be used to reduce clutter in multiple parameters.
                        var rmiContext = new Nettention.Proud.RmiContext();
                        // The context is filled from the received packet so the handler can see
                        // who sent the message and whether it was relayed, encrypted or
                        // compressed.
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        string serverVersion;
                        // Parameters must be read in exactly the order the sender wrote them;
                        // reading out of order would shift every later value.
                        Nettention.Proud.Marshaler.Read(message, out serverVersion);


                        // Runs after all parameters have been read, so core can check the message
                        // against what was consumed and name the RMI in any report.
                        core.PostCheckReadMessage(message, "NotifyRegisterInfoComplete");


                        // The notification text lists each parameter's ToString result followed by
                        // a comma, in read order; for a version string v the text is v followed by
                        // a single comma.
                        if(enableNotifyCallFromStub)
                        {
                            string lstr = string.Empty;
                            lstr=lstr + serverVersion.ToString() + ",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)3001, "NotifyRegisterInfoComplete", lstr);
                        }

                        if(enableStubProfiling)
                        {
                            // hostID and hostTag come from the same packet the context was built
                            // from, so profiling output can be matched to the sender.
                            BeforeRmiSummary implInfo = new BeforeRmiSummary() {rmiID=(Nettention.Proud.RmiID)3001, rmiName="NotifyRegisterInfoComplete", hostID=remote, hostTag=hostTag};
                            BeforeRmiInvocation(implInfo);
                        }
                        
                        // The start time is taken whether or not profiling is on, but it is only
                        // used for elapsedTime in the after-summary.
                        long lastTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler's bool means "implemented", not "succeeded"; false only
                        // triggers the warning below.
                        bool ret = NotifyRegisterInfoComplete(remote, rmiContext, serverVersion);
                        if(!ret)
                        {
                            core.ShowNotImplementedRmiWarning("NotifyRegisterInfoComplete");
                        }

                        if(enableStubProfiling)
                        {
                            // elapsedTime is the current time minus lastTime in milliseconds, so a
                            // start of 1000 and an end of 1012 gives 12; it covers the handler and
                            // the warning call.
                            AfterRmiSummary implInfo = new AfterRmiSummary() {rmiID=(Nettention.Proud.RmiID)3001, rmiName="NotifyRegisterInfoComplete", hostID=remote, hostTag=hostTag, elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-lastTime};
                            AfterRmiInvocation(implInfo);
                        }
                    }
                    // Leaving the switch through break reaches the final return true.
                    break;
                /******
                    * S2C.NotifyMegaphone
                    */
                case (RmiID)3002:
                    {
                        // 'var' and Type alias can be used to reduce clutter in multiple parameters.
                        var rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        List<string> names;
                        // names is read before msgs, matching the order in which the handler
                        // receives them.
                        Proud.Marshaler.Read(message, out names);
                        List<string> msgs;
                        Proud.Marshaler.Read(message, out msgs);


                        // From here on, the cases use the name constants instead of literal
                        // strings.
                        core.PostCheckReadMessage(message, RmiName_NotifyMegaphone);


                        if(enableNotifyCallFromStub)
                        {
                            string lstr = string.Empty;
                            // Each list contributes its ToString result and a comma, so the text
                            // has one entry per parameter.
                            lstr=lstr + names.ToString() + ",";
                            lstr=lstr + msgs.ToString() + ",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)3002, RmiName_NotifyMegaphone, lstr);
                        }

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary implInfo = new BeforeRmiSummary() {rmiID=(Nettention.Proud.RmiID)3002, rmiName=RmiName_NotifyMegaphone, hostID=remote, hostTag=hostTag};
                            BeforeRmiInvocation(implInfo);
                        }
                        
                        long lastTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Both lists are passed to the handler as they were read, with no copying
                        // or length checks.
                        bool ret = NotifyMegaphone(remote, rmiContext, names, msgs);
                        if(!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyMegaphone);
                        }

                        if(enableStubProfiling)
                        {
                            AfterRmiSummary implInfo = new AfterRmiSummary() {rmiID=(Nettention.Proud.RmiID)3002, rmiName=RmiName_NotifyMegaphone, hostID=remote, hostTag=hostTag, elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-lastTime};
                            AfterRmiInvocation(implInfo);
                        }
                    }
                    break;
                /******
                    * S2C.NotifyJackpot
                    */
                case (RmiID)3003:
                    {
                        // 'var' and Type alias can be used to reduce clutter in multiple parameters.
                        var rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        List<string> names;
                        // Four reads in sequence: names, places, counts and types; a short payload
                        // affects every read after the point where it ends.
                        Proud.Marshaler.Read(message, out names);
                        List<string> places;
                        Proud.Marshaler.Read(message, out places);
                        List<int> counts;
                        Proud.Marshaler.Read(message, out counts);
                        List<int> types;
                        Proud.Marshaler.Read(message, out types);


                        // The check follows the fourth read, so it sees the offset after all of
                        // the list data.
                        core.PostCheckReadMessage(message, RmiName_NotifyJackpot);


                        if(enableNotifyCallFromStub)
                        {
                            string lstr = string.Empty;
                            lstr=lstr + names.ToString() + ",";
                            lstr=lstr + places.ToString() + ",";
                            lstr=lstr + counts.ToString() + ",";
                            lstr=lstr + types.ToString() + ",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)3003, RmiName_NotifyJackpot, lstr);
                        }

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary implInfo = new BeforeRmiSummary() {rmiID=(Nettention.Proud.RmiID)3003, rmiName=RmiName_NotifyJackpot, hostID=remote, hostTag=hostTag};
                            BeforeRmiInvocation(implInfo);
                        }
                        
                        long lastTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // Argument order matches the delegate signature, with the two string lists
                        // before the two int lists.
                        bool ret = NotifyJackpot(remote, rmiContext, names, places, counts, types);
                        if(!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyJackpot);
                        }

                        if(enableStubProfiling)
                        {
                            AfterRmiSummary implInfo = new AfterRmiSummary() {rmiID=(Nettention.Proud.RmiID)3003, rmiName=RmiName_NotifyJackpot, hostID=remote, hostTag=hostTag, elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-lastTime};
                            AfterRmiInvocation(implInfo);
                        }
                    }
                    break;
                /******
                    * S2C.NotifyGetItem
                    */
                case (RmiID)3004:
                    {
                        // 'var' and Type alias can be used to reduce clutter in multiple parameters.
                        var rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        List<string> names;
                        // Three reads: names, itemDatas, places, in the order the
                        // NotifyGetItemDelegate parameters are declared.
                        Proud.Marshaler.Read(message, out names);
                        List<string> itemDatas;
                        Proud.Marshaler.Read(message, out itemDatas);
                        List<string> places;
                        Proud.Marshaler.Read(message, out places);


                        core.PostCheckReadMessage(message, RmiName_NotifyGetItem);


                        if(enableNotifyCallFromStub)
                        {
                            string lstr = string.Empty;
                            lstr=lstr + names.ToString() + ",";
                            lstr=lstr + itemDatas.ToString() + ",";
                            lstr=lstr + places.ToString() + ",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)3004, RmiName_NotifyGetItem, lstr);
                        }

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary implInfo = new BeforeRmiSummary() {rmiID=(Nettention.Proud.RmiID)3004, rmiName=RmiName_NotifyGetItem, hostID=remote, hostTag=hostTag};
                            BeforeRmiInvocation(implInfo);
                        }
                        
                        long lastTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The return value is handled in the same way as in every other case:
                        // false only produces a warning.
                        bool ret = NotifyGetItem(remote, rmiContext, names, itemDatas, places);
                        if(!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyGetItem);
                        }

                        if(enableStubProfiling)
                        {
                            AfterRmiSummary implInfo = new AfterRmiSummary() {rmiID=(Nettention.Proud.RmiID)3004, rmiName=RmiName_NotifyGetItem, hostID=remote, hostTag=hostTag, elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-lastTime};
                            AfterRmiInvocation(implInfo);
                        }
                    }
                    break;
                /******
                    * S2C.NotifyIntensify
                    */
                case (RmiID)3005:
                    {
                        // 'var' and Type alias can be used to reduce clutter in multiple parameters.
                        var rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        List<string> names;
                        // Two reads, names and then itemDatas; this is the same start as 3004, but
                        // without places.
                        Proud.Marshaler.Read(message, out names);
                        List<string> itemDatas;
                        Proud.Marshaler.Read(message, out itemDatas);


                        core.PostCheckReadMessage(message, RmiName_NotifyIntensify);


                        if(enableNotifyCallFromStub)
                        {
                            string lstr = string.Empty;
                            lstr=lstr + names.ToString() + ",";
                            lstr=lstr + itemDatas.ToString() + ",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)3005, RmiName_NotifyIntensify, lstr);
                        }

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary implInfo = new BeforeRmiSummary() {rmiID=(Nettention.Proud.RmiID)3005, rmiName=RmiName_NotifyIntensify, hostID=remote, hostTag=hostTag};
                            BeforeRmiInvocation(implInfo);
                        }
                        
                        long lastTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // The handler receives the two lists in the order they were read.
                        bool ret = NotifyIntensify(remote, rmiContext, names, itemDatas);
                        if(!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyIntensify);
                        }

                        if(enableStubProfiling)
                        {
                            AfterRmiSummary implInfo = new AfterRmiSummary() {rmiID=(Nettention.Proud.RmiID)3005, rmiName=RmiName_NotifyIntensify, hostID=remote, hostTag=hostTag, elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-lastTime};
                            AfterRmiInvocation(implInfo);
                        }
                    }
                    break;
                /******
                    * S2C.NotifyGMMessage
                    */
                case (RmiID)3006:
                    {
                        // 'var' and Type alias can be used to reduce clutter in multiple parameters.
                        var rmiContext = new Nettention.Proud.RmiContext();
                        rmiContext.sentFrom = pa.RemoteHostID;
                        rmiContext.relayed = pa.IsRelayed;
                        rmiContext.hostTag = hostTag;
                        rmiContext.encryptMode = pa.EncryptMode;
                        rmiContext.compressMode = pa.CompressMode;
                        string msg;
                        // A single string is the whole payload for 3006.
                        Nettention.Proud.Marshaler.Read(message, out msg);


                        core.PostCheckReadMessage(message, RmiName_NotifyGMMessage);


                        if(enableNotifyCallFromStub)
                        {
                            string lstr = string.Empty;
                            // The text holds the message with a trailing comma, for example "hi,"
                            // when msg is "hi".
                            lstr=lstr + msg.ToString() + ",";
                            NotifyCallFromStub((Nettention.Proud.RmiID)3006, RmiName_NotifyGMMessage, lstr);
                        }

                        if(enableStubProfiling)
                        {
                            BeforeRmiSummary implInfo = new BeforeRmiSummary() {rmiID=(Nettention.Proud.RmiID)3006, rmiName=RmiName_NotifyGMMessage, hostID=remote, hostTag=hostTag};
                            BeforeRmiInvocation(implInfo);
                        }
                        
                        long lastTime = Nettention.Proud.PreciseCurrentTime.GetTimeMs();
                        // remote and rmiContext are passed just as they are in every other case,
                        // so the handler sees the same sender details.
                        bool ret = NotifyGMMessage(remote, rmiContext, msg);
                        if(!ret)
                        {
                            core.ShowNotImplementedRmiWarning(RmiName_NotifyGMMessage);
                        }

                        if(enableStubProfiling)
                        {
                            AfterRmiSummary implInfo = new AfterRmiSummary() {rmiID=(Nettention.Proud.RmiID)3006, rmiName=RmiName_NotifyGMMessage, hostID=remote, hostTag=hostTag, elapsedTime=Nettention.Proud.PreciseCurrentTime.GetTimeMs()-lastTime};
                            AfterRmiInvocation(implInfo);
                        }
                    }
                    break;

                default:
                    // An unrecognised ID is put back just like a failed ID read, so the message is
                    // left unread when false is returned.
                    message.ReadOffset = rmiMessageOffset;
                    return false;
                }

                // Reached only through one of the six cases, regardless of what the handler
                // returned.
                return true;
            }

            /// <summary>
            /// Gives the base class the ID list from Common instead of one built from the case
            /// labels above, so the two must be kept in step by hand.
            /// </summary>
            public override RmiID[] GetRmiIDList { get { return Common.RmiIDList; } }
		}
    }
