// Stand-in for the game's servers: where they listen. One setting, GAME_SERVER (host:port, default
// 127.0.0.1:18080), the same one the client reads; the sign-in connection listens on port + 1, the
// realtime relay (PVP, party) on port + 2, the channel server on port + 3 and world chat on port + 4.
// The error cases: GAME_APP_VERSION, the app version the version reply asks for (default 1.0.0);
// GAME_INSPECT, a maintenance notice (set: the version reply says the servers are under inspection);
// GAME_ERROR, "command:code" pairs split by commas, each command answered with that error code;
// GAME_WITHDRAWN, the uids (split by commas) of users who withdrew.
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

        public static string AppVersion { get; private set; }
        public static string Inspect { get; private set; }
        public static string Errors { get; private set; }
        public static string Withdrawn { get; private set; }

        static Settings()
        {
            AppVersion = Environment.GetEnvironmentVariable("GAME_APP_VERSION") ?? "1.0.0";
            Inspect = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_INSPECT")) ? null : Environment.GetEnvironmentVariable("GAME_INSPECT");
            Errors = Environment.GetEnvironmentVariable("GAME_ERROR") ?? string.Empty;
            Withdrawn = Environment.GetEnvironmentVariable("GAME_WITHDRAWN") ?? string.Empty;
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
