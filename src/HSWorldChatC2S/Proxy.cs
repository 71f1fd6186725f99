/*
 * Sends the world-chat client-to-server calls: registration, megaphone, jackpot, item-get,
 * intensify and GM message. Every method creates a Message with the core's packet mode, writes the
 * matching RmiID from Common, then writes each argument in parameter order, and passes the message
 * to RmiSend with the call's name constant. Each call has a one-host overload, which wraps the
 * host in a single-element array, and an array overload that sends the same bytes to several
 * hosts. GetRmiIDList exposes Common.RmiIDList, so the IDs written here and the list reported both
 * come from Common.
 */
using Nettention.Proud;


namespace HSWorldChatC2S
{
    internal class Proxy : RmiProxy
    {
        const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
        const string RmiName_RequestMegaphone = "RequestMegaphone";
        const string RmiName_RequestJackpot = "RequestJackpot";
        const string RmiName_RequestGetItem = "RequestGetItem";
        const string RmiName_RequestIntensify = "RequestIntensify";
        const string RmiName_RequestGMMessage = "RequestGMMessage";
        private const string RmiName_First = "RequestRegisterInfo";

        /// <summary>
        /// This call has no arguments, so the packet holds only the RmiID and the receiver learns
        /// of the request from the ID alone.
        /// </summary>
        public bool RequestRegisterInfo(HostID remote, RmiContext rmiContext )
        {	Message Packet = new Message();
			// The mode is set before any Write, so the RmiID and every argument go into the
			// message under the mode the core is using.
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			// The RmiID goes first because a receiver reads it to choose the handler and only then
			// reads the arguments.
			Packet.Write(Common.RequestRegisterInfo);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_RequestRegisterInfo,Common.RequestRegisterInfo);
        }


        public bool RequestRegisterInfo(HostID[] remotes, RmiContext rmiContext )
        {	Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestRegisterInfo);


            return RmiSend(remotes,rmiContext,Packet,RmiName_RequestRegisterInfo,Common.RequestRegisterInfo);
        }



        /// <summary>
        /// Writes name, then msg. The receiver gets no field tags, so it must read the two strings
        /// in this order.
        /// </summary>
        public bool RequestMegaphone(HostID remote, RmiContext rmiContext , string name, string msg)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestMegaphone);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, msg);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_RequestMegaphone,Common.RequestMegaphone);
        }



        public bool RequestMegaphone(HostID[] remotes, RmiContext rmiContext , string name, string msg)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestMegaphone);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, msg);


            return RmiSend(remotes,rmiContext,Packet,RmiName_RequestMegaphone,Common.RequestMegaphone);
        }



        /// <summary>
        /// Mixes two strings and two ints. The order name, place, count, type is the wire order, so
        /// swapping parameters here changes what the receiver decodes.
        /// </summary>
        public bool RequestJackpot(HostID remote, RmiContext rmiContext , string name, string place, int count, int type)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestJackpot);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, place);
			Nettention.Proud.Marshaler.Write(Packet, count);
			Nettention.Proud.Marshaler.Write(Packet, type);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_RequestJackpot,Common.RequestJackpot);
        }



        /// <summary>
        /// Builds the same bytes as the single-host RequestJackpot; only the recipient list
        /// differs.
        /// </summary>
        public bool RequestJackpot(HostID[] remotes, RmiContext rmiContext , string name, string place, int count, int type)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestJackpot);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, place);
			Nettention.Proud.Marshaler.Write(Packet, count);
			Nettention.Proud.Marshaler.Write(Packet, type);


            return RmiSend(remotes,rmiContext,Packet,RmiName_RequestJackpot,Common.RequestJackpot);
        }



        /// <summary>
        /// Writes name, itemData and place in that order. itemData travels as a plain string, so
        /// any structure inside it is left to the receiver.
        /// </summary>
        public bool RequestGetItem(HostID remote, RmiContext rmiContext , string name, string itemData, string place)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestGetItem);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, itemData);
			Nettention.Proud.Marshaler.Write(Packet, place);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_RequestGetItem,Common.RequestGetItem);
        }



        public bool RequestGetItem(HostID[] remotes, RmiContext rmiContext , string name, string itemData, string place)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestGetItem);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, itemData);
			Nettention.Proud.Marshaler.Write(Packet, place);


            return RmiSend(remotes,rmiContext,Packet,RmiName_RequestGetItem,Common.RequestGetItem);
        }



        /// <summary>
        /// Writes two strings, name then itemData, in parameter order, like the first two fields of
        /// RequestGetItem.
        /// </summary>
        public bool RequestIntensify(HostID remote, RmiContext rmiContext , string name, string itemData)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestIntensify);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, itemData);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_RequestIntensify,Common.RequestIntensify);
        }



        public bool RequestIntensify(HostID[] remotes, RmiContext rmiContext , string name, string itemData)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestIntensify);
			Nettention.Proud.Marshaler.Write(Packet, name);
			Nettention.Proud.Marshaler.Write(Packet, itemData);


            return RmiSend(remotes,rmiContext,Packet,RmiName_RequestIntensify,Common.RequestIntensify);
        }



        /// <summary>
        /// This is the only call here whose single argument is a string, so a receiver reads one
        /// string after the ID.
        /// </summary>
        public bool RequestGMMessage(HostID remote, RmiContext rmiContext , string msg)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestGMMessage);
			Nettention.Proud.Marshaler.Write(Packet, msg);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_RequestGMMessage,Common.RequestGMMessage);
        }




        /// <summary>
        /// This is the array overload of RequestGMMessage; the bool from RmiSend is returned to the
        /// caller as is.
        /// </summary>
        public bool RequestGMMessage(HostID[] remotes, RmiContext rmiContext , string msg)
        {
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestGMMessage);
			Nettention.Proud.Marshaler.Write(Packet, msg);


            return RmiSend(remotes,rmiContext,Packet,RmiName_RequestGMMessage,Common.RequestGMMessage);
        }



        /// <summary>
        /// Returns the shared static array from Common rather than a copy, so any change to that
        /// array is seen by every caller.
        /// </summary>
        public override RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }
}
