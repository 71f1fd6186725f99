/*
 * Exercises the RMI layer the game uses against EchoServer, a small in-process TCP server that
 * speaks the same length-prefixed framing as the game's NetClient: it welcomes each client with a
 * host ID and, unless built with echo off, sends every RMI back as a call from the server. Tests
 * either build a NetClient by hand, attach generated proxies and stubs, join through Join and poll
 * it with Pump, or go through TestRealtimeNet, whose callbacks fire only while RunFrames drives
 * EngineLoop.Frame. The reflection test pairs each generated Proxy with its Stub, fills arguments
 * from Sample and captures what the handler receives through a delegate compiled by Recorder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Nettention.Proud;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test owns its EchoServer in a using block, so the listener and its client sockets are
    /// closed when the test ends, even after a failed assert.
    /// </summary>
    public class ProudNetTests
    {
        /// <summary>
        /// The PVP join: PVPNetManager sends RequestRegisterInfo to the server; the call crosses the
        /// wire as the stand-in frames it, comes back from the server, and the stub's handler gets the
        /// same values - past an S2C stub attached first, as the managers attach them.
        /// </summary>
        [Fact]
        public void RegisterCallCrossesTheWireAndReachesItsHandler()
        {
            // Every client that joins this server is welcomed with host ID 7.
            using (EchoServer server = new EchoServer(7))
            {
                NetClient client = new NetClient();
                HSPVPC2S.Proxy proxy = new HSPVPC2S.Proxy();
                HSPVPS2C.Stub s2c = new HSPVPS2C.Stub();
                HSPVPC2S.Stub c2s = new HSPVPC2S.Stub();
                client.AttachProxy(proxy);
                // An S2C stub that claimed the echoed RMI ID would take the message first, leaving
                // got null.
                client.AttachStub(s2c);
                client.AttachStub(c2s);
                List<ErrorInfo> errors = new List<ErrorInfo>();
                // Errors and warnings share one list, so the Assert.Empty below catches either.
                client.ErrorHandler = errors.Add;
                client.WarningHandler = errors.Add;
                object[] got = null;
                c2s.RequestRegisterInfo = (remote, rmi, charSeq, targetSeq, maxHp, address, zenvalorID, userSeq, point) =>
                {
                    // The RmiContext is left out of the record; remote is kept to check that the
                    // call came from the server.
                    got = new object[] { remote, charSeq, targetSeq, maxHp, address, zenvalorID, userSeq, point };
                    return true;
                };

                Join(client, server.Port);
                Assert.Equal((HostID)7, client.LocalHostID);

                RmiContext reliable = RmiContext.ReliableSend.Clone();
                // With loopback off, the only way back is the server's echo, so the handler firing
                // proves the bytes crossed the socket both ways.
                reliable.enableLoopback = false;
                // The non-ASCII character checks the string encoding round trip, and -1 checks a
                // negative int.
                Assert.True(proxy.RequestRegisterInfo(HostID.HostID_Server, reliable, 12, -1, 3400, "127.0.0.1:18080", "zen-ü", 99, 1500));
                Pump(client, () => got != null);

                // The server saw a single destination, the server itself.
                Assert.Equal(new[] { HostID.HostID_Server }, server.LastDestinations);
                Assert.Equal(new object[] { HostID.HostID_Server, 12, -1, 3400, "127.0.0.1:18080", "zen-ü", 99, 1500 }, got);
                Assert.Empty(errors);
                client.Dispose();
            }
        }

        /// <summary>
        /// Every generated folder that is built: each proxy call, sent to the own host with loopback,
        /// reaches the stub's handler of the same name with the same values and nothing left over. A
        /// proxy that writes its arguments in another order or form than its stub reads them fails.
        /// </summary>
        [Fact]
        public void EveryProxyCallReachesItsStubWithTheSameValues()
        {
            using (EchoServer server = new EchoServer(21))
            {
                int checkedCalls = 0;
                // Proxies are visited ordered by namespace, so failures always appear in the same
                // order.
                foreach (Type proxyType in GeneratedTypes("Proxy"))
                {
                    // A namespace without a Stub has nothing to receive the call and is skipped.
                    Type stubType = proxyType.Assembly.GetType(proxyType.Namespace + ".Stub");
                    if (stubType == null)
                    {
                        continue;
                    }
                    // A fresh client per namespace, so only this namespace's stub is attached when
                    // its calls loop back.
                    NetClient client = new NetClient();
                    RmiProxy proxy = (RmiProxy)Activator.CreateInstance(proxyType);
                    RmiStub stub = (RmiStub)Activator.CreateInstance(stubType);
                    client.AttachProxy(proxy);
                    client.AttachStub(stub);
                    List<string> errors = new List<string>();
                    client.ErrorHandler = e => errors.Add(e.ToString());
                    Join(client, server.Port);

                    // DeclaredOnly leaves out members inherited from RmiProxy.
                    foreach (MethodInfo call in proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] ps = call.GetParameters();
                        FieldInfo handler = stubType.GetField(call.Name);
                        // Only methods shaped like an RMI call, a HostID and a context followed by
                        // the arguments, that have a handler field of the same name on the stub
                        // are checked.
                        if (ps.Length < 2 || ps[0].ParameterType != typeof(HostID) || handler == null)
                        {
                            continue;
                        }
                        object[] args = new object[ps.Length];
                        // The target is the client's own LocalHostID, set by the server's welcome.
                        args[0] = client.LocalHostID;
                        RmiContext loopback = RmiContext.ReliableSend.Clone();
                        loopback.enableLoopback = true;
                        args[1] = loopback;
                        bool known = true;
                        for (int i = 2; i < ps.Length; i++)
                        {
                            // The argument position is the seed, so arguments of the same type
                            // differ: an int at position 3 becomes 1003, so a proxy and stub that
                            // swap two int parameters fail the comparison.
                            args[i] = Sample(ps[i].ParameterType, i);
                            known &= args[i] != null;
                        }
                        // A parameter type Sample has no value for leaves the method untested
                        // rather than failed.
                        if (!known)
                        {
                            continue;
                        }
                        object[] got = null;
                        // The handler fields have the stub's own delegate types, so Recorder
                        // compiles a delegate of exactly that type.
                        handler.SetValue(stub, Recorder(handler.FieldType, values => got = values));
                        Assert.True((bool)call.Invoke(proxy, args), proxyType.Namespace + "." + call.Name);
                        // The test expects a looped-back call to be handled on the very next
                        // FrameMove.
                        client.FrameMove();
                        Assert.True(got != null, proxyType.Namespace + "." + call.Name + " did not reach its handler");
                        Assert.Equal(client.LocalHostID, got[0]);
                        // Position 1, the RmiContext, is not compared; every sent argument from
                        // position 2 on must come back equal.
                        for (int i = 2; i < args.Length; i++)
                        {
                            Assert.Equal(args[i], got[i]);
                        }
                        checkedCalls++;
                    }
                    Assert.Empty(errors);
                    client.Dispose();
                }
                // The lower bound makes the test fail if reflection finds too few generated calls,
                // rather than pass with nothing checked.
                Assert.True(checkedCalls >= 16);
            }
        }

        /// <summary>
        /// One connection hands each message to the first attached stub that knows its RMI ID, so
        /// the folders one manager attaches to one NetClient must not share an ID.
        /// </summary>
        [Fact]
        public void FoldersOnOneConnectionShareNoRmiID()
        {
            // The HSWorldChat row has no C2C namespace.
            string[][] connections =
            {
                new[] { "HSChannelC2S", "HSChannelS2C", "HSChannelC2C" },
                new[] { "HSPartyC2S", "HSPartyS2C", "HSPartyC2C" },
                new[] { "HSPVPC2S", "HSPVPS2C", "HSPVPC2C" },
                new[] { "HSWorldChatC2S", "HSWorldChatS2C" },
            };
            Assembly game = typeof(HSPVPC2S.Proxy).Assembly;
            foreach (string[] folders in connections)
            {
                Dictionary<RmiID, string> owners = new Dictionary<RmiID, string>();
                foreach (string folder in folders)
                {
                    // A name not found in the assembly is skipped.
                    Type common = game.GetType(folder + ".Common");
                    if (common == null)
                    {
                        continue;
                    }
                    // RmiIDList is a static field, hence the null target.
                    RmiID[] ids = (RmiID[])common.GetField("RmiIDList").GetValue(null);
                    // IDs must be distinct within one namespace too.
                    Assert.Equal(ids.Length, ids.Distinct().Count());
                    foreach (RmiID id in ids)
                    {
                        string other;
                        // A clash names both namespaces and the numeric ID.
                        Assert.False(owners.TryGetValue(id, out other), folder + " and " + other + " both use " + (int)id);
                        owners[id] = folder;
                    }
                }
            }
        }

        /// <summary>
        /// The realtime managers' join (RealtimeNetManager.Connect): the caller's callback hears true
        /// once the server welcomes the client, and false when nothing answers at the address.
        /// </summary>
        [Fact]
        public void RealtimeJoinTellsTheCallerWhetherTheServerAnswered()
        {
            // Clears frame-loop state left by earlier tests, so only this test's callbacks run on
            // the frames below.
            EngineLoop.Reset();
            using (EchoServer server = new EchoServer(9))
            {
                TestRealtimeNet net = TestRealtimeNet.Instance;
                List<bool> results = new List<bool>();
                // Connect returns true for starting the attempt even when the server will refuse,
                // as the second half shows; the outcome comes through the callback.
                Assert.True(net.Connect("127.0.0.1", (ushort)server.Port, ok => results.Add(ok)));
                RunFrames(() => results.Count > 0);
                Assert.Equal(new[] { true }, results);
                // The same result also reached OnJoinServerComplete.
                Assert.Equal(new[] { true }, net.Joins);
                Assert.Equal((HostID)9, net.Client.LocalHostID);
                // Ends this connection before the refused case below.
                net.Release();
            }

            // Binding port 0 and stopping at once yields a port with no listener, so the connect
            // there is refused.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            TestRealtimeNet refused = TestRealtimeNet.Instance;
            List<bool> answers = new List<bool>();
            Assert.True(refused.Connect("127.0.0.1", (ushort)port, ok => answers.Add(ok)));
            RunFrames(() => answers.Count > 0);
            Assert.Equal(new[] { false }, answers);
            // A refused join leaves the client without a server connection.
            Assert.False(refused.Client.HasServerConnection());
        }

        /// <summary>
        /// A server that drops the connection reaches the manager's OnLeaveServer on the frame loop,
        /// and the client no longer counts as connected.
        /// </summary>
        [Fact]
        public void ServerDropReachesOnLeaveServer()
        {
            EngineLoop.Reset();
            using (EchoServer server = new EchoServer(4))
            {
                TestRealtimeNet net = TestRealtimeNet.Instance;
                bool joined = false;
                net.Connect("127.0.0.1", (ushort)server.Port, ok => joined = ok);
                RunFrames(() => joined);
                // Closes the server's side of every socket.
                server.DropAll();
                RunFrames(() => net.Leaves > 0);
                // Exactly one leave is reported, not one for each frame after the drop.
                Assert.Equal(1, net.Leaves);
                Assert.False(net.Client.HasServerConnection());
            }
        }

        /// <summary>
        /// Channel chat (ChannelNetClient.RequestChannelChat): sent to the channel group with the
        /// loopback context, the sender's own line comes back to its own stub; sent without
        /// loopback it only goes out to the server.
        /// </summary>
        [Fact]
        public void OwnChatLineComesBackOnlyWithLoopback()
        {
            // With echo off the server only records frames, so any line that comes back must have
            // come by loopback.
            using (EchoServer server = new EchoServer(12, false))
            {
                NetClient client = new NetClient();
                HSChannelC2C.Proxy proxy = new HSChannelC2C.Proxy();
                HSChannelC2C.Stub stub = new HSChannelC2C.Stub();
                client.AttachProxy(proxy);
                client.AttachStub(stub);
                List<string> lines = new List<string>();
                stub.ChannelChat = (remote, rmi, name, msg) =>
                {
                    lines.Add(remote + " " + name + ": " + msg);
                    return true;
                };
                HostID joinedGroup = HostID.HostID_None;
                client.P2PMemberJoinHandler = (member, group, count, field) => joinedGroup = group;
                Join(client, server.Port);
                // Announces host 12, the client's own ID, as member of group 500, and the pump
                // waits until P2PMemberJoinHandler reports that group.
                server.SendMemberJoin((HostID)12, (HostID)500, 1);
                Pump(client, () => joinedGroup == (HostID)500);

                RmiContext loopback = RmiContext.ReliableSend.Clone();
                loopback.enableLoopback = true;
                RmiContext reliable = RmiContext.ReliableSend.Clone();
                reliable.enableLoopback = false;
                Assert.True(proxy.ChannelChat((HostID)500, loopback, "me", "hello"));
                Assert.True(proxy.ChannelChat((HostID)500, reliable, "me", "quiet"));
                // Waiting until the server has both frames shows the quiet line went out; the
                // extra FrameMove then gives any pending loopback delivery its turn.
                Pump(client, () => server.Received >= 2);
                client.FrameMove();

                // Only the loopback line arrives, from the sender's own host 12; "quiet" never
                // appears.
                Assert.Equal(new[] { "12 me: hello" }, lines);
                // Only the last frame's destinations are kept, so this shows the quiet line was
                // sent to the group.
                Assert.Equal(new[] { (HostID)500 }, server.LastDestinations);
                client.Dispose();
            }
        }

        /// <summary>
        /// Matches concrete RmiProxy subclasses with the given simple name and a namespace, in
        /// namespace order.
        /// </summary>
        private static IEnumerable<Type> GeneratedTypes(string name)
        {
            return typeof(HSPVPC2S.Proxy).Assembly.GetTypes()
                .Where(t => t.Name == name && t.Namespace != null && typeof(RmiProxy).IsAssignableFrom(t) && !t.IsAbstract)
                .OrderBy(t => t.Namespace);
        }

        /// <summary>
        /// Gives a value that depends on the argument position for each type it covers, or null for
        /// any other type, which makes the caller skip that method. The long starts above the int
        /// range, so cutting it to 32 bits would show; bool alternates with position; the lists
        /// hold a negative number and an empty string.
        /// </summary>
        private static object Sample(Type type, int seed)
        {
            if (type == typeof(int)) return 1000 + seed;
            if (type == typeof(ushort)) return (ushort)(40000 + seed);
            if (type == typeof(long)) return 5000000000L + seed;
            if (type == typeof(float)) return 1.5f * seed;
            if (type == typeof(bool)) return seed % 2 == 0;
            if (type == typeof(string)) return "text-" + seed;
            if (type == typeof(HostID)) return (HostID)(300 + seed);
            if (type == typeof(List<int>)) return new List<int> { seed, -seed, 7 };
            if (type == typeof(List<string>)) return new List<string> { "a" + seed, string.Empty };
            if (type == typeof(UnityEngine.Vector3)) return new UnityEngine.Vector3(seed, -0.25f * seed, 3f);
            return null;
        }

        /// <summary>
        /// A handler of the stub's delegate type that records its arguments and returns true.
        /// </summary>
        private static Delegate Recorder(Type delegateType, Action<object[]> record)
        {
            // The parameters copy the delegate's Invoke signature, names included, so the compiled
            // lambda has exactly the stub field's type.
            ParameterExpression[] ps = delegateType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            // Every argument is boxed into one object array in parameter order, so got[i] lines up
            // with args[i].
            Expression values = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
            // A block takes the value of its last expression, so the handler records the
            // arguments, then returns true.
            Expression body = Expression.Block(Expression.Invoke(Expression.Constant(record), values), Expression.Constant(true));
            return Expression.Lambda(delegateType, body, ps).Compile();
        }

        /// <summary>
        /// Connects to the local server and polls until the join completes, failing after five
        /// seconds.
        /// </summary>
        private static void Join(NetClient client, int port)
        {
            bool joined = false;
            // A join that ends in any other error type leaves joined false, so Pump times out
            // instead of returning early.
            client.JoinServerCompleteHandler = (info, reply) => joined = info.errorType == ErrorType.Ok;
            NetConnectionParam param = new NetConnectionParam();
            param.serverIP = "127.0.0.1";
            param.serverPort = (ushort)port;
            param.protocolVersion = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");
            Assert.True(client.Connect(param));
            Pump(client, () => joined);
            Assert.True(client.HasServerConnection());
        }

        /// <summary>
        /// Drives EngineLoop frames until done holds or five seconds pass; it never calls
        /// FrameMove, so it serves clients that a manager polls on the frame loop.
        /// </summary>
        private static void RunFrames(Func<bool> done)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(5);
            while (!done() && DateTime.UtcNow < until)
            {
                EngineLoop.Frame();
                Thread.Sleep(5);
            }
            // done is checked once more, so a timeout fails with "timed out".
            Assert.True(done(), "timed out");
        }

        /// <summary>
        /// Polls a hand-built NetClient directly, for tests that do not go through a manager.
        /// </summary>
        private static void Pump(NetClient client, Func<bool> done)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(5);
            while (!done() && DateTime.UtcNow < until)
            {
                client.FrameMove();
                Thread.Sleep(5);
            }
            Assert.True(done(), "timed out");
        }

        /// <summary>
        /// A server in the stand-in's framing (NetClient.cs): welcomes each client with a HostID and
        /// sends each RMI it gets back to its sender, as a call from the server.
        /// </summary>
        private sealed class EchoServer : IDisposable
        {
            /// <summary>
            /// Port 0 lets the system choose a free port; Port reads it back once the listener has
            /// started.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            /// <summary>
            /// Locked because Accept adds clients on its own thread while SendMemberJoin and
            /// DropAll walk the list.
            /// </summary>
            private readonly List<TcpClient> _clients = new List<TcpClient>();
            private readonly int _hostID;
            private readonly bool _echo;
            /// <summary>
            /// Each client is served on its own thread, so the count goes up through Interlocked.
            /// </summary>
            private int _received;

            /// <summary>
            /// With echo off the server sends nothing back after the welcome, except the
            /// member-join frames a test asks for.
            /// </summary>
            public EchoServer(int hostID, bool echo = true)
            {
                _hostID = hostID;
                _echo = echo;
                _listener.Start();
                // AcceptTcpClient blocks, so accepting runs on a background thread that does not
                // keep the process alive.
                Thread accept = new Thread(Accept);
                accept.IsBackground = true;
                accept.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
            }

            /// <summary>
            /// Replaced by every RMI frame received, so it holds only the latest frame's
            /// destinations.
            /// </summary>
            public HostID[] LastDestinations { get; private set; }

            public int Received
            {
                get { return _received; }
            }

            /// <summary>
            /// Tells every client that member joined the P2P group (frame kind 3).
            /// </summary>
            public void SendMemberJoin(HostID member, HostID group, int count)
            {
                lock (_clients)
                {
                    foreach (TcpClient tcp in _clients)
                    {
                        BinaryWriter writer = new BinaryWriter(tcp.GetStream());
                        // Body length 13 = 1 kind byte + 4 for member + 4 for group + 4 for count,
                        // little-endian as BinaryWriter writes them.
                        writer.Write(13);
                        writer.Write((byte)3);
                        writer.Write((int)member);
                        writer.Write((int)group);
                        writer.Write(count);
                    }
                }
            }

            public void DropAll()
            {
                lock (_clients)
                {
                    // Closing the sockets makes each Serve loop's next read throw, which ends that
                    // thread.
                    _clients.ForEach(c => c.Close());
                }
            }

            public void Dispose()
            {
                // Stopping the listener makes AcceptTcpClient throw, which ends the accept thread
                // through its empty catch.
                _listener.Stop();
                DropAll();
            }

            private void Accept()
            {
                try
                {
                    while (true)
                    {
                        TcpClient tcp = _listener.AcceptTcpClient();
                        lock (_clients)
                        {
                            _clients.Add(tcp);
                        }
                        // One thread per client, so a read blocked on one connection never stalls
                        // another.
                        Thread serve = new Thread(() => Serve(tcp));
                        serve.IsBackground = true;
                        serve.Start();
                    }
                }
                catch (Exception)
                {
                }
            }

            private void Serve(TcpClient tcp)
            {
                try
                {
                    BinaryReader reader = new BinaryReader(tcp.GetStream());
                    BinaryWriter writer = new BinaryWriter(tcp.GetStream());
                    // Each frame is an int32 length followed by that many bytes; the first byte of
                    // the body is the frame kind, and a client's first frame must be kind 0.
                    byte[] hello = reader.ReadBytes(reader.ReadInt32());
                    // A wrong first frame throws here and is swallowed below, so the client never
                    // gets its welcome and its join times out.
                    Assert.Equal(0, hello[0]);
                    // Welcome frame: length 13 = kind 1 (1 byte) + host ID (4) + a long (8).
                    writer.Write(13);
                    writer.Write((byte)1);
                    writer.Write(_hostID);
                    writer.Write(123456L);
                    while (true)
                    {
                        byte[] body = reader.ReadBytes(reader.ReadInt32());
                        BinaryReader frame = new BinaryReader(new MemoryStream(body));
                        // Every later frame from a client must be an RMI, kind 2: a destination
                        // count, that many host IDs, then the payload.
                        Assert.Equal(2, frame.ReadByte());
                        int count = frame.ReadInt32();
                        HostID[] destinations = new HostID[count];
                        for (int i = 0; i < count; i++)
                        {
                            destinations[i] = (HostID)frame.ReadInt32();
                        }
                        // The payload is what remains after the kind (1), the count (4) and 4
                        // bytes per destination: a 30-byte body to one destination leaves 30 - 5 -
                        // 4 = 21 bytes.
                        byte[] payload = frame.ReadBytes(body.Length - 5 - 4 * count);
                        LastDestinations = destinations;
                        Interlocked.Increment(ref _received);
                        if (!_echo)
                        {
                            continue;
                        }
                        // The echo names one sender instead of a destination list, so its length
                        // is 1 + 4 + payload; the payload is passed on unchanged.
                        writer.Write(5 + payload.Length);
                        writer.Write((byte)2);
                        writer.Write((int)HostID.HostID_Server);
                        writer.Write(payload);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// The smallest realtime manager: counts what RealtimeNetManager reports to its subclass.
    /// </summary>
    public class TestRealtimeNet : RealtimeNetManager<TestRealtimeNet>
    {
        /// <summary>
        /// Public fields the tests read directly: one entry for each join result and a count of
        /// leaves.
        /// </summary>
        public List<bool> Joins = new List<bool>();
        public int Leaves;

        /// <summary>
        /// Exposes the base class's _netClient, so tests can check LocalHostID and the server
        /// connection.
        /// </summary>
        public NetClient Client
        {
            get { return _netClient; }
        }

        /// <summary>
        /// These three overrides are empty, so the manager attaches nothing and only joins and
        /// leaves.
        /// </summary>
        protected override void SetNetworkCallback()
        {
        }

        protected override void NetClientAttachProxy()
        {
        }

        protected override void NetClientAttachSub()
        {
        }

        protected override void OnJoinServerComplete(bool hasConnection)
        {
            Joins.Add(hasConnection);
        }

        protected override void OnLeaveServer()
        {
            Leaves++;
        }
    }
}
