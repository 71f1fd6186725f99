/*
 * Builds and sends client-to-server remote calls for channel membership, whispers and party
 * invitations over the Nettention Proud RMI layer. Each public method creates a new Message,
 * copies the packet mode from the core the proxy is attached to, writes a fixed numeric RMI ID,
 * writes the arguments in declaration order, and hands the message to RmiSend with a method name.
 * Every call has two overloads: the single-host form wraps its host in a one-element array, and
 * the other takes several hosts. The proxy must be attached to a core before any call, because
 * each method reads core.
 */
using Nettention.Proud;

namespace HSChannelC2S
{ 
	/// <summary>
	/// Call this to execute a RPC on the remote host
	/// </summary>
	internal class Proxy : RmiProxy
	{
		/// <summary>
		/// These names are passed to RmiSend alongside each RMI ID. The IDs run from 2001 to 2009
		/// in the same order as these constants.
		/// </summary>
		private const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
		private const string RmiName_RequestJoinChannel = "RequestJoinChannel";
		private const string RmiName_RequestLeaveChannel = "RequestLeaveChannel";
		private const string RmiName_RequestChangeChannel = "RequestChangeChannel";
		private const string RmiName_RequestSecret = "RequestSecret";
		private const string RmiName_RequestParty = "RequestParty";
		private const string RmiName_RequestCancelParty = "RequestCancelParty";
		private const string RmiName_RequestDenyParty = "RequestDenyParty";
		private const string RmiName_RequestFailedParty = "RequestFailedParty";

		/// <summary>
		/// This is an alias for the name of the lowest-numbered call, 2001.
		/// </summary>
		private const string RmiName_First = RmiName_RequestRegisterInfo;

		public Proxy() 
		{
		}

		/// <summary>
		/// Sends characterSeq and then characterName under ID 2001. The receiving side must read an
		/// int and then a string in that same order, or every later field would be misread.
		/// </summary>
		public bool RequestRegisterInfo(HostID remote, RmiContext rmiContext, int characterSeq, string characterName) 
		{
			Message msg = new Message();
			// The packet mode is read from the core at call time, so a change on the core affects
			// the next message built.
			msg.SimplePacketMode = core.IsSimplePacketMode();
			// The ID is written first so the receiver can choose the handler before reading any
			// arguments. The same value is passed again to RmiSend.
			RmiID rmiID = ((RmiID)(2001));
			msg.Write(rmiID);
			Marshaler.Write(msg, characterSeq);
			Marshaler.Write(msg, characterName);
			// Returns whatever RmiSend reports, and the method adds no check of its own.
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestRegisterInfo, ((RmiID)(2001)));
		}
		
		/// <summary>
		/// Builds the same payload as the single-host form, and passes the whole remotes array
		/// through to RmiSend as given.
		/// </summary>
		public bool RequestRegisterInfo(HostID[] remotes, RmiContext rmiContext, int characterSeq, string characterName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2001));
			msg.Write(rmiID);
			Marshaler.Write(msg, characterSeq);
			Marshaler.Write(msg, characterName);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestRegisterInfo, ((RmiID)(2001)));
		}
		
		
		/// <summary>
		/// Carries only ID 2002 and no arguments, so the ID alone is the whole request.
		/// </summary>
		public bool RequestJoinChannel(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2002));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestJoinChannel, ((RmiID)(2002)));
		}
		
		public bool RequestJoinChannel(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2002));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestJoinChannel, ((RmiID)(2002)));
		}
		
		/// <summary>
		/// Like the join request, this sends ID 2003 with an empty body.
		/// </summary>
		public bool RequestLeaveChannel(HostID remote, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2003));
			msg.Write(rmiID);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestLeaveChannel, ((RmiID)(2003)));
		}
		
		public bool RequestLeaveChannel(HostID[] remotes, RmiContext rmiContext) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2003));
			msg.Write(rmiID);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestLeaveChannel, ((RmiID)(2003)));
		}
		
		/// <summary>
		/// Writes one int after ID 2004, the channel value supplied by the caller.
		/// </summary>
		public bool RequestChangeChannel(HostID remote, RmiContext rmiContext, int channel) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2004));
			msg.Write(rmiID);
			Marshaler.Write(msg, channel);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestChangeChannel, ((RmiID)(2004)));
		}
		
		/// <summary>
		/// Builds the same ID 2004 message with one int, and addresses it to every host in remotes.
		/// </summary>
		public bool RequestChangeChannel(HostID[] remotes, RmiContext rmiContext, int channel) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2004));
			msg.Write(rmiID);
			Marshaler.Write(msg, channel);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestChangeChannel, ((RmiID)(2004)));
		}
		
		/// <summary>
		/// Sends a payload under ID 2005 with four fields in this order: toHostID, toName, fromName
		/// and message. The remote argument is the host that receives the packet, which can differ
		/// from the toHostID carried inside it.
		/// </summary>
		public bool RequestSecret(HostID remote, RmiContext rmiContext, HostID toHostID, string toName, string fromName, string message) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2005));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, toName);
			Marshaler.Write(msg, fromName);
			Marshaler.Write(msg, message);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestSecret, ((RmiID)(2005)));
		}
		
		public bool RequestSecret(HostID[] remotes, RmiContext rmiContext, HostID toHostID, string toName, string fromName, string message) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2005));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, toName);
			Marshaler.Write(msg, fromName);
			Marshaler.Write(msg, message);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestSecret, ((RmiID)(2005)));
		}
		
		/// <summary>
		/// Sends a payload under ID 2006 with nine fields: toHostID, fromName, characterSeq,
		/// areaCode, stageCode, isHardMode, ip, port and uid. Reordering or inserting a field here
		/// changes the wire layout, and the receiving stub must make the same change.
		/// </summary>
		public bool RequestParty(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2006));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			Marshaler.Write(msg, characterSeq);
			Marshaler.Write(msg, areaCode);
			Marshaler.Write(msg, stageCode);
			Marshaler.Write(msg, isHardMode);
			Marshaler.Write(msg, ip);
			Marshaler.Write(msg, port);
			Marshaler.Write(msg, uid);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestParty, ((RmiID)(2006)));
		}
		
		public bool RequestParty(HostID[] remotes, RmiContext rmiContext, HostID toHostID, string fromName, int characterSeq, int areaCode, int stageCode, bool isHardMode, string ip, int port, int uid) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2006));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			Marshaler.Write(msg, characterSeq);
			Marshaler.Write(msg, areaCode);
			Marshaler.Write(msg, stageCode);
			Marshaler.Write(msg, isHardMode);
			Marshaler.Write(msg, ip);
			Marshaler.Write(msg, port);
			Marshaler.Write(msg, uid);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestParty, ((RmiID)(2006)));
		}
		
		/// <summary>
		/// Sends ID 2007 with the target host and sender name. The deny request (2008) below writes
		/// the same two fields, so only the ID tells them apart on the receiving side.
		/// </summary>
		public bool RequestCancelParty(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2007));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestCancelParty, ((RmiID)(2007)));
		}
		
		public bool RequestCancelParty(HostID[] remotes, RmiContext rmiContext, HostID toHostID, string fromName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2007));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestCancelParty, ((RmiID)(2007)));
		}
		
		/// <summary>
		/// Writes the same toHostID and fromName pair as the cancel call, but under ID 2008.
		/// </summary>
		public bool RequestDenyParty(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2008));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestDenyParty, ((RmiID)(2008)));
		}
		
		public bool RequestDenyParty(HostID[] remotes, RmiContext rmiContext, HostID toHostID, string fromName) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2008));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestDenyParty, ((RmiID)(2008)));
		}
		
		/// <summary>
		/// Sends ID 2009 and adds an int type after the same target host and sender name used by
		/// cancel and deny.
		/// </summary>
		public bool RequestFailedParty(HostID remote, RmiContext rmiContext, HostID toHostID, string fromName, int type) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2009));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			Marshaler.Write(msg, type);
			return RmiSend(new HostID[]{remote}, rmiContext, msg, RmiName_RequestFailedParty, ((RmiID)(2009)));
		}
		
		/// <summary>
		/// Writes the same three fields under ID 2009 for each host in remotes.
		/// </summary>
		public bool RequestFailedParty(HostID[] remotes, RmiContext rmiContext, HostID toHostID, string fromName, int type) 
		{
			Message msg = new Message();
			msg.SimplePacketMode = core.IsSimplePacketMode();
			RmiID rmiID = ((RmiID)(2009));
			msg.Write(rmiID);
			Marshaler.Write(msg, toHostID);
			Marshaler.Write(msg, fromName);
			Marshaler.Write(msg, type);
			return RmiSend(remotes, rmiContext, msg, RmiName_RequestFailedParty, ((RmiID)(2009)));
		}
		
		

		/// <summary>
		/// Tells the RMI layer which IDs this proxy owns by returning the shared list held in
		/// Common.
		/// </summary>
		public override RmiID[] GetRmiIDList() 
		{
			return Common.RmiIDList;
		}
	}
}
