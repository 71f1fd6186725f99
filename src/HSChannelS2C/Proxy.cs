/*
 * Serializes server-to-client notifications into Proud messages and hands them to the RmiProxy
 * base for sending. Every method follows the same path: create a Message, copy the simple-packet
 * setting from core, write a numeric RmiID, marshal the arguments in parameter order, then call
 * RmiSend with the targets, the context, the message, a name constant and the same ID. Each
 * notification has two overloads, one for a single HostID and one for a HostID array, and they
 * write identical bytes. The nine notifications use consecutive IDs 3001 through 3009.
 */
using Nettention.Proud;

namespace HSChannelS2C {
/// <summary>
/// Stateless beyond what RmiProxy holds, so each call builds and sends its own Message and nothing
/// carries over between calls.
/// </summary>
internal class Proxy : RmiProxy
{
    /// <summary>
    /// Each name constant is passed to RmiSend next to its numeric ID, and both overloads of a
    /// notification share one constant.
    /// </summary>
    private const string RmiName_NotifyRegisterInfo = "NotifyRegisterInfo";
    private const string RmiName_NotifyJoinChannel = "NotifyJoinChannel";
    private const string RmiName_NotifyChangeChannel = "NotifyChangeChannel";
    private const string RmiName_NotifySecretResult = "NotifySecretResult";
    private const string RmiName_NotifySecretMessage = "NotifySecretMessage";
    private const string RmiName_NotifyParty = "NotifyParty";
    private const string RmiName_NotifyCancelParty = "NotifyCancelParty";
    private const string RmiName_NotifyDenyParty = "NotifyDenyParty";
    private const string RmiName_NotifyFailedParty = "NotifyFailedParty";
    /// <summary>
    /// Aliases the first name in the block, which is the one paired with 3001, the lowest ID this
    /// class writes.
    /// </summary>
    private const string RmiName_First = RmiName_NotifyRegisterInfo;

    /// <summary>
    /// The single-target overload wraps remote in a one-element array, so it reaches the same
    /// RmiSend call shape as the array overload.
    /// </summary>
    public bool NotifyRegisterInfo(
        HostID remote,
        RmiContext rmiContext,
        HostID registerHostID , string serverVersion )
    { 
        Message __msg = new Message();
        // The flag is read from core each time a message is built, so a change to core's setting
        // affects only messages built after it.
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        // The ID is written before any argument, so it leads the payload and the fields follow it
        // in the order of the Write calls below.
        RmiID __msg_rmiID = (RmiID)(3001);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, registerHostID);
		Nettention.Proud.Marshaler.Write(__msg, serverVersion);
        // The ID goes to RmiSend a second time as a parameter, apart from the copy already inside
        // the message, so the two literals must stay equal when either is edited.
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifyRegisterInfo, (RmiID)3001);
    }
		    
    /// <summary>
    /// One message is built and the same bytes are passed for every HostID in remotes, so all
    /// targets receive an identical payload.
    /// </summary>
    public bool NotifyRegisterInfo(
		HostID[] remotes,
        RmiContext rmiContext,
        HostID registerHostID , string serverVersion  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3001);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, registerHostID);
		Nettention.Proud.Marshaler.Write(__msg, serverVersion);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyRegisterInfo, (RmiID)3001);
    }

    /// <summary>
    /// Writes channel, groupID and error in that order after ID 3002; the layout is purely the
    /// sequence of Write calls, so reordering them changes what a reader gets at each position.
    /// </summary>
    public bool NotifyJoinChannel(
        HostID remote,
        RmiContext rmiContext,
        int channel , HostID groupID , int error )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3002);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, channel);
		Nettention.Proud.Marshaler.Write(__msg, groupID);
		Nettention.Proud.Marshaler.Write(__msg, error);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifyJoinChannel, (RmiID)3002);
    }
		    
    public bool NotifyJoinChannel(
		HostID[] remotes,
        RmiContext rmiContext,
        int channel , HostID groupID , int error  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3002);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, channel);
		Nettention.Proud.Marshaler.Write(__msg, groupID);
		Nettention.Proud.Marshaler.Write(__msg, error);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyJoinChannel, (RmiID)3002);
    }

    /// <summary>
    /// Has the same three-field layout as NotifyJoinChannel, so the ID 3003 is the only thing in
    /// the bytes that tells the two apart.
    /// </summary>
    public bool NotifyChangeChannel(
        HostID remote,
        RmiContext rmiContext,
        int channel , HostID groupID , int error )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3003);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, channel);
		Nettention.Proud.Marshaler.Write(__msg, groupID);
		Nettention.Proud.Marshaler.Write(__msg, error);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifyChangeChannel, (RmiID)3003);
    }
		    
    /// <summary>
    /// Mirrors the single-target NotifyChangeChannel line for line except that remotes is passed
    /// straight through.
    /// </summary>
    public bool NotifyChangeChannel(
		HostID[] remotes,
        RmiContext rmiContext,
        int channel , HostID groupID , int error  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3003);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, channel);
		Nettention.Proud.Marshaler.Write(__msg, groupID);
		Nettention.Proud.Marshaler.Write(__msg, error);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyChangeChannel, (RmiID)3003);
    }
		
    /// <summary>
    /// Writes toHostID, toName and error after ID 3004; the HostID, string and int come out in the
    /// same order as the parameters.
    /// </summary>
    public bool NotifySecretResult(
        HostID remote,
        RmiContext rmiContext,
        HostID toHostID , string toName , int error )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3004);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, toHostID);
		Nettention.Proud.Marshaler.Write(__msg, toName);
		Nettention.Proud.Marshaler.Write(__msg, error);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifySecretResult, (RmiID)3004);
    }
		    
    public bool NotifySecretResult(
		HostID[] remotes,
        RmiContext rmiContext,
        HostID toHostID , string toName , int error  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3004);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, toHostID);
		Nettention.Proud.Marshaler.Write(__msg, toName);
		Nettention.Proud.Marshaler.Write(__msg, error);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifySecretResult, (RmiID)3004);
    }

    /// <summary>
    /// fromName and message are both strings, so passing them in swapped order still compiles and
    /// writes them swapped, with nothing in the bytes to show it.
    /// </summary>
    public bool NotifySecretMessage(
        HostID remote,
        RmiContext rmiContext,
        HostID fromHostID , string fromName , string message )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3005);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromHostID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
		Nettention.Proud.Marshaler.Write(__msg, message);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifySecretMessage, (RmiID)3005);
    }
		    
    public bool NotifySecretMessage(
		HostID[] remotes,
        RmiContext rmiContext,
        HostID fromHostID , string fromName , string message  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3005);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromHostID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
		Nettention.Proud.Marshaler.Write(__msg, message);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifySecretMessage, (RmiID)3005);
    }
		
    /// <summary>
    /// Carries the longest payload here: after ID 3006 it writes nine fields, fromHostID, fromName,
    /// characterSeq, areaCode, stageCode, isHardMode, ip, port and uid, in exactly that order.
    /// </summary>
    public bool NotifyParty(
        HostID remote,
        RmiContext rmiContext,
        HostID fromHostID , string fromName , int characterSeq , int areaCode , int stageCode , bool isHardMode , string ip , int port , int uid )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3006);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromHostID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
		Nettention.Proud.Marshaler.Write(__msg, characterSeq);
		Nettention.Proud.Marshaler.Write(__msg, areaCode);
		Nettention.Proud.Marshaler.Write(__msg, stageCode);
		Nettention.Proud.Marshaler.Write(__msg, isHardMode);
		Nettention.Proud.Marshaler.Write(__msg, ip);
		Nettention.Proud.Marshaler.Write(__msg, port);
		Nettention.Proud.Marshaler.Write(__msg, uid);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifyParty, (RmiID)3006);
    }
		    
    /// <summary>
    /// The array form writes the same nine fields in the same order, so the single-target and array
    /// overloads must be edited together.
    /// </summary>
    public bool NotifyParty(
		HostID[] remotes,
        RmiContext rmiContext,
        HostID fromHostID , string fromName , int characterSeq , int areaCode , int stageCode , bool isHardMode , string ip , int port , int uid  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3006);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromHostID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
		Nettention.Proud.Marshaler.Write(__msg, characterSeq);
		Nettention.Proud.Marshaler.Write(__msg, areaCode);
		Nettention.Proud.Marshaler.Write(__msg, stageCode);
		Nettention.Proud.Marshaler.Write(__msg, isHardMode);
		Nettention.Proud.Marshaler.Write(__msg, ip);
		Nettention.Proud.Marshaler.Write(__msg, port);
		Nettention.Proud.Marshaler.Write(__msg, uid);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyParty, (RmiID)3006);
    }

    /// <summary>
    /// NotifyCancelParty and NotifyDenyParty both carry only fromName; only their IDs, 3007 and
    /// 3008, set them apart.
    /// </summary>
    public bool NotifyCancelParty(
        HostID remote,
        RmiContext rmiContext,
        string fromName )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3007);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifyCancelParty, (RmiID)3007);
    }
		    
    public bool NotifyCancelParty(
		HostID[] remotes,
        RmiContext rmiContext,
        string fromName  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3007);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyCancelParty, (RmiID)3007);
    }

    /// <summary>
    /// Same one-string layout as NotifyCancelParty under ID 3008.
    /// </summary>
    public bool NotifyDenyParty(
        HostID remote,
        RmiContext rmiContext,
        string fromName )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3008);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifyDenyParty, (RmiID)3008);
    }
		    
    public bool NotifyDenyParty(
		HostID[] remotes,
        RmiContext rmiContext,
        string fromName  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3008);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyDenyParty, (RmiID)3008);
    }

    /// <summary>
    /// Trace: NotifyFailedParty(remote, ctx, "x", 2) yields a message holding ID 3009, then the
    /// string "x", then the int 2, sent to the one-element array {remote}.
    /// </summary>
    public bool NotifyFailedParty(
        HostID remote,
        RmiContext rmiContext,
        string fromName , int type )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3009);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
		Nettention.Proud.Marshaler.Write(__msg, type);
        return RmiSend(new HostID[1]{remote}, rmiContext, __msg, RmiName_NotifyFailedParty, (RmiID)3009);
    }
		    
    /// <summary>
    /// Builds the same ID, string and int sequence as the single-target form and sends it to each
    /// entry of remotes.
    /// </summary>
    public bool NotifyFailedParty(
		HostID[] remotes,
        RmiContext rmiContext,
        string fromName , int type  )
    { 
        Message __msg = new Message();
        __msg.SimplePacketMode = (core.IsSimplePacketMode());
        RmiID __msg_rmiID = (RmiID)(3009);
        __msg.Write(__msg_rmiID);
		Nettention.Proud.Marshaler.Write(__msg, fromName);
		Nettention.Proud.Marshaler.Write(__msg, type);
        return RmiSend(remotes, rmiContext, __msg, RmiName_NotifyFailedParty, (RmiID)3009);
    }
		
	/// <summary>
	/// Returns the list held in Common instead of building one here, so IDs added to the methods
	/// above are listed only if Common lists them too.
	/// </summary>
	public override RmiID[] GetRmiIDList()
	{
		return Common.RmiIDList;
	}
}
}
