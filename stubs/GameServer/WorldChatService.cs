// Stand-in for the game's world chat server, the calls of HSWorldChatC2S's proxy
// (WorldChatNetClient's C2S) and the answers HSWorldChatS2C's stub reads: RegisterInfo (2001) gets
// NotifyRegisterInfoComplete (3001: the server version) and puts the client among those who hear
// the world; a megaphone line (Megaphone, 2002: name, text) goes to every one of them, the sender
// too, as NotifyMegaphone (3002: the names and the texts, one each); a GM message (GMMessage, 2006:
// text) goes to every one of them as NotifyGMMessage (3006). Nothing in the game client sends 2006:
// it comes from an operator's client of the world chat server.
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class WorldChatService : RealtimeService
    {
        private const int RegisterInfo = 2001;
        private const int Megaphone = 2002;
        private const int GMMessage = 2006;
        private const int NotifyRegisterInfoComplete = 3001;
        private const int NotifyMegaphone = 3002;
        private const int NotifyGMMessage = 3006;
        private const string ServerVersion = "1";

        private readonly List<int> _registered = new List<int>();

        public override void Call(int sender, int rmiID, BinaryReader arguments)
        {
            switch (rmiID)
            {
                case RegisterInfo:
                    if (!_registered.Contains(sender))
                    {
                        _registered.Add(sender);
                    }
                    Answer(sender, NotifyRegisterInfoComplete, ServerVersion);
                    break;
                case Megaphone:
                    List<string> names = new List<string> { ReadString(arguments) };
                    List<string> texts = new List<string> { ReadString(arguments) };
                    _registered.ForEach(host => Answer(host, NotifyMegaphone, names, texts));
                    break;
                case GMMessage:
                    string text = ReadString(arguments);
                    _registered.ForEach(host => Answer(host, NotifyGMMessage, text));
                    break;
                default:
                    NotAnswered(rmiID);
                    break;
            }
        }

        public override void Left(int host)
        {
            _registered.Remove(host);
        }
    }
}
