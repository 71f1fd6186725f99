using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        internal const string StartGame = "UIControlManager/UIServerList/_btnCurServer/_btnStartGame";
        private const string NameCheck = "UIControlManager/UICharacterNameCheck";

        /// <summary>
        /// Points GAME_SERVER, which the stand-in server and the client both read once, at free ports
        /// on this machine before any test touches either, so that no test meets a player run on 18080.
        /// The thread pool starts with threads enough for the client's requests, the stand-in servers'
        /// answers and the realtime connections that earlier tests' heroes leave: with the default few, a
        /// long run starves it, and every later start waits on its requests.
        /// </summary>
        [ModuleInitializer]
        internal static void UseFreePorts()
        {
            System.Threading.ThreadPool.SetMinThreads(64, 64);
            System.Threading.ThreadPool.SetMinThreads(64, 64);
            for (int port = 20000 + Environment.ProcessId % 20000; ; port += 5)
            {
                if (Enumerable.Range(port, 5).All(IsFree))
                {
                    Environment.SetEnvironmentVariable("GAME_SERVER", "127.0.0.1:" + port);
                    return;
                }
            }
        }

        /// <summary>
        /// The start: the boot object runs the intro's states (network check, logos, intro screen,
        /// asset version, version, bundle download, table load, SDK sign-in, server list) against the
        /// stand-in servers; the start button of the server list asks for the user's characters, and
        /// the one the server holds reaches the character select; starting it loads the village,
        /// whose start-up requests are answered until its menu shows with the hero in it.
        /// </summary>
        [Fact]
        public void IntroReachesTheCharacterListAndTheVillageThroughTheServer()
        {
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                Assert.Equal("Local", SingletonBase<ServerListManager>.Instance.CurSelectInfo.display_name);
                Assert.Equal(server.State.UserFor("testuser").Seq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);

                Tap(StartGame);
                Assert.True(RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.CharacterSelect, 60), "the character select did not open");

                List<Constants.LobbyCharacterInfo> heroes = SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList();
                Assert.Equal(new[] { "Aria" }, heroes.Select(h => h._Name).ToArray());

                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnStart") != null && !IsOpen(UICtnLoadingScene3.GetDefaultName()), 10), "the list shows no start button");
                Tap("UIControlManager/UICharacterSelect/_btnStart");
                Assert.True(RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not open");
                Assert.True(IsOpen(UIVillageMenu.GetDefaultName()));
                Assert.Equal("Aria", SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.name);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Creating a hero at the character select: a name left empty is refused before any
        /// request (no loading indicator, the server holds no new character); a name another hero
        /// holds comes back as ALREADY_NAME (its warning shows) and leaves the list empty and the
        /// name entry open; a free name is created on the server and listed.
        /// </summary>
        [Fact]
        public void CreationRefusesAnEmptyAndATakenName()
        {
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Taken", StartItems())))
            {
                Tap(StartGame);
                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnCreate") != null, 60), "the character select did not open");
                GameServer.State.User user = server.State.UserFor("testuser");

                Tap("UIControlManager/UICharacterSelect/_btnCreate");
                Assert.True(RunUntil(() => GameObject.Find(NameCheck + "/_btnOk") != null && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the name entry did not open");
                Tap(NameCheck + "/_btnOk");
                Assert.False(IsOpen(UILoadingIndicator.GetDefaultName()), "an empty name was sent");
                RunUntil(() => false, 1);
                Assert.Empty(user.Characters);

                TypeText(NameCheck + "/_txtName", "Taken");
                Tap(NameCheck + "/_btnOk");
                Assert.True(RunUntil(() => IsOpen(UISystemFadeOutPopUp.GetDefaultName()), 10), "no ALREADY_NAME warning");
                Assert.Empty(user.Characters);
                Assert.Equal(0, SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount());
                Assert.True(IsOpen(UICharacterNameCheck.GetDefaultName()));

                TypeText(NameCheck + "/_txtName", "Aria");
                Tap(NameCheck + "/_btnOk");
                Assert.True(RunUntil(() => SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() == 1, 10), "the new hero is not listed");
                Assert.Equal("Aria", user.Characters.Single().Name);
                Assert.Equal("Aria", SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList().Single()._Name);
            }
            EngineLoop.Reset();
        }

        internal const int Knight = (int)Constants.HeroClassCode.Knight;

        internal static IEnumerable<int> StartItems()
        {
            return new GameServer.GameData(GameServer.Cdn.FindDataPath()).StartItems(Knight);
        }

        /// <summary>
        /// Starts the stand-in server (set up by the caller) and the player's part as a new process on
        /// a clean clone would: no persistent data (PlayerPrefs, downloaded bundles), no plain-class
        /// singletons left from an earlier test; then runs the intro up to the server list (or until
        /// the given condition holds).
        /// </summary>
        internal static GameServer.Server Boot(Action<GameServer.Server> setUp, Func<bool> until = null)
        {
            EngineLoop.Reset();
            string persistent = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
            if (Directory.Exists(persistent))
            {
                Directory.Delete(persistent, true);
            }
            PlayerPrefs.DeleteAll();
            foreach (Type type in typeof(GameInfo).Assembly.GetTypes().Where(t => t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(SingletonBase<>)))
            {
                type.BaseType.GetMethod("ReleaseInstance").Invoke(null, null);
            }
            // The system popups' queue is static too: a popup an earlier test left queued would stand
            // in front of this test's.
            ((System.Collections.IList)typeof(UISystemPopUp).GetField("_gamePopupList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            GameServer.Server server = new GameServer.Server();
            try
            {
                server.Start();
                // The boss raid the server opens at its start is only the raid tests' (its notice
                // asks for raid info in the village while the others tap).
                server.State.Raid = null;
                setUp(server);
                // The users a test sets up have played the first tutorial, so their heroes start in the village.
                server.State.Users.ForEach(u => u.TutorialsDone.Add((int)HeroesHamburger.TableEnum.QuestCode.FirstQuest));
                EngineLoop.RegisterLevel("Intro", typeof(IntroMain));
                EngineLoop.RegisterLevel("Empty", null);
                EngineLoop.RegisterLevel("CharacterSelect", typeof(CharacterSelectMain));
                EngineLoop.RegisterLevel("Village", null);
                new GameObject("IntroEntry").AddComponent<IntroEntry>();
                Assert.True(RunUntil(until ?? (() => GameObject.Find(StartGame) != null), 60), "the server list did not open");
                return server;
            }
            catch
            {
                server.Dispose();
                throw;
            }
        }

        private static bool IsFree(int port)
        {
            try
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        internal static bool IsOpen(string container)
        {
            return SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(container);
        }

        internal static void Tap(string path)
        {
            Assert.True(GameObject.Find(path).GetComponent<UIControlBase>().SimulateTap(), path);
        }

        internal static void TypeText(string path, string text)
        {
            Assert.True(GameObject.Find(path).GetComponent<UITextField>().SimulateType(text), path);
        }

        /// <summary>Runs frames until done, for at most the given real seconds: downloads and sign-in run on other threads.</summary>
        internal static bool RunUntil(Func<bool> done, int seconds)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                if (done())
                {
                    return true;
                }
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(1);
            }
            return done();
        }
    }
}
