/*
 * ThumbnailLoader is run against a real HTTP server on the loopback address, and BlessManager
 * against a blessing list built in the test. The server picks a free port, serves on a background
 * thread, and counts thumbnail requests so the test can prove downloads are shared. The thumbnail
 * test steps engine frames until every callback has arrived, up to a limit of 20.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The rules of the managers of mgr3's share that the jobs rest on.
    /// </summary>
    public class ManagerRuleTests
    {
        /// <summary>
        /// A local web server for the thumbnails: /thumb.png answers bytes, any other path 404. It
        /// counts the requests for the thumbnail.
        /// </summary>
        private sealed class ThumbnailServer : System.IDisposable
        {
            /// <summary>
            /// The listener answers only the one prefix built from the probed port.
            /// </summary>
            private readonly HttpListener _listener = new HttpListener();
            private int _thumbRequests;

            public string Prefix { get; }

            public int ThumbRequests
            {
                // Volatile.Read pairs with the Interlocked.Increment on the server thread, so the
                // test thread reads the current count.
                get { return Volatile.Read(ref _thumbRequests); }
            }

            public ThumbnailServer()
            {
                // Port 0 lets the system pick a free port. The probe is stopped again so
                // HttpListener can take that port.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Prefix = "http://127.0.0.1:" + port + "/";
                _listener.Prefixes.Add(Prefix);
                _listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                // GetContext throws once Dispose stops the listener, and the catch below then ends
                // the thread.
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (System.Exception)
                    {
                        return;
                    }
                    if (context.Request.Url.AbsolutePath == "/thumb.png")
                    {
                        Interlocked.Increment(ref _thumbRequests);
                        // The test checks only that a texture is kept, never its pixels.
                        byte[] body = { 1, 2, 3, 4 };
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    // Close sends the response, including the 404 status set for an unknown path.
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                _listener.Stop();
                _listener.Close();
            }
        }

        [Fact]
        public void ThumbnailIsFetchedOnceAndEveryWaitingCallerIsCalledBackAlsoWhenItFails()
        {
            UnityEngine.EngineLoop.Reset();
            using (ThumbnailServer server = new ThumbnailServer())
            {
                ThumbnailLoader loader = SingletonGameObjectBase<ThumbnailLoader>.Instance;
                string path = server.Prefix + "thumb.png";
                string missing = server.Prefix + "missing.png";
                int calls = 0;
                int missingCalls = 0;

                // The village menu and the event popup ask for the same image at once.
                loader.LoadThumbnail(path, () => calls++);
                // The second request asks for the path while the first download is still running.
                loader.LoadThumbnail(path, () => calls++);
                loader.LoadThumbnail(missing, () => missingCalls++);
                // The loop runs at most 20 frames and stops early once both callbacks for the
                // image and the one for the missing file have come back.
                for (int i = 0; i < 20 && (calls < 2 || missingCalls < 1); i++)
                {
                    UnityEngine.EngineLoop.Frame();
                }

                Assert.Equal(2, calls);
                // Two callers but one server hit: the second request joined the download already
                // running.
                Assert.Equal(1, server.ThumbRequests);
                Assert.True(loader.IsExistThumbnail(path));
                Assert.NotNull(loader.GetThumbnail(path));

                // A failed download still answers its caller, which then finds no texture.
                Assert.Equal(1, missingCalls);
                Assert.False(loader.IsExistThumbnail(missing));
                Assert.Null(loader.GetThumbnail(missing));

                // A kept thumbnail answers at once, without another download.
                loader.LoadThumbnail(path, () => calls++);
                // The count rises without any frame, because a kept thumbnail calls back right
                // inside LoadThumbnail.
                Assert.Equal(3, calls);
                Assert.Equal(1, server.ThumbRequests);
            }
        }

        [Fact]
        public void FishingRodBlessingsMergeIntoTheBestRodWithTheirValuesAdded()
        {
            UnityEngine.EngineLoop.Reset();
            BlessManager manager = SingletonGameObjectBase<BlessManager>.Instance;
            // The fishing reads the merged rod: its code picks the rod's grade (330220001, 330220002).
            manager.SetBlessList(new System.Collections.Generic.List<BlessInfo>
            {
                new BlessInfo(1, 330220001, 10f, 600),
                new BlessInfo(2, 330110001, 3f, 600),
                new BlessInfo(3, 330220002, 5f, 1200),
            });

            BlessInfo rod = manager.GetBlessInfo(BlessInfo.BlessType.FishingRod);
            Assert.Equal(330220002, rod._BuffCode);
            // The rod blessings 330220001 (value 10, 600) and 330220002 (value 5, 1200) merge. The
            // merged rod keeps the higher code, adds the values to 10 + 5 = 15, and has rest time
            // 1200. Blessing 2 is not merged into the rod.
            Assert.Equal(15f, rod._BuffValue);
            Assert.Equal(1200, rod._RestTime);
            Assert.Null(manager.GetBlessInfo(BlessInfo.BlessType.FishingXp));

            // Deleting blessing 3 by its id leaves only the rod blessing 330220001.
            manager.DelBlesses(new System.Collections.Generic.List<int> { 3 });
            Assert.Equal(330220001, manager.GetBlessInfo(BlessInfo.BlessType.FishingRod)._BuffCode);
        }
    }
}
