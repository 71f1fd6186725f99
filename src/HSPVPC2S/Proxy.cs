/*
 * Sends client requests to the PVP server. Each method writes an RmiID from 2001 to 2005, then its
 * arguments in parameter order through ProudNet's Marshaler, and passes the message to the
 * inherited RmiSend. Each request has a single-host form, which wraps its target in a one-element
 * array, and an array form with the same body. GetRmiIDList returns Common.RmiIDList, which lists
 * exactly the five IDs written here.
 */
using Nettention.Proud;

namespace HSPVPC2S
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// Names passed to RmiSend beside the numeric IDs. Only the numbers are written into the
		/// message body below.
		/// </summary>
		private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_RequestJudgement = "RequestJudgement";
		private const string RmiName_RequestDecreaseHP = "RequestDecreaseHP";
		private const string RmiName_RequestDecreaseLife = "RequestDecreaseLife";
		private const string RmiName_RequestFinishMatch = "RequestFinishMatch";

		private const string RmiName_First = RmiName_RequestRegisterInfo;

		public Proxy() 
		{
		}

		/// <summary>
		/// Message 2001 writes seven fields: three ints, two strings (serviceAddress, zenvalorID),
		/// then two more ints. Because the strings sit in the middle, a reader must consume them in
		/// place to reach userSeq and matchingPoint.
		/// </summary>
		public bool RequestRegisterInfo(HostID remote, RmiContext rmiContext, int charSeq, int targetSeq, int maxHp, string serviceAddress, string zenvalorID, int userSeq, int matchingPoint) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2001));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, charSeq);
			Marshaler.Write(__msg, targetSeq);
			Marshaler.Write(__msg, maxHp);
			Marshaler.Write(__msg, serviceAddress);
			Marshaler.Write(__msg, zenvalorID);
			Marshaler.Write(__msg, userSeq);
			Marshaler.Write(__msg, matchingPoint);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RequestRegisterInfo, ((RmiID)(2001)));
		}
		
		public bool RequestRegisterInfo(HostID[] remotes, RmiContext rmiContext, int charSeq, int targetSeq, int maxHp, string serviceAddress, string zenvalorID, int userSeq, int matchingPoint) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2001));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, charSeq);
			Marshaler.Write(__msg, targetSeq);
			Marshaler.Write(__msg, maxHp);
			Marshaler.Write(__msg, serviceAddress);
			Marshaler.Write(__msg, zenvalorID);
			Marshaler.Write(__msg, userSeq);
			Marshaler.Write(__msg, matchingPoint);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestRegisterInfo, ((RmiID)(2001)));
		}
		

		/// <summary>
		/// Message 2002 writes uid and then endType, two ints.
		/// </summary>
		public bool RequestJudgement(HostID remote, RmiContext rmiContext, int uid, int endType) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2002));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			Marshaler.Write(__msg, endType);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RequestJudgement, ((RmiID)(2002)));
		}
		
		public bool RequestJudgement(HostID[] remotes, RmiContext rmiContext, int uid, int endType) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2002));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			Marshaler.Write(__msg, endType);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestJudgement, ((RmiID)(2002)));
		}
		

		/// <summary>
		/// Message 2003 writes uid and then delta. delta is written as given, including its sign.
		/// </summary>
		public bool RequestDecreaseHP(HostID remote, RmiContext rmiContext, int uid, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2003));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			Marshaler.Write(__msg, delta);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RequestDecreaseHP, ((RmiID)(2003)));
		}
		
		public bool RequestDecreaseHP(HostID[] remotes, RmiContext rmiContext, int uid, int delta) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2003));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			Marshaler.Write(__msg, delta);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestDecreaseHP, ((RmiID)(2003)));
		}
		

		/// <summary>
		/// Message 2004 writes only uid. RequestFinishMatch (2005) has the same layout, so only the
		/// ID separates them.
		/// </summary>
		public bool RequestDecreaseLife(HostID remote, RmiContext rmiContext, int uid) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2004));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RequestDecreaseLife, ((RmiID)(2004)));
		}
		
		public bool RequestDecreaseLife(HostID[] remotes, RmiContext rmiContext, int uid) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2004));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestDecreaseLife, ((RmiID)(2004)));
		}
		

		public bool RequestFinishMatch(HostID remote, RmiContext rmiContext, int uid) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2005));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			return RmiSend(new HostID[]{remote}, rmiContext, __msg, RmiName_RequestFinishMatch, ((RmiID)(2005)));
		}
		
		public bool RequestFinishMatch(HostID[] remotes, RmiContext rmiContext, int uid) 
		{
			Message __msg = new Message();
			__msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID __rmiID = ((RmiID)(2005));
			__msg.Write(__rmiID);
			Marshaler.Write(__msg, uid);
			return RmiSend(remotes, rmiContext, __msg, RmiName_RequestFinishMatch, ((RmiID)(2005)));
		}
		

		/// <summary>
		/// Returns the static Common.RmiIDList for 2001–2005. A new request ID must also be added
		/// to that array.
		/// </summary>
		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
