// Stand-in for the game's world chat server, the calls of HSWorldChatC2S's proxy
// (WorldChatNetClient's C2S) and the answers HSWorldChatS2C's stub reads: RegisterInfo (2001) gets
// NotifyRegisterInfoComplete (3001: the server version).
using System.IO;

namespace GameServer
{
    public class WorldChatService : RealtimeService
    {
        private const int RegisterInfo = 2001;
        private const int NotifyRegisterInfoComplete = 3001;
        private const string ServerVersion = "1";

        public override void Call(int sender, int rmiID, BinaryReader arguments)
        {
            if (rmiID == RegisterInfo)
            {
                Answer(sender, NotifyRegisterInfoComplete, ServerVersion);
                return;
            }
            NotAnswered(rmiID);
        }
    }
}
