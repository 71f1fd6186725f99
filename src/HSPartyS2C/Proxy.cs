/*
 * Builds and sends NotifyRegisterInfoComplete: each overload writes Common's RmiID, then
 * p2pGroupID, uid and serverVersion, and passes the message to RmiSend. The receiving Stub reads
 * these three in the same order and calls its NotifyRegisterInfoComplete delegate, whose default
 * returns false and only raises the not-implemented warning.
 */
using Nettention.Proud;


namespace HSPartyS2C
{
    internal class Proxy : RmiProxy
    {
        const string RmiName_NotifyRegisterInfoComplete = "NotifyRegisterInfoComplete";
        private const string RmiName_First = "NotifyRegisterInfoComplete";


        public bool NotifyRegisterInfoComplete(HostID remote, RmiContext rmiContext , HostID p2pGroupID, int uid, string serverVersion)
        {	
			Message Packet = new Message();
			// The packet mode is set before any Write, so every field goes into the message under
			// the core's current mode.
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.NotifyRegisterInfoComplete);
			Nettention.Proud.Marshaler.Write(Packet, p2pGroupID);
			Nettention.Proud.Marshaler.Write(Packet, uid);
			Nettention.Proud.Marshaler.Write(Packet, serverVersion);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_NotifyRegisterInfoComplete,Common.NotifyRegisterInfoComplete);
        }



        public bool NotifyRegisterInfoComplete(HostID[] remotes, RmiContext rmiContext , HostID p2pGroupID, int uid, string serverVersion)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.NotifyRegisterInfoComplete);
			Nettention.Proud.Marshaler.Write(Packet, p2pGroupID);
			Nettention.Proud.Marshaler.Write(Packet, uid);
			Nettention.Proud.Marshaler.Write(Packet, serverVersion);


            return RmiSend(remotes,rmiContext,Packet,RmiName_NotifyRegisterInfoComplete,Common.NotifyRegisterInfoComplete);
        }





        public override RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }
}
