// Stands in for ProudNet's EncryptMode and CompressMode (Nettention.Proud): how a message was
// sent. The stand-in neither encrypts nor compresses, so every message carries None.
namespace Nettention.Proud
{
    public enum EncryptMode
    {
        None = 0,
    }

    public enum CompressMode
    {
        None = 0,
    }
}
