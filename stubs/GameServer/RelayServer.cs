// Stand-in for the game's realtime servers that the ProudNet stand-in (stubs/ProudNet/NetClient.cs)
// reaches: one listener per server (the relay for PVP and party on GAME_SERVER's port + 2, the
// channel server on + 3, world chat on + 4). It speaks that file's framing: a client's HELLO gets a
// WELCOME with the host ID assigned to it; an RMI frame is handed on, with the sender's host ID, to
// each connected client it names and to each member of each P2P group it names (never back to the
// sender). Calls addressed to the server itself (HostID_Server) go to the listener's service, if it
// has one (ChannelService, WorldChatService); the service answers with RMI frames of its own and puts
// clients into P2P groups, which every member hears of through P2PJOIN and P2PLEAVE frames (one who
// joins or leaves hears of each other member too).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public class RelayServer
    {
        public const int ServerHostID = 1;
        private const byte FrameHello = 0;
        private const byte FrameWelcome = 1;
        private const byte FrameRmi = 2;
        private const byte FrameP2PJoin = 3;
        private const byte FrameP2PLeave = 4;
        private const int FirstClientHostID = 1000;

        private readonly TcpListener _listener;
        private readonly RealtimeService _service;
        private readonly object _lock = new object();
        private readonly Dictionary<int, Client> _clients = new Dictionary<int, Client>();
        private readonly Dictionary<int, List<int>> _groups = new Dictionary<int, List<int>>();
        private int _nextHostID = FirstClientHostID;

        private class Client
        {
            public int HostID;
            public NetworkStream Stream;
            public readonly object WriteLock = new object();
        }

        public RelayServer(int port, RealtimeService service)
        {
            _listener = new TcpListener(IPAddress.Parse(Settings.Host), port);
            _service = service;
            if (_service != null)
            {
                _service.Relay = this;
            }
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "relay" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_lock)
            {
                foreach (Client client in _clients.Values)
                {
                    client.Stream.Close();
                }
                _clients.Clear();
            }
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient tcp;
                try
                {
                    tcp = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(tcp)) { IsBackground = true, Name = "relay-client" }.Start();
            }
        }

        private void Serve(TcpClient tcp)
        {
            Client client = new Client { Stream = tcp.GetStream() };
            try
            {
                BinaryReader reader = new BinaryReader(client.Stream);
                while (true)
                {
                    byte[] body = reader.ReadBytes(reader.ReadInt32());
                    if (body.Length == 0)
                    {
                        continue;
                    }
                    if (body[0] == FrameHello && client.HostID == 0)
                    {
                        Welcome(client);
                    }
                    else if (body[0] == FrameRmi && client.HostID != 0)
                    {
                        Relay(client, body);
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (client.HostID != 0)
                {
                    lock (_lock)
                    {
                        _clients.Remove(client.HostID);
                        foreach (int group in _groups.Where(g => g.Value.Contains(client.HostID)).Select(g => g.Key).ToList())
                        {
                            Leave(group, client.HostID);
                        }
                    }
                    if (_service != null)
                    {
                        lock (_service)
                        {
                            _service.Left(client.HostID);
                        }
                    }
                }
                tcp.Close();
            }
        }

        private void Welcome(Client client)
        {
            lock (_lock)
            {
                client.HostID = _nextHostID++;
                _clients[client.HostID] = client;
            }
            MemoryStream frame = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(frame);
            writer.Write(FrameWelcome);
            writer.Write(client.HostID);
            writer.Write(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            Send(client, frame.ToArray());
        }

        private void Relay(Client sender, byte[] body)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(body, 1, body.Length - 1));
            int count = reader.ReadInt32();
            List<int> destinations = new List<int>();
            for (int i = 0; i < count; i++)
            {
                destinations.Add(reader.ReadInt32());
            }
            int messageStart = 1 + 4 + 4 * count;
            byte[] message = new byte[body.Length - messageStart];
            Array.Copy(body, messageStart, message, 0, message.Length);
            HashSet<int> targets = new HashSet<int>();
            lock (_lock)
            {
                foreach (int destination in destinations)
                {
                    List<int> members;
                    if (_groups.TryGetValue(destination, out members))
                    {
                        targets.UnionWith(members);
                    }
                    else if (_clients.ContainsKey(destination))
                    {
                        targets.Add(destination);
                    }
                }
            }
            targets.Remove(sender.HostID);
            foreach (int target in targets)
            {
                SendRmi(target, sender.HostID, message);
            }
            if (destinations.Contains(ServerHostID))
            {
                if (_service == null)
                {
                    return;
                }
                BinaryReader call = new BinaryReader(new MemoryStream(message));
                int rmiID = call.ReadInt32();
                lock (_service)
                {
                    _service.Call(sender.HostID, rmiID, call);
                }
            }
        }

        /// <summary>Sends an RMI message (RmiID first, then the arguments) to the host, as from the sender.</summary>
        public void SendRmi(int to, int from, byte[] message)
        {
            Client target;
            lock (_lock)
            {
                _clients.TryGetValue(to, out target);
            }
            if (target == null)
            {
                return;
            }
            MemoryStream frame = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(frame);
            writer.Write(FrameRmi);
            writer.Write(from);
            writer.Write(message);
            Send(target, frame.ToArray());
        }

        /// <summary>Puts the host into the P2P group; each member hears of each member.</summary>
        public void Join(int group, int member)
        {
            lock (_lock)
            {
                List<int> members;
                if (!_groups.TryGetValue(group, out members))
                {
                    members = new List<int>();
                    _groups[group] = members;
                }
                if (members.Contains(member))
                {
                    return;
                }
                members.Add(member);
                foreach (int other in members)
                {
                    Membership(other, FrameP2PJoin, member, group, members.Count);
                    if (other != member)
                    {
                        Membership(member, FrameP2PJoin, other, group, members.Count);
                    }
                }
            }
        }

        /// <summary>Takes the host out of the P2P group; it and the members left hear of it, and it hears of each member left.</summary>
        public void Leave(int group, int member)
        {
            lock (_lock)
            {
                List<int> members;
                if (!_groups.TryGetValue(group, out members) || !members.Remove(member))
                {
                    return;
                }
                Membership(member, FrameP2PLeave, member, group, members.Count);
                foreach (int other in members)
                {
                    Membership(other, FrameP2PLeave, member, group, members.Count);
                    Membership(member, FrameP2PLeave, other, group, members.Count);
                }
                if (members.Count == 0)
                {
                    _groups.Remove(group);
                }
            }
        }

        private void Membership(int to, byte kind, int member, int group, int count)
        {
            Client target;
            if (!_clients.TryGetValue(to, out target))
            {
                return;
            }
            MemoryStream frame = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(frame);
            writer.Write(kind);
            writer.Write(member);
            writer.Write(group);
            writer.Write(count);
            Send(target, frame.ToArray());
        }

        private static void Send(Client client, byte[] body)
        {
            lock (client.WriteLock)
            {
                try
                {
                    client.Stream.Write(BitConverter.GetBytes(body.Length), 0, 4);
                    client.Stream.Write(body, 0, body.Length);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// The game logic of one realtime server: the calls its clients address to the server, and
    /// what it answers. Arguments are in the ProudNet stand-in's Marshaler form (int32 and HostID
    /// as int32, string as int32 byte count and UTF-8, little-endian).
    /// </summary>
    public abstract class RealtimeService
    {
        public RelayServer Relay;

        public abstract void Call(int sender, int rmiID, BinaryReader arguments);

        /// <summary>The host's connection closed.</summary>
        public virtual void Left(int host)
        {
        }

        protected static string ReadString(BinaryReader reader)
        {
            return Encoding.UTF8.GetString(reader.ReadBytes(reader.ReadInt32()));
        }

        /// <summary>Sends a call of the server's own: the RmiID, then the arguments (int, bool, string, list of strings).</summary>
        protected void Answer(int to, int rmiID, params object[] arguments)
        {
            MemoryStream message = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(message);
            writer.Write(rmiID);
            foreach (object argument in arguments)
            {
                string text = argument as string;
                List<string> texts = argument as List<string>;
                if (text != null)
                {
                    WriteString(writer, text);
                }
                else if (texts != null)
                {
                    writer.Write(texts.Count);
                    texts.ForEach(t => WriteString(writer, t));
                }
                else if (argument is bool)
                {
                    writer.Write((bool)argument);
                }
                else
                {
                    writer.Write((int)argument);
                }
            }
            Relay.SendRmi(to, RelayServer.ServerHostID, message.ToArray());
        }

        private static void WriteString(BinaryWriter writer, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            writer.Write(bytes.Length);
            writer.Write(bytes);
        }

        protected void NotAnswered(int rmiID)
        {
            Console.WriteLine("[server] " + GetType().Name + ": call " + rmiID + " has no stand-in answer");
        }
    }
}
