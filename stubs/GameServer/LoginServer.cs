// Stand-in for the sign-in server that SdkU3dCallbackMessage.ConnectServer reaches over TCP: takes the
// user package (msg_type 1000, JSON) and answers in the layout that SdkU3dCallbackMessage.Unpack reads
// (big-endian lengths: msg_len, msg_type, state, header length, JSON header {code, username, message,
// aid}, then channel, client version, the two server list lengths and the server list).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class LoginServer
    {
        private TcpListener _listener;
        private readonly State _state;

        public LoginServer(State state)
        {
            _state = state;
        }

        public void Start()
        {
            _listener = new TcpListener(IPAddress.Parse(Settings.Host), Settings.LoginPort);
            _listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "login" }.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        Serve(client.GetStream());
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("[server] login: " + e.Message);
                    }
                }
            }
        }

        private void Serve(NetworkStream stream)
        {
            byte[] buffer = new byte[4096];
            int read = stream.Read(buffer, 0, buffer.Length);
            using JsonDocument package = JsonDocument.Parse(Encoding.UTF8.GetString(buffer, 0, read));
            string userInfo = package.RootElement.GetProperty("uinfo").GetString();
            using JsonDocument user = JsonDocument.Parse(userInfo);
            string username = user.RootElement.GetProperty("username").GetString();
            int accountId = _state.UserFor(username.Split('@')[0]).Seq;

            string header = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "code", 200 }, { "username", username }, { "message", "session-" + accountId }, { "aid", accountId },
            });
            MemoryStream body = new MemoryStream();
            WriteString(body, user.RootElement.GetProperty("login_channel").GetString() ?? string.Empty);
            WriteString(body, "1");
            WriteUInt16(body, 0);
            WriteUInt16(body, (ushort)_state.Servers.Count);
            foreach (State.ServerEntry server in _state.Servers)
            {
                WriteUInt32(body, server.Id);
                WriteUInt32(body, server.Id);
                WriteUInt16(body, 0);
                WriteUInt16(body, 0);
                WriteUInt16(body, server.IsNew ? (ushort)1 : (ushort)0);
                WriteUInt16(body, server.IsRecommend ? (ushort)1 : (ushort)0);
                WriteString(body, server.Name);
                WriteUInt16(body, 0);
                WriteUInt16(body, 0);
                WriteString(body, server.Name);
                WriteString(body, Settings.Host);
                WriteUInt32(body, (uint)Settings.HttpPort);
            }
            byte[] headerBytes = Encoding.UTF8.GetBytes(header);
            MemoryStream reply = new MemoryStream();
            WriteUInt32(reply, (uint)(12 + headerBytes.Length + body.Length));
            WriteUInt16(reply, 1000);
            WriteUInt32(reply, 0);
            WriteUInt16(reply, (ushort)headerBytes.Length);
            reply.Write(headerBytes);
            body.WriteTo(reply);
            byte[] bytes = reply.ToArray();
            stream.Write(bytes, 0, bytes.Length);
        }

        private static void WriteUInt16(Stream s, ushort v)
        {
            s.WriteByte((byte)(v >> 8));
            s.WriteByte((byte)v);
        }

        private static void WriteUInt32(Stream s, uint v)
        {
            WriteUInt16(s, (ushort)(v >> 16));
            WriteUInt16(s, (ushort)v);
        }

        private static void WriteString(Stream s, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            WriteUInt16(s, (ushort)bytes.Length);
            s.Write(bytes);
        }
    }
}
