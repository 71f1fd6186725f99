using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests
    {
        private const string Settings = "UIControlManager/UIEnvironmentSetting";

        /// <summary>
        /// The settings job from the village, on a device that saved no settings yet: the option
        /// button opens UIEnvironmentSetting with the party option the server kept from an earlier
        /// session (it comes with the login); switching duels off is sent (RequestChangeOption) and
        /// kept by the server and the user info, push alarms off and the music slider are saved on
        /// close, so the screen opened again shows them; character change, once confirmed, goes back
        /// to the character select with the hero listed.
        /// </summary>
        [Fact]
        public void OptionsAreKeptAndCharacterChangeGoesBackToTheList()
        {
            using (GameServer.Server server = StartTests.Boot(KeptOptions))
            {
                SocialTests.EnterVillage();
                GameServer.State.User user = server.State.UserFor("testuser");

                UIEnvironmentSetting ui = Open();
                Assert.Equal(new[] { 1, 0 }, new[] { ui._PvpEnable, ui._PartyEnable });
                // The two-way rows in the order the screen makes them: duel, party, simplify, alarm, push alarm.
                UIBtnEnvironmentSettingTwoBtn[] rows = ui.GetComponentsInChildren<UIBtnEnvironmentSettingTwoBtn>();
                Assert.True(rows[0].transform.Find("_imgBg/_btnOff").GetComponent<UIButton>().SimulateTap());
                Assert.True(StartTests.RunUntil(() => user.PvpEnable == 0 && SingletonBase<GameInfo>.Instance._userInfo._PvpEnable == 0, 10), "the duel option was not kept");
                Assert.True(rows[4].transform.Find("_imgBg/_btnOff").GetComponent<UIButton>().SimulateTap());
                // On a device whose numbers take a decimal comma, the saved list still reads back.
                System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                Assert.True(Slider(ui, 0).SimulateDrag(0.25f));
                StartTests.Tap(Settings + "/_btnOutBg/_btnClose");
                Assert.True(StartTests.RunUntil(() => !StartTests.IsOpen(UIEnvironmentSetting.GetDefaultName()), 5), "the settings did not close");

                ui = Open();
                Assert.Equal(new[] { 0, 0, 0 }, new[] { ui._PvpEnable, ui._PartyEnable, ui._PushAlarm });
                Assert.Equal(0.25f, Slider(ui, 0).Value);
                System.Globalization.CultureInfo.CurrentCulture = culture;
                Assert.Equal(0, user.PartyEnable);

                StartTests.Tap(Settings + "/_btnOutBg/_btnInBg/_btnCharacterChange");
                StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnStart") != null, 60), "the character select did not open");
                Assert.Equal(new[] { "Aria" }, SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterList().Select(h => h._Name).ToArray());
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Log-out from the settings, once confirmed, goes back to the intro, which leaves none of the
        /// hero's quests; the next start reaches the village again.
        /// </summary>
        [Fact]
        public void LogOutGoesBackToTheIntroAndTheNextStartToTheVillage()
        {
            using (GameServer.Server server = StartTests.Boot(KeptOptions))
            {
                SocialTests.EnterVillage();
                Open();
                StartTests.Tap(Settings + "/_btnOutBg/_btnInBg/_btnLogout");
                StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(StartTests.StartGame) != null, 60), "the intro did not reach the server list again");
                Assert.Empty(SingletonGameObjectBase<QuestManager>.Instance.GetComponentsInChildren<RenewalQuest>());
                SocialTests.EnterVillage();
                Assert.False(Application.isQuitting);
            }
            EngineLoop.Reset();
        }

        /// <summary>The user's hero, and party invitations switched off in an earlier session.</summary>
        private static void KeptOptions(GameServer.Server server)
        {
            GameServer.State.User user = server.State.UserFor("testuser");
            server.State.AddCharacter(user, StartTests.Knight, "Aria", StartTests.StartItems());
            user.PartyEnable = 0;
        }

        private static UIEnvironmentSetting Open()
        {
            StartTests.Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnOption");
            Assert.True(StartTests.RunUntil(() => GameObject.Find(Settings + "/_btnOutBg/_btnInBg/UIBtnEnvironmentSettingThreeBtn(Clone)") != null, 5), "the settings did not open");
            EngineLoop.Frame();
            return GameObject.Find(Settings).GetComponent<UIEnvironmentSetting>();
        }

        private static UISlider Slider(UIEnvironmentSetting ui, int row)
        {
            return ui.GetComponentsInChildren<UIBtnEnvironmentSettingSlider>()[row].transform.Find("_imgBg/_slider").GetComponent<UISlider>();
        }
    }
}
