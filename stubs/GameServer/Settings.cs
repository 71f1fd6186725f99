// Stand-in for the game's servers: where they listen. One setting, GAME_SERVER (host:port, default
// 127.0.0.1:18080), the same one the client reads; the sign-in connection listens on port + 1, the
// realtime relay (PVP, party) on port + 2, the channel server on port + 3 and world chat on port + 4.
using System;

namespace GameServer
{
    public static class Settings
    {
        public static string Host { get; private set; }
        public static int HttpPort { get; private set; }
        public static int LoginPort { get { return HttpPort + 1; } }
        public static int RelayPort { get { return HttpPort + 2; } }
        public static int ChannelPort { get { return HttpPort + 3; } }
        public static int WorldChatPort { get { return HttpPort + 4; } }

        static Settings()
        {
            string value = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(value))
            {
                value = "127.0.0.1:18080";
            }
            int colon = value.LastIndexOf(':');
            Host = value.Substring(0, colon);
            HttpPort = int.Parse(value.Substring(colon + 1));
        }
    }
}
