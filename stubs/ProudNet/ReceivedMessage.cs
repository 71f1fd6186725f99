// Stands in for ProudNet's ReceivedMessage (Nettention.Proud): one message handed to the stubs,
// with the host that sent it.
namespace Nettention.Proud
{
    public class ReceivedMessage
    {
        public HostID RemoteHostID;
        /// <summary>
        /// True when a peer's message came through the server rather than from the server itself.
        /// </summary>
        public bool IsRelayed;
        public EncryptMode EncryptMode = EncryptMode.None;
        public CompressMode CompressMode = CompressMode.None;
        public Message ReadOnlyMessage;
    }
}
