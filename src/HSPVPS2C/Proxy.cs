/*
 * Builds and sends the two calls in the PVP server-to-client block, one new message per call. Each
 * method writes the call's ID, then its arguments through Marshaler in parameter order, and passes
 * the message to RmiSend. RmiSend gets the target hosts, the RMI context, and the call's name and
 * ID. Each call has a one-host overload and a many-host overload with the same body, so a change
 * to one has to be repeated in the other.
 */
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
			Message __msg = new Message();
			// The packet mode comes from the proxy's core on every call, so each message follows
			// whatever mode the core reports at send time.
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			// This literal and the one passed to RmiSend below must both equal
			// Common.NotifyRegisterInfoComplete, the ID that GetRmiIDList reports.
			RmiID __rmiID = ((RmiID)(3001));
			// The ID is written first and the arguments follow in parameter order, so whatever
			// reads the message must take p2pGroupID, uid and serverVersion in that same order.
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, p2pGroupID);
			Marshaler.Write(__msg, uid);
			Marshaler.Write(__msg, serverVersion);
			// The single target is wrapped in a new one-element array, so both overloads end in
			// the same RmiSend call.
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_NotifyRegisterInfoComplete, ((RmiID)(3001)));
		}
		
		public bool NotifyRegisterInfoComplete(HostID[] remotes, RmiContext rmiContext, HostID p2pGroupID, int uid, string serverVersion) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(3001));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, p2pGroupID);
			Marshaler.Write(__msg, uid);
			Marshaler.Write(__msg, serverVersion);
			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyRegisterInfoComplete, ((RmiID)(3001)));
		}
		

		public bool NotifyJudgement(HostID remote, RmiContext rmiContext, int endType, int winnerCharSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(3002));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, endType);
			Marshaler.Write(__msg, winnerCharSeq);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_NotifyJudgement, ((RmiID)(3002)));
		}
		
		public bool NotifyJudgement(HostID[] remotes, RmiContext rmiContext, int endType, int winnerCharSeq) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(3002));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, endType);
			Marshaler.Write(__msg, winnerCharSeq);
			return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyJudgement, ((RmiID)(3002)));
		}
		

		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
