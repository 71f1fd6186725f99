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
        /// With a hero, the list shows it and a free slot; tapping the free slot turns the screen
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
            EngineLoop.RegisterLevel("CharacterSelect", typeof(CharacterSelectMain));
            Application.LoadLevel("CharacterSelect");
            EngineLoop.RunFrames(3);

            UICharacterSelect ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICharacterSelect.GetDefaultName()) as UICharacterSelect;
            UICharacterSlotRoot[] rows = ui.GetComponentsInChildren<UICharacterSlotRoot>();
            Assert.Equal(2, rows.Length);
            Assert.Equal(7, rows[0]._itemSlots[0]._charInfo._Sequence);
            Assert.True(ui.transform.Find("_btnStart").gameObject.activeSelf);

            Assert.True(rows[1].transform.Find("slot/_btn/_btnDisableBg").GetComponent<UIButton>().SimulateTap());
            EngineLoop.RunFrames(2);

            Assert.True(ui.transform.Find("_btnCreate").gameObject.activeSelf);
            Assert.False(ui.transform.Find("_btnStart").gameObject.activeSelf);
            Assert.True(ui.GetComponentsInChildren<UICharacterSlotRoot>()[0]._itemSlots[0]._slotCode > 0);
        }
    }
}
