// Stands in for ProudNet's Guid (Nettention.Proud): the protocol version a client names on connect,
// written as "{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,...}}".
namespace Nettention.Proud
{
    public class Guid
    {
        private readonly string _text;

        public Guid(string text)
        {
            _text = text;
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
