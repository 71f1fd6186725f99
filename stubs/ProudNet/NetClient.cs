// Stands in for ProudNet's NetClient (Nettention.Proud): one realtime connection to a server (the
// stand-in server on 127.0.0.1), with the proxies and stubs attached to it. Proxy calls go out over
// TCP; what arrives is queued by a background reader and handed to the stubs and handlers on
// FrameMove, the frame loop, as the library does.
//
// Wire framing (both ways): each frame is an int32 little-endian body length, then the body. The
// body's first byte is its kind; the numbers after it are little-endian, strings are Marshaler's
// form (int32 UTF-8 byte count, then the bytes).
//   client -> server
//     0 HELLO    string protocolVersion (the Guid text of NetConnectionParam); the first frame sent.
//     2 RMI      int32 n, n x int32 destination HostID, then the Message bytes (int32 RmiID first,
//                then the arguments as Marshaler writes them). A destination is the server
//                (HostID_Server = 1), a client, or a P2P group; the server hands the message on to
//                each client named and each member of each group named, never back to the sender.
//   server -> client
//     1 WELCOME  int32 the LocalHostID the server assigns to this client, int64 server time (ms);
//                the server's first frame. It completes the join (JoinServerCompleteHandler, Ok).
//                A server that closes the connection before it refuses the join (ConnectFailed).
//     2 RMI      int32 sender HostID (HostID_Server for the server's own calls), then the Message
//                bytes; handed to the attached stubs.
//     3 P2PJOIN  int32 member HostID, int32 group HostID, int32 member count: raises
//                P2PMemberJoinHandler. Sent to every member about every member, itself included;
//                that is how a client learns the groups it is in.
//     4 P2PLEAVE int32 member HostID, int32 group HostID, int32 member count: raises
//                P2PMemberLeaveHandler.
// Loopback: a send whose RmiContext has enableLoopback reaches this client's own stubs (with the
// sender LocalHostID) when it names LocalHostID or a group the client is in; without it, the
// client never receives its own calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Nettention.Proud
{
    public class NetClient
    {
        public delegate void JoinServerCompleteDelegate(ErrorInfo info, ByteArray replyFromServer);
        public delegate void LeaveServerDelegate(ErrorInfo errorInfo);
        public delegate void ErrorInfoDelegate(ErrorInfo errorInfo);
        public delegate void ExceptionDelegate(HostID remote, Exception e);
        public delegate void P2PMemberJoinDelegate(HostID memberHostID, HostID groupHostID, int memberCount, ByteArray customField);
        public delegate void P2PMemberLeaveDelegate(HostID memberHostID, HostID groupHostID, int memberCount);
        public delegate void ChangeP2PRelayStateDelegate(HostID remoteHostID, ErrorType reason);

        private const byte FrameHello = 0;
        private const byte FrameWelcome = 1;
        private const byte FrameRmi = 2;
        private const byte FrameP2PJoin = 3;
        private const byte FrameP2PLeave = 4;

        public JoinServerCompleteDelegate JoinServerCompleteHandler;
        public LeaveServerDelegate LeaveServerHandler;
        public ErrorInfoDelegate ErrorHandler;
        public ErrorInfoDelegate WarningHandler;
        public ErrorInfoDelegate InformationHandler;
        public ExceptionDelegate ExceptionHandler;
        public P2PMemberJoinDelegate P2PMemberJoinHandler;
        public P2PMemberLeaveDelegate P2PMemberLeaveHandler;
        public ChangeP2PRelayStateDelegate ChangeP2PRelayStateHandler;

        private readonly List<RmiProxy> _proxies = new List<RmiProxy>();
        private readonly List<RmiStub> _stubs = new List<RmiStub>();
        private readonly object _lock = new object();
        private readonly List<KeyValuePair<int, Action>> _pending = new List<KeyValuePair<int, Action>>();
        private readonly HashSet<HostID> _groups = new HashSet<HostID>();

        /// <summary>
        /// Counts connections; events queued by an earlier connection's reader are dropped.
        /// </summary>
        private int _generation;
        private TcpClient _tcp;
        private NetworkStream _stream;
        private bool _connected;
        private HostID _localHostID = HostID.HostID_None;
        private long _serverTimeOffset;
        private int _pingMs;

        public HostID LocalHostID
        {
            get { return _localHostID; }
        }

        public void AttachProxy(RmiProxy proxy)
        {
            proxy.core = this;
            _proxies.Add(proxy);
        }

        public void AttachStub(RmiStub stub)
        {
            stub.core = this;
            _stubs.Add(stub);
        }

        /// <summary>
        /// Starts connecting; true means only that the attempt began. The result comes to
        /// JoinServerCompleteHandler on a later FrameMove.
        /// </summary>
        public bool Connect(NetConnectionParam param)
        {
            if (_tcp != null)
            {
                RaiseError(new ErrorInfo(ErrorType.AlreadyConnectedHost, "already connected or connecting"));
                return false;
            }

            TcpClient tcp = new TcpClient();
            tcp.NoDelay = true;
            _tcp = tcp;
            int generation = ++_generation;
            string version = param.protocolVersion == null ? string.Empty : param.protocolVersion.ToString();
            Thread reader = new Thread(() => Run(generation, tcp, param.serverIP, param.serverPort, version));
            reader.IsBackground = true;
            reader.Name = "NetClient reader";
            reader.Start();
            return true;
        }

        public void Disconnect()
        {
            bool wasConnected = _connected;
            Close();
            if (wasConnected && LeaveServerHandler != null)
            {
                LeaveServerHandler(new ErrorInfo(ErrorType.DisconnectFromLocal, "disconnected by this client"));
            }
        }

        public void Dispose()
        {
            Close();
        }

        public bool HasServerConnection()
        {
            return _connected;
        }

        public long GetServerTimeMs()
        {
            return PreciseCurrentTime.GetTimeMs() + _serverTimeOffset;
        }

        /// <summary>
        /// The round trip measured at join; every peer is reached through the server, so it holds
        /// for any remote.
        /// </summary>
        public int GetRecentReliablePingMs(HostID remote)
        {
            return _pingMs;
        }

        /// <summary>
        /// Raises the queued events and hands the received messages to the stubs, in arrival order.
        /// </summary>
        public void FrameMove()
        {
            List<KeyValuePair<int, Action>> batch;
            lock (_lock)
            {
                batch = new List<KeyValuePair<int, Action>>(_pending);
                _pending.Clear();
            }
            for (int i = 0; i < batch.Count; i++)
            {
                if (batch[i].Key == _generation)
                {
                    batch[i].Value();
                }
            }
        }

        public bool IsSimplePacketMode()
        {
            return false;
        }

        /// <summary>
        /// Called by a stub after it read a call's arguments: a short message or bytes left over
        /// mean the two ends disagree on the call's form, which is reported to ErrorHandler.
        /// </summary>
        public void PostCheckReadMessage(Message msg, string rmiName)
        {
            if (msg.ReadFailed || msg.ReadOffset != msg.Length)
            {
                RaiseError(new ErrorInfo(ErrorType.InvalidPacketFormat, rmiName + ": read " + msg.ReadOffset + " of " + msg.Length + " bytes" + (msg.ReadFailed ? ", past the end" : string.Empty)));
            }
        }

        public void ShowNotImplementedRmiWarning(string rmiName)
        {
            RaiseWarning(new ErrorInfo(ErrorType.RMIFunctionNotImplemented, rmiName + " has no handler"));
        }

        internal void RaiseError(ErrorInfo info)
        {
            if (ErrorHandler != null)
            {
                ErrorHandler(info);
            }
        }

        internal void RaiseWarning(ErrorInfo info)
        {
            if (WarningHandler != null)
            {
                WarningHandler(info);
            }
        }

        /// <summary>
        /// Sends one marshaled call (RmiProxy.RmiSend): to the server for every destination but
        /// this client, and to the own stubs too when loopback is on and this client is named.
        /// </summary>
        internal bool Send(HostID[] remotes, RmiContext rmiContext, Message msg)
        {
            if (!_connected)
            {
                return false;
            }

            List<HostID> toServer = new List<HostID>();
            bool toSelf = false;
            for (int i = 0; i < remotes.Length; i++)
            {
                HostID remote = remotes[i];
                if (remote == _localHostID || _groups.Contains(remote))
                {
                    toSelf |= rmiContext.enableLoopback;
                }
                if (remote != _localHostID && !toServer.Contains(remote))
                {
                    toServer.Add(remote);
                }
            }

            byte[] payload = msg.ToArray();
            if (toServer.Count > 0)
            {
                MemoryStream body = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(body);
                writer.Write(FrameRmi);
                writer.Write(toServer.Count);
                for (int i = 0; i < toServer.Count; i++)
                {
                    writer.Write((int)toServer[i]);
                }
                writer.Write(payload);
                if (!WriteFrame(_stream, body.ToArray()))
                {
                    return false;
                }
            }
            if (toSelf)
            {
                HostID self = _localHostID;
                Post(_generation, () => Deliver(self, payload));
            }
            return true;
        }

        private void Close()
        {
            lock (_lock)
            {
                _generation++;
                _pending.Clear();
            }
            if (_tcp != null)
            {
                _tcp.Close();
            }
            _tcp = null;
            _stream = null;
            _connected = false;
            _localHostID = HostID.HostID_None;
            _groups.Clear();
        }

        private void Post(int generation, Action action)
        {
            lock (_lock)
            {
                _pending.Add(new KeyValuePair<int, Action>(generation, action));
            }
        }

        private void Deliver(HostID sender, byte[] payload)
        {
            ReceivedMessage received = new ReceivedMessage();
            received.RemoteHostID = sender;
            received.IsRelayed = sender != HostID.HostID_Server && sender != _localHostID;
            received.ReadOnlyMessage = new Message(payload);
            for (int i = 0; i < _stubs.Count; i++)
            {
                received.ReadOnlyMessage.ReadOffset = 0;
                try
                {
                    if (_stubs[i].ProcessReceivedMessage(received, null))
                    {
                        return;
                    }
                }
                catch (Exception e)
                {
                    if (ExceptionHandler == null)
                    {
                        throw;
                    }
                    ExceptionHandler(sender, e);
                    return;
                }
            }
        }

        /// <summary>
        /// The reader: connects, greets, then queues one event per frame until the connection ends.
        /// </summary>
        private void Run(int generation, TcpClient tcp, string ip, ushort port, string version)
        {
            NetworkStream stream;
            long helloSentAt;
            try
            {
                tcp.Connect(ip, port);
                stream = tcp.GetStream();
                lock (_lock)
                {
                    if (generation == _generation)
                    {
                        _stream = stream;
                    }
                }
                MemoryStream hello = new MemoryStream();
                hello.WriteByte(FrameHello);
                byte[] text = Encoding.UTF8.GetBytes(version);
                hello.Write(BitConverter.GetBytes(text.Length), 0, 4);
                hello.Write(text, 0, text.Length);
                helloSentAt = PreciseCurrentTime.GetTimeMs();
                if (!WriteFrame(stream, hello.ToArray()))
                {
                    throw new IOException("hello not sent");
                }
            }
            catch (Exception e)
            {
                Post(generation, () => FailJoin(ip + ":" + port + " " + e.Message));
                return;
            }

            bool welcomed = false;
            try
            {
                byte[] body;
                while ((body = ReadFrame(stream)) != null)
                {
                    BinaryReader reader = new BinaryReader(new MemoryStream(body));
                    byte kind = reader.ReadByte();
                    if (kind == FrameWelcome)
                    {
                        HostID host = (HostID)reader.ReadInt32();
                        long serverTime = reader.ReadInt64();
                        long now = PreciseCurrentTime.GetTimeMs();
                        welcomed = true;
                        Post(generation, () => Welcome(host, serverTime, now, (int)(now - helloSentAt)));
                    }
                    else if (kind == FrameRmi)
                    {
                        HostID sender = (HostID)reader.ReadInt32();
                        byte[] payload = reader.ReadBytes(body.Length - 5);
                        Post(generation, () => Deliver(sender, payload));
                    }
                    else if (kind == FrameP2PJoin || kind == FrameP2PLeave)
                    {
                        HostID member = (HostID)reader.ReadInt32();
                        HostID group = (HostID)reader.ReadInt32();
                        int count = reader.ReadInt32();
                        bool join = kind == FrameP2PJoin;
                        Post(generation, () => MemberChange(join, member, group, count));
                    }
                }
            }
            catch (Exception)
            {
            }

            if (welcomed)
            {
                Post(generation, LoseServer);
            }
            else
            {
                Post(generation, () => FailJoin("the server closed the connection before the join"));
            }
        }

        private void Welcome(HostID host, long serverTime, long receivedAt, int pingMs)
        {
            _localHostID = host;
            _connected = true;
            _pingMs = pingMs;
            _serverTimeOffset = serverTime + pingMs / 2 - receivedAt;
            if (JoinServerCompleteHandler != null)
            {
                JoinServerCompleteHandler(new ErrorInfo(ErrorType.Ok, string.Empty), new ByteArray());
            }
        }

        private void FailJoin(string reason)
        {
            Close();
            if (JoinServerCompleteHandler != null)
            {
                JoinServerCompleteHandler(new ErrorInfo(ErrorType.ConnectFailed, reason), new ByteArray());
            }
        }

        private void LoseServer()
        {
            Close();
            if (LeaveServerHandler != null)
            {
                LeaveServerHandler(new ErrorInfo(ErrorType.DisconnectFromRemote, "the server closed the connection"));
            }
        }

        private void MemberChange(bool join, HostID member, HostID group, int count)
        {
            if (member == _localHostID)
            {
                if (join)
                {
                    _groups.Add(group);
                }
                else
                {
                    _groups.Remove(group);
                }
            }
            if (join && P2PMemberJoinHandler != null)
            {
                P2PMemberJoinHandler(member, group, count, new ByteArray());
            }
            else if (!join && P2PMemberLeaveHandler != null)
            {
                P2PMemberLeaveHandler(member, group, count);
            }
        }

        private bool WriteFrame(NetworkStream stream, byte[] body)
        {
            if (stream == null)
            {
                return false;
            }
            byte[] frame = new byte[4 + body.Length];
            BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
            body.CopyTo(frame, 4);
            try
            {
                lock (stream)
                {
                    stream.Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static byte[] ReadFrame(NetworkStream stream)
        {
            byte[] head = ReadExactly(stream, 4);
            if (head == null)
            {
                return null;
            }
            int length = BitConverter.ToInt32(head, 0);
            return length <= 0 ? null : ReadExactly(stream, length);
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int got = stream.Read(buffer, read, count - read);
                if (got <= 0)
                {
                    return null;
                }
                read += got;
            }
            return buffer;
        }
    }
}
