using System;
using System.Linq;
using Nettention.Proud;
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
                Assert.Equal("A new version of the game is out. Update it from the store.", SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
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
        /// Maintenance begun after the version check: the server refuses the login with
        /// ERROR_PROBLEM_INSPECT and an empty notice; the popup shows the table's maintenance text,
        /// and its OK quits.
        /// </summary>
        [Fact]
        public void AnInspectionErrorShowsTheNoticeAndQuits()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.Errors[10001] = (int)Constants.Networks.ErrorCode.ERROR_PROBLEM_INSPECT, () => GameObject.Find(Popup + "/_btnOk") != null))
            {
                Assert.Equal("The servers are under maintenance. Please come back later.", SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
                StartTests.Tap(Popup + "/_btnOk");
                Assert.True(Application.isQuitting);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A pack download that fails (the CDN lacks the bundles' pack): the loading screen shows the
        /// network-error popup; once the CDN serves the pack, its Retry fetches it again and the intro
        /// goes on to the server list.
        /// </summary>
        [Fact]
        public void AFailedPackDownloadIsFetchedAgainOnRetry()
        {
            string pack = GameServer.Cdn.BundlePack + ".pack";
            using (GameServer.Server server = StartTests.Boot(s => s.State.Unserved.Add(pack), () => GameObject.Find(Popup + "/_btnOk") != null))
            {
                Assert.Equal(StringConstants.StringConst.WWWRtry, SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
                server.State.Unserved.Remove(pack);
                StartTests.Tap(Popup + "/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(StartTests.StartGame) != null, 60), "the intro did not go on to the server list");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A block: the server refuses the character's start (20004) with ERROR_BLOCK_CHARACTER; the
        /// character select shows the code's popup, and its OK goes back to the intro, which signs
        /// in again (the login of the first pass is over) and reaches the server list with no popup
        /// left (the retries' popups went with it); the next start reaches the character select
        /// again, the user's tutorial made anew as on a first start.
        /// </summary>
        [Fact]
        public void ABlockedCharacterGoesBackToTheIntro()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems())))
            {
                server.State.UserFor("testuser").TutorialsDone.Clear();
                server.State.Errors[20004] = (int)Constants.Networks.ErrorCode.ERROR_BLOCK_CHARACTER;
                StartTests.Tap(StartTests.StartGame);
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnStart") != null && !StartTests.IsOpen(UICtnLoadingScene3.GetDefaultName()), 60), "the list shows no start button");
                StartTests.Tap("UIControlManager/UICharacterSelect/_btnStart");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Popup + "/_btnOk") != null, 10), "no block popup");
                Assert.Equal("This character has been blocked. Returning to the title.", SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
                // The character select retries the start: each refusal queues its popup.
                StartTests.RunUntil(() => false, 2);
                StartTests.Tap(Popup + "/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(StartTests.StartGame) != null, 60), "the intro did not reach the server list again");
                Assert.Equal(SceneType.Intro, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
                Assert.False(StartTests.IsOpen(UISystemPopUp.GetDefaultName()), "the popup stays");
                // The block lifted, the next start plays the user's tutorial field.
                server.State.Errors.Remove(20004);
                StartTests.Tap(StartTests.StartGame);
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnStart") != null && !StartTests.IsOpen(UICtnLoadingScene3.GetDefaultName()), 60), "the list shows no start button");
                StartTests.Tap("UIControlManager/UICharacterSelect/_btnStart");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.TutorialField
                    && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the tutorial field did not load");
                Assert.False(Application.isQuitting);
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

        /// <summary>
        /// A failed request's report: the server refuses the login with ERROR_PROBLEM_CERTIFY; the
        /// client shows the code's popup and reports the error (10020) with the command, which the
        /// server keeps.
        /// </summary>
        [Fact]
        public void AFailedRequestIsReportedToTheServer()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.Errors[10001] = (int)Constants.Networks.ErrorCode.ERROR_PROBLEM_CERTIFY, () => GameObject.Find(Popup + "/_btnOk") != null))
            {
                Assert.Equal(StringConstants.StringConst.SensedHacking, SocialTests.Text(Popup + "/_btnMentBg/_txtMent"));
                Assert.True(StartTests.RunUntil(() => server.State.ErrorReports.Count > 0, 5), "no report reached the server");
                GameServer.State.ErrorReport report = server.State.ErrorReports.Single();
                Assert.Equal(new[] { 10020, (int)Constants.Networks.ErrorCode.ERROR_PROBLEM_CERTIFY }, new[] { report.Command, report.Code });
                Assert.StartsWith("10001, ", report.Text);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The crash and realtime reports: an exception the ExceptionHandler logged is sent when the
        /// character select opens (10022); in the village, a warning of the channel connection (a call
        /// it has no handler for) is reported as a realtime error (10021). The server keeps both with
        /// the user.
        /// </summary>
        [Fact]
        public void CrashAndRealtimeErrorsAreReportedToTheServer()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems())))
            {
                try
                {
                    throw new InvalidOperationException("boom");
                }
                catch (InvalidOperationException e)
                {
                    Debug.LogException(e);
                }
                SocialTests.EnterVillage();
                int userSeq = server.State.UserFor("testuser").Seq;
                Assert.True(StartTests.RunUntil(() => server.State.ErrorReports.Count > 0, 5), "no crash report reached the server");
                GameServer.State.ErrorReport crash = server.State.ErrorReports.Single();
                Assert.Equal(new[] { 10022, userSeq }, new[] { crash.Command, crash.UserSeq });
                Assert.Contains("boom", crash.Text);

                NetClient channel = (NetClient)typeof(ChannelNetClient).GetField("_netClient", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ChannelNetClient.Instance);
                channel.ShowNotImplementedRmiWarning("NotifyGuildMessage");
                Assert.True(StartTests.RunUntil(() => server.State.ErrorReports.Count == 2, 10), "no realtime report reached the server");
                Assert.Equal(new[] { 10021, userSeq, (int)Constants.Networks.ProudErrorCode.OnWarning }, new[] { server.State.ErrorReports[1].Command, server.State.ErrorReports[1].UserSeq, server.State.ErrorReports[1].Code });
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Push alerts: a hero short of stamina enters the village, and the time until its stamina
        /// is full is scheduled on the device (NativeManager) under STAMINA_FULL with its text; the
        /// settings' push option switched off cancels what was scheduled.
        /// </summary>
        [Fact]
        public void StaminaFullIsScheduledAndThePushOptionCancelsIt()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems()).Stamina = 10))
            {
                SocialTests.EnterVillage();
                int full = (int)PushAlertManager.eALERT_TYPE.STAMINA_FULL;
                System.Collections.Generic.Dictionary<int, System.Collections.Generic.KeyValuePair<string, float>> pushes = SingletonGameObjectBase<NativeManager>.Instance._SelfPushList;
                Assert.True(pushes.ContainsKey(full), "no stamina push was scheduled");
                Assert.Equal("Your stamina is full. Time for an adventure!", pushes[full].Key);
                Assert.True(pushes[full].Value - Time.realtimeSinceStartup > 60f);

                StartTests.Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnOption");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UIEnvironmentSetting/_btnOutBg/_btnInBg/UIBtnEnvironmentSettingThreeBtn(Clone)") != null, 5), "the settings did not open");
                EngineLoop.Frame();
                UIBtnEnvironmentSettingTwoBtn[] rows = GameObject.Find("UIControlManager/UIEnvironmentSetting").GetComponentsInChildren<UIBtnEnvironmentSettingTwoBtn>();
                Assert.True(rows[4].transform.Find("_imgBg/_btnOff").GetComponent<UIButton>().SimulateTap());
                StartTests.Tap("UIControlManager/UIEnvironmentSetting/_btnOutBg/_btnClose");
                Assert.True(StartTests.RunUntil(() => pushes.Count == 0, 5), "the push option did not cancel the pushes");
            }
            EngineLoop.Reset();
        }
    }
}
