/*
 * Drives the game's HTTP request path end to end against a local HttpListener. Each test first
 * puts a reply line for each command number into _replies, then issues a request through a
 * protocol class and pumps the engine frame loop until its callback fires. Answer runs on listener
 * callback threads: it pulls the JSON out of the posted form field, records the command number in
 * _commands and writes back the stored reply. The constructor resets the frame loop and the
 * GameInfo singleton because xUnit builds a new instance for every test, and state left by an
 * earlier test would otherwise leak in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Requests go through the protocol classes, NetworkManager and WebCommunicator to an
    /// HttpListener on 127.0.0.1 that answers each command with a line given by the test.
    /// </summary>
    public class NetworkTests : IDisposable
    {
        /// <summary>
        /// One listener per test instance; Dispose closes it, so the pending callback fails in
        /// EndGetContext and Answer returns.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();
        /// <summary>
        /// Keyed by command number; every command a test triggers needs an entry here before the
        /// request is made, or the indexer in Answer throws and no reply is written.
        /// </summary>
        private readonly Dictionary<int, string> _replies = new Dictionary<int, string>();
        /// <summary>
        /// Commands in arrival order; Answer locks the list itself because it runs on listener
        /// callback threads.
        /// </summary>
        private readonly List<int> _commands = new List<int>();

        public NetworkTests()
        {
            UnityEngine.EngineLoop.Reset();
            SingletonBase<GameInfo>.ReleaseInstance();
            // The process ID keeps parallel test processes on different ports: process 12345 gives
            // 18500 + 345 = 18845, always within 18500 to 19499.
            int port = 18500 + Environment.ProcessId % 1000;
            string address = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(address);
            _listener.Start();
            // Only one request is awaited at a time; Answer re-arms this as soon as it takes a
            // request.
            _listener.BeginGetContext(Answer, null);
            // Pointing all three addresses at this one listener routes every request kind to
            // Answer.
            WebCommunicator.SetAddress(address, address, address);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                // EndGetContext throws once the listener is closed, which ends the chain of
                // callbacks without a reply.
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(Answer, null);
            }
            catch (Exception)
            {
                return;
            }
            // The body is read as URL-encoded form fields, and only the field named by dataField
            // is kept; splitting at the first '=' keeps any '=' inside the value.
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            string data = string.Empty;
            foreach (string field in body.Split('&'))
            {
                if (field.StartsWith(Constants.Networks.WebConstant.dataField + "="))
                {
                    // Form encoding writes spaces as '+', so these are turned back before
                    // percent-decoding; if no field matches, data stays empty and the parse below
                    // throws.
                    data = Uri.UnescapeDataString(field.Substring(field.IndexOf('=') + 1).Replace('+', ' '));
                }
            }
            int command = Newtonsoft.Json.Linq.JObject.Parse(data)["Command"].ToObject<int>();
            string reply;
            lock (_commands)
            {
                _commands.Add(command);
                reply = _replies[command];
            }
            // ASCII turns any non-ASCII character in a reply into '?', so replies here keep to
            // ASCII; the newline ends the line.
            byte[] bytes = Encoding.ASCII.GetBytes(reply + "\n");
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static void RunUntil(Func<bool> done)
        {
            // At most 3000 frames with 2 ms sleeps, so at least six seconds; a timeout returns
            // quietly and the asserts that follow report it.
            for (int i = 0; i < 3000 && !done(); i++)
            {
                UnityEngine.EngineLoop.Frame();
                Thread.Sleep(2);
            }
        }

        [Fact]
        public void LoginReplyReachesUserProtocol()
        {
            _replies[(int)Constants.Networks.Protocols.User.Login] = "{\"Command\":10001,\"ReturnCode\":1,\"UserSeq\":7,\"DataField\":{\"money\":[5,100,0,0]}}";
            bool? result = null;
            ProtocolManager.Instance.userProtocol.RequestLogin("id", "password", isSuccess => result = isSuccess);
            RunUntil(() => result.HasValue);
            // ReturnCode 1 counts as success: the login handler marks GameInfo logged in and keeps
            // UserSeq 7 as the user's sequence.
            Assert.True(result);
            Assert.True(SingletonBase<GameInfo>.Instance._IsLogin);
            Assert.Equal(7, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        }

        [Fact]
        public void ReturnCodeErrorTakesTheErrorPath()
        {
            // Code 900 goes through ProtocolManager.Error, which stores the user sequence it carries.
            _replies[(int)Constants.Networks.Protocols.User.Login] = "{\"Command\":10001,\"ReturnCode\":900,\"UserSeq\":42}";
            bool? result = null;
            ProtocolManager.Instance.userProtocol.RequestLogin("id", "password", isSuccess => result = isSuccess);
            RunUntil(() => result.HasValue);
            Assert.False(result);
            Assert.False(SingletonBase<GameInfo>.Instance._IsLogin);
            Assert.Equal(42, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        }

        [Fact]
        public void AfterEventRunsOnceForEachRequestEvenWhenAnotherClassTakesTheReply()
        {
            // Training replies (11102) fall in group 1 and are handled by UserProtocol, while
            // AchievementProtocol registered the after-event.
            _replies[11102] = "{\"Command\":11102,\"ReturnCode\":1}";
            _replies[(int)Constants.Networks.Protocols.User.InformVip] = "{\"Command\":10002,\"ReturnCode\":1,\"DataField\":{}}";
            List<string> calls = new List<string>();
            ProtocolManager.Instance.achievementProtocol.RequestInfoTraining(isSuccess => calls.Add("training " + isSuccess));
            ProtocolManager.Instance.userProtocol.RequestInformVip(isSuccess => calls.Add("vip " + isSuccess));
            RunUntil(() => calls.Count >= 2);
            // Extra frames after both callbacks give a duplicated after-event the chance to show
            // up as a third entry.
            for (int i = 0; i < 20; i++)
            {
                UnityEngine.EngineLoop.Frame();
            }
            Assert.Equal(new[] { "training True", "vip True" }, calls);
            // One POST per request, in the order the requests were made.
            Assert.Equal(new[] { 11102, 10002 }, _commands);
        }
    }
}
