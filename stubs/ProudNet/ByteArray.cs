// Stands in for ProudNet's ByteArray (Nettention.Proud): the custom bytes that the server's join
// reply and a P2P member join carry. The stand-in server sends none, so it is always empty.
namespace Nettention.Proud
{
    public class ByteArray
    {
        public byte[] data = new byte[0];
    }
}
