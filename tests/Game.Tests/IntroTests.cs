using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class IntroTests
    {
        private const string Popup = "UIControlManager/UISystemPopUp/_btnPopUpBg";

        /// <summary>
        /// The version check: the servers ask for another app version than the build's, so the
        /// intro stops on the update popup before any download; its OK opens the store address of
        /// the version reply, and the intro goes no further.
        /// </summary>
        [Fact]
        public void AnOtherAppVersionIsSentToTheStore()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AppVersion = "2.0.0", () => GameObject.Find(Popup + "/_btnOk") != null))
            {
                Assert.Equal("A new version of the game is out. Update it from the store.", GameObject.Find(Popup + "/_btnMentBg/_txtMent").GetComponent<SpriteText>().Text);
                StartTests.Tap(Popup + "/_btnOk");
                Assert.Equal("market://details?id=game.client", Application.openedURL);
                StartTests.RunUntil(() => false, 1);
                Assert.False(SingletonGameObjectBase<OBTARIX.DataTable>.Instance.IsLoadedData);
                Assert.Null(GameObject.Find(StartTests.StartGame));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Maintenance: the version reply says the servers are under inspection, so the intro
        /// shows the server's notice before any download, and its OK quits the application.
        /// </summary>
        [Fact]
        public void MaintenanceShowsTheNoticeAndQuits()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.Inspect = "Back at ten.", () => GameObject.Find(Popup + "/_btnOk") != null))
            {
                Assert.Equal("Back at ten.", SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
                StartTests.Tap(Popup + "/_btnOk");
                Assert.True(Application.isQuitting);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A block: the server refuses the character's start (20004) with ERROR_BLOCK_CHARACTER; the
        /// character select shows the code's popup, and its OK goes back to the intro, which signs
        /// in again (the login of the first pass is over) and reaches the server list.
        /// </summary>
        [Fact]
        public void ABlockedCharacterGoesBackToTheIntro()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems())))
            {
                server.State.Errors[20004] = (int)Constants.Networks.ErrorCode.ERROR_BLOCK_CHARACTER;
                StartTests.Tap(StartTests.StartGame);
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnStart") != null && !StartTests.IsOpen(UICtnLoadingScene3.GetDefaultName()), 60), "the list shows no start button");
                StartTests.Tap("UIControlManager/UICharacterSelect/_btnStart");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Popup + "/_btnOk") != null, 10), "no block popup");
                Assert.Equal("This character has been blocked. Returning to the title.", SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
                StartTests.Tap(Popup + "/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(StartTests.StartGame) != null, 60), "the intro did not reach the server list again");
                Assert.Equal(SceneType.Intro, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The account centre on the intro logs out through the SDK: the intro starts again and
        /// signs in with a new session up to the server list.
        /// </summary>
        [Fact]
        public void TheAccountCentreLogsOutAndTheIntroSignsInAgain()
        {
            using (GameServer.Server server = StartTests.Boot(s => { }))
            {
                string session = NtUniSdk.Unity3d.SdkU3d.getPropStr("SESSION");
                StartTests.Tap("UIControlManager/UIIntroMain/_btnAccountCenter");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(StartTests.StartGame) == null, 5), "the intro did not start again");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(StartTests.StartGame) != null, 60), "the intro did not reach the server list again");
                Assert.NotEqual(session, NtUniSdk.Unity3d.SdkU3d.getPropStr("SESSION"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A withdrawn user signs in: the login is refused (900) and the popup offers to cancel the
        /// withdrawal; OK cancels it on the server (10011) and logs in again, and the intro goes on
        /// to the server list.
        /// </summary>
        [Fact]
        public void AWithdrawalIsCancelledAtTheNextSignIn()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.UserFor("testuser").Withdrawn = true, () => GameObject.Find(Popup + "/_btnOk") != null))
            {
                Assert.Equal("Your account is waiting for deletion. Cancel the deletion?", SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
                StartTests.Tap(Popup + "/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(StartTests.StartGame) != null, 60), "the server list did not open");
                Assert.False(server.State.UserFor("testuser").Withdrawn);
            }
            EngineLoop.Reset();
        }
    }
}
