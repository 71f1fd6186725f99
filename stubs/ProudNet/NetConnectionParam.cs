// Stands in for ProudNet's NetConnectionParam (Nettention.Proud): where NetClient.Connect goes.
namespace Nettention.Proud
{
    public class NetConnectionParam
    {
        public string serverIP;
        public ushort serverPort;
        public Guid protocolVersion;
    }
}
