// Stand-in for the game's realtime servers (channel, world chat, party, PVP) that the ProudNet
// stand-in (stubs/ProudNet/NetClient.cs) reaches on GAME_SERVER's port + 2. It speaks that file's
// framing: a client's HELLO gets a WELCOME with the host ID assigned to it; an RMI frame is handed
// on, with the sender's host ID, to each connected client it names (never back to the sender).
// Calls addressed to the server itself are read by no game logic here and go nowhere.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class RelayServer
    {
        private const byte FrameHello = 0;
        private const byte FrameWelcome = 1;
        private const byte FrameRmi = 2;
        private const int FirstClientHostID = 1000;

        private readonly TcpListener _listener;
        private readonly Dictionary<int, Client> _clients = new Dictionary<int, Client>();
        private int _nextHostID = FirstClientHostID;

        private class Client
        {
            public int HostID;
            public NetworkStream Stream;
            public readonly object WriteLock = new object();
        }

        public RelayServer()
        {
            _listener = new TcpListener(IPAddress.Parse(Settings.Host), Settings.RelayPort);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "relay" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            lock (_clients)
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
                lock (_clients)
                {
                    _clients.Remove(client.HostID);
                }
                tcp.Close();
            }
        }

        private void Welcome(Client client)
        {
            lock (_clients)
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
            MemoryStream frame = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(frame);
            writer.Write(FrameRmi);
            writer.Write(sender.HostID);
            writer.Write(body, messageStart, body.Length - messageStart);
            byte[] bytes = frame.ToArray();
            foreach (int destination in destinations)
            {
                Client target;
                lock (_clients)
                {
                    _clients.TryGetValue(destination, out target);
                }
                if (target != null && target != sender)
                {
                    Send(target, bytes);
                }
            }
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
}
