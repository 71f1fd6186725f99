using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BagTests
    {
        private const string Window = "UIControlManager/UICharacterState";
        private const string Bag = Window + "/UIBag(Clone)";
        private const string WeaponSlot = Window + "/_imgCharacterBg/_slotWeapon/UIItem(Clone)";
        private const int StartWeapon = 101010001;
        private const int SpareWeapon = 101010002;

        /// <summary>
        /// The bag from the village: the menu's character group opens the character window, which
        /// shows the start items worn in their slots and a spare weapon in the bag; the spare's
        /// tooltip wears it through the server (40003), which takes the start weapon off, and the
        /// window then shows the spare in the weapon slot and the start weapon in the bag, no longer
        /// marked worn, where it is sold.
        /// </summary>
        [Fact]
        public void TheBagWearsAnItemThroughTheServer()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                s.State.AddItem(hero, SpareWeapon, false);
            }))
            {
                SocialTests.EnterVillage();

                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/_btnBag");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Bag) != null && GameObject.Find(Bag).GetComponent<UIBag>()._itemSettingComplete, 5), "the bag did not open");
                Assert.Equal(StartTests.StartItems().OrderBy(c => c), Worn().OrderBy(c => c));
                Assert.Equal(new[] { 101020001, 101030001, 101040001 }, new[] { "SubWeapon", "Head", "Armor" }.Select(slot => GameObject.Find(Window + "/_imgCharacterBg/_slot" + slot + "/UIItem(Clone)").GetComponent<UIItem>()._item._ItemCode));
                Assert.Equal(new[] { SpareWeapon }, InBag());
                Assert.False(StartTests.IsOpen(UISystemPopUp.GetDefaultName()), "a row the window reads is missing");

                StartTests.Tap(Bag + "/_btnBagOutBg/_btnBagInBg/UIItem(Clone)/_btnItem");
                StartTests.Tap(Bag + "/UIItemTooltipRenewalMAIN/_imgBg/_bottomContainer/_btnEquip");
                Assert.True(StartTests.RunUntil(() => !StartTests.IsOpen(UIItemTooltipRenewal.GetDefaultName() + "MAIN"), 10), "the tooltip did not close");

                Assert.Equal(new[] { false, true }, new[] { StartWeapon, SpareWeapon }.Select(code => server.State.ItemsOf(hero).Single(i => i.Code == code).Wearing));
                Assert.Equal(SpareWeapon, GameObject.Find(WeaponSlot).GetComponent<UIItem>()._item._ItemCode);
                Assert.Equal(new[] { StartWeapon }, InBag());
                Assert.Null(GameObject.Find(Bag + "/_btnBagOutBg/_btnBagInBg/UIItem(Clone)/_imgEquipMark"));
                StartTests.Tap(Bag + "/_btnBagOutBg/_btnBagInBg/UIItem(Clone)/_btnItem");
                StartTests.Tap(Bag + "/UIItemTooltipRenewalMAIN/_imgBg/_bottomContainer/_btnSell");
                StartTests.Tap("UIControlManager/UICount/_btnOk");
                Assert.True(StartTests.RunUntil(() => server.State.ItemsOf(hero).All(i => i.Code != StartWeapon), 10), "the taken-off weapon was not sold");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Pictures and sounds that a table row or a code constant names come as bundles: the bag's
        /// third tab shows an option stone (its picture a key of table 11), and hero
        /// coins spent (the chat's cheat) play the coin sound (a UI sound constant); neither quits.
        /// </summary>
        [Fact]
        public void TheThirdTabAndTheCoinSoundFindTheirBundles()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddItem(s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems()), 110720001, false)))
            {
                SocialTests.EnterVillage();
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/_btnBag");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Bag) != null && GameObject.Find(Bag).GetComponent<UIBag>()._itemSettingComplete, 5), "the bag did not open");
                StartTests.Tap(Bag + "/_btnBagOutBg/_btnTab3");
                Assert.True(StartTests.RunUntil(() => InBag().Contains(110720001), 5), "the third tab shows no option stone");

                StartTests.Tap("UIControlManager/UIChatSmall/_btnChat");
                string input = "UIControlManager/UIChatLarge/UIChatLargeChannel/_middleCenterContainer/_imgInputBg/_txtFieldInput";
                StartTests.TypeText(input, "///changemoney 1 50");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value == 50, 10), "no coins");
                StartTests.TypeText(input, "///changemoney 1 10");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._HeroCoin._Value == 10, 10), "no coins spent");
                StartTests.RunUntil(() => false, 1);
                Assert.False(Application.isQuitting);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// An archer started from the list holds its bow in the left hand and the bow build's arrow
        /// in the right, in the village and on the bag's preview; its quiver (a sub weapon with no
        /// model of its own) is worn in the sub weapon slot.
        /// </summary>
        [Fact]
        public void AnArcherFromTheListHoldsItsBowInTheVillageAndTheBag()
        {
            int archer = (int)Constants.HeroClassCode.Archer;
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), archer, "Aria", new GameServer.GameData(GameServer.Cdn.FindDataPath()).StartItems(archer))))
            {
                SocialTests.EnterVillage();
                Assert.Equal(new[] { "200121", "200963" }, Hands(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform));

                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/_btnBag");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Bag) != null && GameObject.Find(Bag).GetComponent<UIBag>()._itemSettingComplete, 5), "the bag did not open");
                Assert.Equal(102020001, GameObject.Find(Window + "/_imgCharacterBg/_slotSubWeapon/UIItem(Clone)").GetComponent<UIItem>()._item._ItemCode);
                Assert.True(StartTests.RunUntil(() => GameObject.Find("HeroActorPreviewModel/heroObject/200123") != null, 5), "the preview was not built");
                Assert.Equal(new[] { "200121", "200963" }, Hands(GameObject.Find("HeroActorPreviewModel/heroObject").transform));
            }
            EngineLoop.Reset();
        }

        /// <summary>The models a hero holds in its left and right hand.</summary>
        private static string[] Hands(Transform model)
        {
            return new[] { "weapon_l", "weapon_r" }.Select(bone => GameUtil.FindTransformByName(model, bone))
                .Select(hand => string.Join(",", Enumerable.Range(0, hand.childCount).Select(i => hand.GetChild(i).name))).ToArray();
        }

        /// <summary>The codes the window's equipment slots show.</summary>
        private static int[] Worn()
        {
            return GameObject.Find(Window + "/_imgCharacterBg").GetComponentsInChildren<UIItem>()
                .Where(u => u._item != null && u._item._ItemTableInfo.IsEquipmentItem).Select(u => u._item._ItemCode).ToArray();
        }

        /// <summary>The codes the bag's page shows.</summary>
        private static int[] InBag()
        {
            return GameObject.Find(Bag + "/_btnBagOutBg/_btnBagInBg").GetComponentsInChildren<UIItem>()
                .Where(u => u._item != null).Select(u => u._item._ItemCode).ToArray();
        }
    }
}
