// Stand-in for the game's servers, all on the address GAME_SERVER names (see Settings.cs): the web
// servers and the CDN (HttpServer), the sign-in server (LoginServer) and the realtime servers
// (RelayServer: the relay for PVP and party with the ranked arena's server, the channel server, world chat), sharing one
// in-memory State. The player starts it in its own process, unless another player's servers
// already answer on GAME_SERVER (IsRunning): then it joins those.
using System;
using System.Net.Sockets;

namespace GameServer
{
    public sealed class Server : IDisposable
    {
        public readonly State State = new State();
        private readonly HttpServer _http;
        private readonly LoginServer _login;
        private readonly RelayServer _relay;
        private readonly RelayServer _channel;
        private readonly RelayServer _worldChat;

        public Server()
        {
            string dataPath = Cdn.FindDataPath();
            GameData data = new GameData(dataPath);
            _http = new HttpServer(new Commands(State, data), new Cdn(dataPath, data, State));
            _login = new LoginServer(State);
            _relay = new RelayServer(Settings.RelayPort, new PvpService(State));
            _channel = new RelayServer(Settings.ChannelPort, new ChannelService(State));
            _worldChat = new RelayServer(Settings.WorldChatPort, new WorldChatService());
        }

        /// <summary>Whether servers already answer on GAME_SERVER (another player started them).</summary>
        public static bool IsRunning()
        {
            try
            {
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(Settings.Host, Settings.HttpPort);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Start()
        {
            _http.Start();
            _login.Start();
            _relay.Start();
            _channel.Start();
            _worldChat.Start();
        }

        public void Dispose()
        {
            _http.Stop();
            _login.Stop();
            _relay.Stop();
            _channel.Stop();
            _worldChat.Stop();
        }
    }
}
