using Nettention.Proud;

namespace HSPVPC2S
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
		private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_RequestJudgement = "RequestJudgement";
		private const string RmiName_RequestDecreaseHP = "RequestDecreaseHP";
		private const string RmiName_RequestDecreaseLife = "RequestDecreaseLife";
		private const string RmiName_RequestFinishMatch = "RequestFinishMatch";

		private const string RmiName_First = RmiName_RequestRegisterInfo;

		public Proxy() 
		{
		}

		public bool RequestRegisterInfo(HostID remote, RmiContext rmiContext, int charSeq, int targetSeq, int maxHp, string serviceAddress, string zenvalorID, int userSeq, int matchingPoint) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2001));
			msg.Write(rmiID);
			Marshaler.Write(msg, charSeq);
			Marshaler.Write(msg, targetSeq);
			Marshaler.Write(msg, maxHp);
			Marshaler.Write(msg, serviceAddress);
			Marshaler.Write(msg, zenvalorID);
			Marshaler.Write(msg, userSeq);
			Marshaler.Write(msg, matchingPoint);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestRegisterInfo, ((RmiID)(2001)));
		}
		
		public bool RequestRegisterInfo(HostID[] remotes, RmiContext rmiContext, int charSeq, int targetSeq, int maxHp, string serviceAddress, string zenvalorID, int userSeq, int matchingPoint) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2001));
			msg.Write(rmiID);
			Marshaler.Write(msg, charSeq);
			Marshaler.Write(msg, targetSeq);
			Marshaler.Write(msg, maxHp);
			Marshaler.Write(msg, serviceAddress);
			Marshaler.Write(msg, zenvalorID);
			Marshaler.Write(msg, userSeq);
			Marshaler.Write(msg, matchingPoint);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestRegisterInfo, ((RmiID)(2001)));
		}
		

		public bool RequestJudgement(HostID remote, RmiContext rmiContext, int uid, int endType) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2002));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			Marshaler.Write(msg, endType);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestJudgement, ((RmiID)(2002)));
		}
		
		public bool RequestJudgement(HostID[] remotes, RmiContext rmiContext, int uid, int endType) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2002));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			Marshaler.Write(msg, endType);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestJudgement, ((RmiID)(2002)));
		}
		

		public bool RequestDecreaseHP(HostID remote, RmiContext rmiContext, int uid, int delta) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2003));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			Marshaler.Write(msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestDecreaseHP, ((RmiID)(2003)));
		}
		
		public bool RequestDecreaseHP(HostID[] remotes, RmiContext rmiContext, int uid, int delta) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2003));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			Marshaler.Write(msg, delta);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestDecreaseHP, ((RmiID)(2003)));
		}
		

		public bool RequestDecreaseLife(HostID remote, RmiContext rmiContext, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2004));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestDecreaseLife, ((RmiID)(2004)));
		}
		
		public bool RequestDecreaseLife(HostID[] remotes, RmiContext rmiContext, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2004));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestDecreaseLife, ((RmiID)(2004)));
		}
		

		public bool RequestFinishMatch(HostID remote, RmiContext rmiContext, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2005));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestFinishMatch, ((RmiID)(2005)));
		}
		
		public bool RequestFinishMatch(HostID[] remotes, RmiContext rmiContext, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2005));
			msg.Write(rmiID);
			Marshaler.Write(msg, uid);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestFinishMatch, ((RmiID)(2005)));
		}
		

		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
