using Nettention.Proud;

namespace HSPVPS2C
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
		private const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
		private const string RmiName_NotifyJudgement = "NotifyJudgement";

		private const string RmiName_First = RmiName_NotifyRegisterInfoComplete;

		public Proxy() 
		{
		}

		public bool NotifyRegisterInfoComplete(HostID remote, RmiContext rmiContext, HostID p2pGroupID, int uid, string serverVersion) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(3001));
			msg.Write(rmiID);
			Marshaler.Write(msg, p2pGroupID);
			Marshaler.Write(msg, uid);
			Marshaler.Write(msg, serverVersion);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_NotifyRegisterInfoComplete, ((RmiID)(3001)));
		}
		
		public bool NotifyRegisterInfoComplete(HostID[] remotes, RmiContext rmiContext, HostID p2pGroupID, int uid, string serverVersion) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(3001));
			msg.Write(rmiID);
			Marshaler.Write(msg, p2pGroupID);
			Marshaler.Write(msg, uid);
			Marshaler.Write(msg, serverVersion);
			return RmiSend(remotes, rmiContext, msg, RmiName_NotifyRegisterInfoComplete, ((RmiID)(3001)));
		}
		

		public bool NotifyJudgement(HostID remote, RmiContext rmiContext, int endType, int winnerCharSeq) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(3002));
			msg.Write(rmiID);
			Marshaler.Write(msg, endType);
			Marshaler.Write(msg, winnerCharSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_NotifyJudgement, ((RmiID)(3002)));
		}
		
		public bool NotifyJudgement(HostID[] remotes, RmiContext rmiContext, int endType, int winnerCharSeq) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(3002));
			msg.Write(rmiID);
			Marshaler.Write(msg, endType);
			Marshaler.Write(msg, winnerCharSeq);
			return RmiSend(remotes, rmiContext, msg, RmiName_NotifyJudgement, ((RmiID)(3002)));
		}
		

		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
