using Nettention.Proud;


namespace HSPartyS2C
{
    internal class Common
    {
        public const Nettention.Proud.RmiID NotifyRegisterInfoComplete = (Nettention.Proud.RmiID)3001;
        public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]{Common.NotifyRegisterInfoComplete};
    }


    internal class Stub : RmiStub
    {
        const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
        const string RmiName_First = "NotifyRegisterInfoComplete";

        public AfterRmiInvocationDelegate AfterRmiInvocation = delegate (AfterRmiSummary summary) {};
        public BeforeRmiInvocationDelegate BeforeRmiInvocation = delegate (BeforeRmiSummary summary) {};

        public override bool ProcessReceivedMessage(Nettention.Proud.ReceivedMessage pa, object hostTag)
        {
            HostID remote = pa.RemoteHostID;
            if ( 0 == remote)
            {
                ShowUnknownHostIDWarning(remote);
            }
            
            Nettention.Proud.Message Packet = pa.ReadOnlyMessage;
            int messageOffset = Packet.ReadOffset;
            
            RmiID rmiID = new RmiID();
            if(!Packet.Read(out rmiID))
            {
                Packet.ReadOffset = messageOffset;
                return false;
            }
            
            switch(rmiID)
            {
            case Common.NotifyRegisterInfoComplete:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					Nettention.Proud.HostID p2pGroupID;
					int uid;
					string serverVersion;
					Nettention.Proud.Marshaler.Read(Packet, out p2pGroupID);
					Nettention.Proud.Marshaler.Read(Packet, out uid);
					Nettention.Proud.Marshaler.Read(Packet, out serverVersion);
	
					core.PostCheckReadMessage(Packet,"NotifyRegisterInfoComplete");
                
					if(enableNotifyCallFromStub)
					{
						string logString = string.Empty;
						logString = logString + p2pGroupID.ToString() + ",";
						logString = logString + uid.ToString() + ",";
						logString = logString + serverVersion.ToString() + ",";

					# if !_XBOX
						NotifyCallFromStub(Common.NotifyRegisterInfoComplete, "NotifyRegisterInfoComplete", logString);
					#endif
					}
    
					if(enableStubProfiling)
					{
						BeforeRmiSummary before = new BeforeRmiSummary();
						before.rmiID = Common.NotifyRegisterInfoComplete;
						before.rmiName = "NotifyRegisterInfoComplete";
						before.hostID = remote;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = NotifyRegisterInfoComplete(remote,rmiContext,p2pGroupID,uid,serverVersion);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning("NotifyRegisterInfoComplete");
					} 
	
					if(enableStubProfiling)
					{
						AfterRmiSummary after = new AfterRmiSummary();
						after.rmiID = Common.NotifyRegisterInfoComplete;
						after.rmiName = "NotifyRegisterInfoComplete";
						after.hostID = remote;
						after.hostTag = hostTag;
						after.elapsedTime = PreciseCurrentTime.GetTimeMs() - elapsedTime;
						AfterRmiInvocation(after);
					}	
	
	    
				}
                break;
            default:
                Packet.ReadOffset = messageOffset;
                return false;
            }
            return true;
        }

        public delegate bool NotifyRegisterInfoCompleteDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID p2pGroupID, int uid, string serverVersion);
        public NotifyRegisterInfoCompleteDelegate NotifyRegisterInfoComplete = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, Nettention.Proud.HostID p2pGroupID, int uid, string serverVersion){ return false; };

        public override RmiID[] GetRmiIDList
        {
            get
            {
                return Common.RmiIDList;
            }
        }
    }
}
