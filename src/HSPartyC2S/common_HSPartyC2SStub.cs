using Nettention.Proud;


namespace HSPartyC2S
{
    internal class Common
    {
        public const Nettention.Proud.RmiID RequestRegisterInfo = (Nettention.Proud.RmiID)2001;
        public static Nettention.Proud.RmiID[] RmiIDList = new Nettention.Proud.RmiID[]{Common.RequestRegisterInfo};
    }


    internal class Stub : RmiStub
    {
        const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
        const string RmiName_First = "RequestRegisterInfo";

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
            case Common.RequestRegisterInfo:
				{
					RmiContext rmiContext = new RmiContext();
					rmiContext.sentFrom = pa.RemoteHostID;
					rmiContext.relayed = pa.IsRelayed;
					rmiContext.hostTag = hostTag;
					rmiContext.encryptMode = pa.EncryptMode;
					rmiContext.compressMode = pa.CompressMode;

					int charSeq;
					int heroScore;
					int level;
					int classCode;
					int stageCode;
					Nettention.Proud.Marshaler.Read(Packet, out charSeq);
					Nettention.Proud.Marshaler.Read(Packet, out heroScore);
					Nettention.Proud.Marshaler.Read(Packet, out level);
					Nettention.Proud.Marshaler.Read(Packet, out classCode);
					Nettention.Proud.Marshaler.Read(Packet, out stageCode);
	
					core.PostCheckReadMessage(Packet,"RequestRegisterInfo");
                
					if(enableNotifyCallFromStub)
					{
						string logString = string.Empty;
						logString = logString + charSeq.ToString() + ",";
						logString = logString + heroScore.ToString() + ",";
						logString = logString + level.ToString() + ",";
						logString = logString + classCode.ToString() + ",";
						logString = logString + stageCode.ToString() + ",";

					# if !_XBOX
						NotifyCallFromStub(Common.RequestRegisterInfo, "RequestRegisterInfo", logString);
					#endif
					}
    
					if(enableStubProfiling)
					{
						BeforeRmiSummary before = new BeforeRmiSummary();
						before.rmiID = Common.RequestRegisterInfo;
						before.rmiName = "RequestRegisterInfo";
						before.hostID = remote;
						before.hostTag = hostTag;
						BeforeRmiInvocation(before);
					}

					long elapsedTime = PreciseCurrentTime.GetTimeMs();
					bool ret = RequestRegisterInfo(remote,rmiContext,charSeq,heroScore,level,classCode,stageCode);
					if(!ret)
					{
						core.ShowNotImplementedRmiWarning("RequestRegisterInfo");
					} 
	
					if(enableStubProfiling)
					{
						AfterRmiSummary after = new AfterRmiSummary();
						after.rmiID = Common.RequestRegisterInfo;
						after.rmiName = "RequestRegisterInfo";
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

        public delegate bool RequestRegisterInfoDelegate(Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int heroScore, int level, int classCode, int stageCode);
        public RequestRegisterInfoDelegate RequestRegisterInfo = delegate (Nettention.Proud.HostID remote, Nettention.Proud.RmiContext rmiContext, int charSeq, int heroScore, int level, int classCode, int stageCode){ return false; };

        public override RmiID[] GetRmiIDList
        {
            get
            {
                return Common.RmiIDList;
            }
        }
    }
}
