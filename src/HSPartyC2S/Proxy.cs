/*
 * Builds and sends the RequestRegisterInfo call. Each overload writes Common's RmiID, then five
 * ints, into a new Message and hands it to RmiSend with the call's name. The Stub in
 * common_HSPartyC2SStub.cs reads the ID first to pick its case, then reads the ints in this same
 * order, so the write order here is the wire format.
 */
using Nettention.Proud;


namespace HSPartyC2S
{
    internal class Proxy : RmiProxy
    {
        const string RmiName_RequestRegisterInfo = "RequestRegisterInfo";
        private const string RmiName_First = "RequestRegisterInfo";


        /// <summary>
        /// A single host is wrapped in a one-element array, so the result comes from the same
        /// RmiSend path that the array overload uses.
        /// </summary>
        public bool RequestRegisterInfo(HostID remote, RmiContext rmiContext , int charSeq, int heroScore, int level, int classCode, int stageCode)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestRegisterInfo);
			Nettention.Proud.Marshaler.Write(Packet, charSeq);
			Nettention.Proud.Marshaler.Write(Packet, heroScore);
			Nettention.Proud.Marshaler.Write(Packet, level);
			Nettention.Proud.Marshaler.Write(Packet, classCode);
			Nettention.Proud.Marshaler.Write(Packet, stageCode);


            return RmiSend(new HostID[]{remote},rmiContext,Packet,RmiName_RequestRegisterInfo,Common.RequestRegisterInfo);
        }



        public bool RequestRegisterInfo(HostID[] remotes, RmiContext rmiContext , int charSeq, int heroScore, int level, int classCode, int stageCode)
        {	
			Message Packet = new Message();
			Packet.SimplePacketMode = core.IsSimplePacketMode();
			Packet.Write(Common.RequestRegisterInfo);
			Nettention.Proud.Marshaler.Write(Packet, charSeq);
			Nettention.Proud.Marshaler.Write(Packet, heroScore);
			Nettention.Proud.Marshaler.Write(Packet, level);
			Nettention.Proud.Marshaler.Write(Packet, classCode);
			Nettention.Proud.Marshaler.Write(Packet, stageCode);


            return RmiSend(remotes,rmiContext,Packet,RmiName_RequestRegisterInfo,Common.RequestRegisterInfo);
        }







        public override RmiID[] GetRmiIDList()
        {
            return Common.RmiIDList;
        }
    }
}
