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
using Xunit;

namespace Game.Tests
{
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
            using (EchoServer server = new EchoServer(7))
            {
                NetClient client = new NetClient();
                HSPVPC2S.Proxy proxy = new HSPVPC2S.Proxy();
                HSPVPS2C.Stub s2c = new HSPVPS2C.Stub();
                HSPVPC2S.Stub c2s = new HSPVPC2S.Stub();
                client.AttachProxy(proxy);
                client.AttachStub(s2c);
                client.AttachStub(c2s);
                List<ErrorInfo> errors = new List<ErrorInfo>();
                client.ErrorHandler = errors.Add;
                client.WarningHandler = errors.Add;
                object[] got = null;
                c2s.RequestRegisterInfo = (remote, rmi, charSeq, targetSeq, maxHp, address, zenvalorID, userSeq, point) =>
                {
                    got = new object[] { remote, charSeq, targetSeq, maxHp, address, zenvalorID, userSeq, point };
                    return true;
                };

                Join(client, server.Port);
                Assert.Equal((HostID)7, client.LocalHostID);

                RmiContext reliable = RmiContext.ReliableSend.Clone();
                reliable.enableLoopback = false;
                Assert.True(proxy.RequestRegisterInfo(HostID.HostID_Server, reliable, 12, -1, 3400, "127.0.0.1:18080", "zen-ü", 99, 1500));
                Pump(client, () => got != null);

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
                foreach (Type proxyType in GeneratedTypes("Proxy"))
                {
                    Type stubType = proxyType.Assembly.GetType(proxyType.Namespace + ".Stub");
                    if (stubType == null)
                    {
                        continue;
                    }
                    NetClient client = new NetClient();
                    RmiProxy proxy = (RmiProxy)Activator.CreateInstance(proxyType);
                    RmiStub stub = (RmiStub)Activator.CreateInstance(stubType);
                    client.AttachProxy(proxy);
                    client.AttachStub(stub);
                    List<string> errors = new List<string>();
                    client.ErrorHandler = e => errors.Add(e.ToString());
                    Join(client, server.Port);

                    foreach (MethodInfo call in proxyType.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        ParameterInfo[] ps = call.GetParameters();
                        FieldInfo handler = stubType.GetField(call.Name);
                        if (ps.Length < 2 || ps[0].ParameterType != typeof(HostID) || handler == null)
                        {
                            continue;
                        }
                        object[] args = new object[ps.Length];
                        args[0] = client.LocalHostID;
                        RmiContext loopback = RmiContext.ReliableSend.Clone();
                        loopback.enableLoopback = true;
                        args[1] = loopback;
                        bool known = true;
                        for (int i = 2; i < ps.Length; i++)
                        {
                            args[i] = Sample(ps[i].ParameterType, i);
                            known &= args[i] != null;
                        }
                        if (!known)
                        {
                            continue;
                        }
                        object[] got = null;
                        handler.SetValue(stub, Recorder(handler.FieldType, values => got = values));
                        Assert.True((bool)call.Invoke(proxy, args), proxyType.Namespace + "." + call.Name);
                        client.FrameMove();
                        Assert.True(got != null, proxyType.Namespace + "." + call.Name + " did not reach its handler");
                        Assert.Equal(client.LocalHostID, got[0]);
                        for (int i = 2; i < args.Length; i++)
                        {
                            Assert.Equal(args[i], got[i]);
                        }
                        checkedCalls++;
                    }
                    Assert.Empty(errors);
                    client.Dispose();
                }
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
            string[][] connections =
            {
                new[] { "BraveNor", "PelveTor", "RenleTraC2C" },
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
                    Type common = game.GetType(folder + ".Common");
                    if (common == null)
                    {
                        continue;
                    }
                    RmiID[] ids = (RmiID[])common.GetField("RmiIDList").GetValue(null);
                    Assert.Equal(ids.Length, ids.Distinct().Count());
                    foreach (RmiID id in ids)
                    {
                        string other;
                        Assert.False(owners.TryGetValue(id, out other), folder + " and " + other + " both use " + (int)id);
                        owners[id] = folder;
                    }
                }
            }
        }

        private static IEnumerable<Type> GeneratedTypes(string name)
        {
            return typeof(HSPVPC2S.Proxy).Assembly.GetTypes()
                .Where(t => t.Name == name && t.Namespace != null && typeof(RmiProxy).IsAssignableFrom(t) && !t.IsAbstract)
                .OrderBy(t => t.Namespace);
        }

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
            ParameterExpression[] ps = delegateType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression values = Expression.NewArrayInit(typeof(object), ps.Select(p => Expression.Convert(p, typeof(object))));
            Expression body = Expression.Block(Expression.Invoke(Expression.Constant(record), values), Expression.Constant(true));
            return Expression.Lambda(delegateType, body, ps).Compile();
        }

        private static void Join(NetClient client, int port)
        {
            bool joined = false;
            client.JoinServerCompleteHandler = (info, reply) => joined = info.errorType == ErrorType.Ok;
            NetConnectionParam param = new NetConnectionParam();
            param.serverIP = "127.0.0.1";
            param.serverPort = (ushort)port;
            param.protocolVersion = new Nettention.Proud.Guid("{0x3ab463e2,0xbf3,0x4d2f,{0xba,0x1c,0xff,0xf9,0x77,0x66,0x4b,0xf8}}");
            Assert.True(client.Connect(param));
            Pump(client, () => joined);
            Assert.True(client.HasServerConnection());
        }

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
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private readonly int _hostID;

            public EchoServer(int hostID)
            {
                _hostID = hostID;
                _listener.Start();
                Thread accept = new Thread(Accept);
                accept.IsBackground = true;
                accept.Start();
            }

            public int Port
            {
                get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
            }

            public HostID[] LastDestinations { get; private set; }

            public void Dispose()
            {
                _listener.Stop();
            }

            private void Accept()
            {
                try
                {
                    while (true)
                    {
                        TcpClient tcp = _listener.AcceptTcpClient();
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
                    byte[] hello = reader.ReadBytes(reader.ReadInt32());
                    Assert.Equal(0, hello[0]);
                    writer.Write(13);
                    writer.Write((byte)1);
                    writer.Write(_hostID);
                    writer.Write(123456L);
                    while (true)
                    {
                        byte[] body = reader.ReadBytes(reader.ReadInt32());
                        BinaryReader frame = new BinaryReader(new MemoryStream(body));
                        Assert.Equal(2, frame.ReadByte());
                        int count = frame.ReadInt32();
                        HostID[] destinations = new HostID[count];
                        for (int i = 0; i < count; i++)
                        {
                            destinations[i] = (HostID)frame.ReadInt32();
                        }
                        byte[] payload = frame.ReadBytes(body.Length - 5 - 4 * count);
                        LastDestinations = destinations;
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
}
