using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The character select level as the program opens it: the lineup (CharacterSelectNew) picks
    /// the list or the class choice from the account's heroes, and UICharacterSelect shows it.
    /// </summary>
    public class CharacterSelectTests
    {
        /// <summary>
        /// With a hero in the two open slots, the list shows it, a free slot and the two slots for
        /// sale; tapping the free slot turns the screen
        /// to the class choice, where a second hero is made.
        /// </summary>
        [Fact]
        public void FreeSlotOfTheListOpensTheClassChoice()
        {
            EngineLoop.Reset();
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            // The tables and the knight's parts' bundles, as the download leaves them.
            foreach (string bundle in new[] { "1", "200111", "200112", "200113" })
            {
                System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, bundle + ".dat"), bundle == "1" ? "tables" : bundle);
            }
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables(null);
            SingletonBase<LobbyCharacterManager>.Instance.SetLobbyCharacter(new List<Constants.LobbyCharacterInfo>
            {
                new Constants.LobbyCharacterInfo(7, (int)Constants.HeroClassCode.Knight, "Aria", new int[] { 1, 0 }, new List<int> { 101010001, 101030001, 101040001 }, null),
            });
            SingletonBase<LobbyCharacterManager>.Instance._OpenSlotCount = 2;
            EngineLoop.RegisterLevel("CharacterSelect", typeof(CharacterSelectMain));
            Application.LoadLevel("CharacterSelect");
            EngineLoop.RunFrames(3);

            UICharacterSelect ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICharacterSelect.GetDefaultName()) as UICharacterSelect;
            UICharacterSlotRoot[] rows = ui.GetComponentsInChildren<UICharacterSlotRoot>();
            Assert.Equal(4, rows.Length);
            Assert.Equal(7, rows[0]._itemSlots[0]._charInfo._Sequence);
            Assert.True(ui.transform.Find("_btnStart").gameObject.activeSelf);

            Assert.True(rows[1].transform.Find("slot/_btn/_btnDisableBg").GetComponent<UIButton>().SimulateTap());
            EngineLoop.RunFrames(2);

            Assert.True(ui.transform.Find("_btnCreate").gameObject.activeSelf);
            Assert.False(ui.transform.Find("_btnStart").gameObject.activeSelf);
            Assert.True(ui.GetComponentsInChildren<UICharacterSlotRoot>()[0]._itemSlots[0]._slotCode > 0);
        }

        /// <summary>
        /// A slot bought at the list: with two heroes in the two open slots, the others show their
        /// slot rows' prices; one dearer than the user's gems offers the gem shop; the other is
        /// asked for (920860001) and bought (10008: the server takes its gems and opens it), and
        /// shown free, where a third hero is created.
        /// </summary>
        [Fact]
        public void ASlotIsBoughtForGemsAndTakesAThirdHero()
        {
            GameServer.State.User user = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                user = s.State.UserFor("testuser");
                user.Gem = 60;
                s.State.AddCharacter(user, StartTests.Knight, "Aria", StartTests.StartItems());
                s.State.AddCharacter(user, StartTests.Knight, "Brann", StartTests.StartItems());
            }))
            {
                StartTests.Tap(StartTests.StartGame);
                Assert.True(StartTests.RunUntil(() => Slots().Length == 4, 60), "the list shows no slots for sale");
                Assert.Equal("100", Slot(3, "_selectContainer/_txtPrice").GetComponent<SpriteText>().Text);
                Assert.True(Slot(3, "_btnDisableBg").GetComponent<UIButton>().SimulateTap());
                Assert.Equal("Not enough gems.", SocialTests.Text(Popup + "_btnMentBg/_txtMent"));
                StartTests.Tap(Popup + "_btnCancel");
                Assert.True(StartTests.RunUntil(() => !StartTests.IsOpen(UISystemPopUp.GetDefaultName()), 5), "the gem popup stays");

                Assert.True(Slot(2, "_btnDisableBg").GetComponent<UIButton>().SimulateTap());
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(Popup + "_btnMentBg/_txtMent") == "Buy a hero slot for 50 gems?", 5), "the buy is not asked");
                StartTests.Tap(Popup + "_btnOk");
                Assert.True(StartTests.RunUntil(() => user.Slots == 3 && Slot(2, "_selectContainer/_txtSlotState").GetComponent<SpriteText>().Text == "Create a hero", 10), "the slot was not bought");
                Assert.Equal(10, user.Gem);
                Assert.Equal(10, SingletonBase<GameInfo>.Instance._userInfo._Gem._Value);

                Assert.True(Slot(2, "_btnDisableBg").GetComponent<UIButton>().SimulateTap());
                StartTests.Tap("UIControlManager/UICharacterSelect/_btnCreate");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICharacterNameCheck/_txtName") != null, 10), "the name entry did not open");
                StartTests.TypeText("UIControlManager/UICharacterNameCheck/_txtName", "Cid");
                StartTests.Tap("UIControlManager/UICharacterNameCheck/_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonBase<LobbyCharacterManager>.Instance.GetLobbyCharacterCount() == 3, 10), "the third hero is not listed");
                Assert.Equal("Cid", user.Characters[2].Name);
            }
            EngineLoop.Reset();
        }

        private const string Popup = "UIControlManager/UISystemPopUp/_btnPopUpBg/";

        private static UICharacterSlotRoot[] Slots()
        {
            GameObject ui = GameObject.Find("UIControlManager/UICharacterSelect");
            return ui == null ? new UICharacterSlotRoot[0] : ui.GetComponentsInChildren<UICharacterSlotRoot>();
        }

        private static Transform Slot(int row, string child)
        {
            return Slots()[row].transform.Find("slot/_btn/" + child);
        }
    }
}
