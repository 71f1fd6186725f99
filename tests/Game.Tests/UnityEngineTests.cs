/*
 * Checks the engine layer the game runs on: frame-driven object lifetime, coroutine timing, and
 * the OBTARIX.WWW request lock against a real HTTP listener on a loopback port. Every test resets
 * EngineLoop first and then steps it by hand with Frame or RunFrames, so each assertion sees a
 * known number of frames.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class UnityEngineTests
    {
        [Fact]
        public void TriggerBoxLivesItsFramesThenIsDestroyedAndSeenAsNull()
        {
            EngineLoop.Reset();
            GameObject owner = new GameObject("owner");
            ColliderSizeController.Create(owner, new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 4f), 1);
            // Create gives the owner a child named CheckCollider, which is looked up by that name.
            GameObject box = owner.transform.Find("CheckCollider").gameObject;

            EngineLoop.Frame();
            Assert.True(box != null);
            Assert.Equal(new Vector3(0f, 0f, -2f), box.transform.position);

            EngineLoop.Frame();
            // Once destroyed, the box compares equal to null and is false as a bool, though the C#
            // reference is still held.
            Assert.True(box == null);
            Assert.False(box);
            Assert.Equal(0, owner.transform.childCount);
            Assert.True(owner.GetComponent<ColliderSizeController>() == null);
        }

        [Fact]
        public void TilingCoroutineWaitsItsSecondsBetweenFrames()
        {
            EngineLoop.Reset();
            // The tiling type is fetched by name from the game's assembly and added by its Type.
            Type tiling = typeof(ColliderSizeController).Assembly.GetType("AnimateTiledTexture");
            GameObject go = new GameObject("tiles");
            Material shared = go.AddComponent<MeshRenderer>().sharedMaterial;
            go.AddComponent(tiling);

            EngineLoop.Frame();
            Assert.Equal(new Vector2(0.5f, 0f), shared.GetTextureOffset("_MainTex"));
            Assert.Equal(new Vector2(0.5f, 0.5f), shared.GetTextureScale("_MainTex"));

            // The offset holds through the next two frames and has changed, from (0.5, 0) to (0,
            // 0.5), two frames later.
            EngineLoop.RunFrames(2);
            Assert.Equal(new Vector2(0.5f, 0f), shared.GetTextureOffset("_MainTex"));

            EngineLoop.RunFrames(2);
            Assert.Equal(new Vector2(0f, 0.5f), shared.GetTextureOffset("_MainTex"));
        }
    
        [Fact]
        public void PostReachesTheServerAndTheLockOpensAfterRelease()
        {
            EngineLoop.Reset();
            int port = FreePort();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Serves one request and echoes its method and unescaped body, so the test sees
            // exactly what was sent.
            Thread server = new Thread(() =>
            {
                HttpListenerContext context = listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] reply = Encoding.UTF8.GetBytes(context.Request.HttpMethod + " " + WWW.UnEscapeURL(body));
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            server.Start();
            try
            {
                OBTARIX.WWW client = SingletonGameObjectBase<OBTARIX.WWW>.Instance;
                WWW www = client.Post("http://127.0.0.1:" + port + "/", "data", "{\"cmd\":7}");
                // A second post while the first holds the lock returns null.
                Assert.Null(client.Post("http://127.0.0.1:" + port + "/", "data", "again"));

                EngineLoop.Frame();
                Assert.True(www.isDone);
                Assert.Null(www.error);
                Assert.Equal("POST data={\"cmd\":7}", www.text);
                // After a successful reply the lock stays held until ReleaseLock, and opens one
                // frame after it.
                Assert.True(client.IsLocked());

                client.ReleaseLock();
                EngineLoop.Frame();
                Assert.False(client.IsLocked());
            }
            finally
            {
                // Join is bounded so the run cannot wait forever on a request that never came.
                server.Join(5000);
                listener.Stop();
            }
        }

        [Fact]
        public void FailedRequestGivesAnErrorAndOpensTheLock()
        {
            EngineLoop.Reset();
            OBTARIX.WWW client = SingletonGameObjectBase<OBTARIX.WWW>.Instance;
            // Nothing listens on the freed port, so the request fails; unlike a success, the lock
            // then opens without ReleaseLock.
            WWW www = client.Get("http://127.0.0.1:" + FreePort() + "/");

            EngineLoop.RunFrames(2);
            Assert.True(www.isDone);
            Assert.False(string.IsNullOrEmpty(www.error));
            Assert.False(client.IsLocked());
        }

        /// <summary>
        /// Binding to port 0 lets the system pick a free port; the probe is stopped so the test can
        /// bind that port itself.
        /// </summary>
        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
