// Stands in for ProudNet's RmiContext (Nettention.Proud): how a proxy call is sent (enableLoopback:
// a send that names the local host or a P2P group it is in also reaches its own stubs) and, in a
// stub, where a received call came from.
namespace Nettention.Proud
{
    public class RmiContext
    {
        public static readonly RmiContext ReliableSend = new RmiContext();
        public static readonly RmiContext UnreliableSend = new RmiContext();

        public HostID sentFrom = HostID.HostID_None;
        public bool relayed;
        public object hostTag;
        public EncryptMode encryptMode = EncryptMode.None;
        public CompressMode compressMode = CompressMode.None;
        public bool enableLoopback = true;

        public RmiContext Clone()
        {
            return (RmiContext)MemberwiseClone();
        }
    }
}
