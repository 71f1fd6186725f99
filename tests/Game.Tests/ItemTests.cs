using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.SocialTests;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class ItemTests
    {
        private const string Window = "UIControlManager/UICharacterState";
        private const string Bag = Window + "/UIBag(Clone)";
        private const string FirstItem = Bag + "/_btnBagOutBg/_btnBagInBg/UIItem(Clone)/_btnItem";
        private const string Tooltip = Bag + "/UIItemTooltipRenewalMAIN/_imgBg/_bottomContainer/";
        private const int Potion = 140110001;
        private const int Stone = 140310001;
        private const int EvolveStone = 110300001;
        private const string WeaponSlot = Window + "/_imgCharacterBg/_slotWeapon/UIItem(Clone)/_btnItem";
        private const string Upgrade = Window + "/UIBtnUpgradePopup(Clone)/_btnBg/_btInBg/";

        /// <summary>Opens the bag from the village menu's character group.</summary>
        internal static void OpenBag()
        {
            EnterVillage();
            Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
            Tap("UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/_btnBag");
            Assert.True(RunUntil(() => GameObject.Find(Bag) != null && GameObject.Find(Bag).GetComponent<UIBag>()._itemSettingComplete, 5), "the bag did not open");
        }

        private static bool Idle()
        {
            return !IsOpen(UILoadingIndicator.GetDefaultName());
        }

        /// <summary>
        /// A stamina potion from the bag's last tab: its tooltip's Use asks the server (40011), which
        /// adds the row's stamina and takes one; its Sell opens the count popup at the row's price
        /// and the server (40010) pays it and takes the potion, which leaves the bag.
        /// </summary>
        [Fact]
        public void APotionIsUsedAndSoldFromTheBag()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.AddToBag(hero, Potion, 2);
            }))
            {
                OpenBag();
                Tap(Bag + "/_btnBagOutBg/_btnTab4");
                Tap(FirstItem);
                Tap(Tooltip + "_btnUse");
                Assert.True(RunUntil(() => SingletonBase<ItemManager>.Instance.FindItem(hero.Seq, Potion)._Amount == 1, 10), "the potion was not used");
                Assert.Equal(1, hero.Bag.Single().Amount);
                Assert.Equal(60, hero.Stamina);
                Assert.Equal(60, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
                Assert.Equal("60 / 51", Text("UIControlManager/UIProperty/UIBtnTitleStamina(Clone)/_btnProperty/_barStamina/_txtStamina"));

                Tap(FirstItem);
                Tap(Tooltip + "_btnSell");
                Assert.Equal("50", Text("UIControlManager/UICount/_txtPrice"));
                Tap("UIControlManager/UICount/_btnOk");
                Assert.True(RunUntil(() => SingletonBase<ItemManager>.Instance.FindItem(hero.Seq, Potion) == null, 10), "the potion was not sold");
                Assert.Equal(1050, hero.Gold);
                Assert.Equal("1,050", Text("UIControlManager/UIProperty/UIBtnTitleGold(Clone)/_btnProperty/_txtGold"));
                Assert.Empty(hero.Bag);
            }
            EngineLoop.Reset();
        }

        /// <summary>Opens the upgrade popup of the worn weapon from its tooltip.</summary>
        private static void OpenWeaponUpgrade()
        {
            OpenBag();
            Tap(WeaponSlot);
            Tap(Tooltip + "_btnUpgradeLong");
            Assert.NotNull(GameObject.Find(Upgrade));
        }

        private static EquipmentItem ClientItem(int heroSeq, GameServer.State.Item item)
        {
            return (EquipmentItem)SingletonBase<ItemManager>.Instance.GetItem(heroSeq, item.Serial);
        }

        /// <summary>
        /// Enchant from the worn weapon's upgrade popup: the window shows the first enchant row's
        /// cost (100 gold, 1 stone); the server (40012) takes them and, at the row's full rate,
        /// raises the weapon to +1, which the result window and the bag's item show. The next
        /// level wants 2 stones, and with 1 left the window refuses before any request.
        /// </summary>
        [Fact]
        public void TheWornWeaponIsEnchantedForGoldAndStones()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.AddToBag(hero, Stone, 2);
            }))
            {
                GameServer.State.Item weapon = hero.Items.First(i => i.Wearing);
                OpenWeaponUpgrade();
                Tap(Upgrade + "_imgReinforceBg/_btnReinforce");
                Assert.True(IsOpen(UIEquipEnchant.GetDefaultName()), "the enchant window did not open");
                Assert.Equal(("100", "2/1"), (Text("UIControlManager/UIEquipEnchant/_imgBg/_txtNeedGold"), Text("UIControlManager/UIEquipEnchant/_imgBg/_txtNeedStone")));
                Tap("UIControlManager/UIEquipEnchant/_imgBg/_btnEnchant");
                Assert.True(RunUntil(() => IsOpen(UIEquipUpgradeResult.GetDefaultName()), 10), "no result");
                Assert.Equal((810100001, 900, 1), (weapon.EnchantCode, hero.Gold, hero.Bag.Single().Amount));
                Assert.Equal(1, ClientItem(hero.Seq, weapon)._EnchantLevel);
                Assert.Equal("+1 -> +2", Text("UIControlManager/UIEquipEnchant/_imgBg/_txtEnchant"));

                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIEquipUpgradeResult.GetDefaultName());
                Tap("UIControlManager/UIEquipEnchant/_imgBg/_btnEnchant");
                Assert.False(IsOpen(UILoadingIndicator.GetDefaultName()), "the enchant was sent");
                EngineLoop.Frame();
                Assert.Equal((810100001, 900), (weapon.EnchantCode, hero.Gold));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Evolve from the worn weapon's upgrade popup: the window shows the weapon, what it
        /// becomes and its two evolve stones; the server (40005) takes 300 gold and the stones and
        /// makes it the next rank, which the result window, the window and the worn slot show.
        /// </summary>
        [Fact]
        public void TheWornWeaponEvolvesForGoldAndMaterials()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.AddToBag(hero, EvolveStone, 2);
            }))
            {
                GameServer.State.Item weapon = hero.Items.First(i => i.Wearing);
                int next = weapon.Code + 1;
                OpenWeaponUpgrade();
                Tap(Upgrade + "_imgEvolveBg/_btnEvolution");
                Assert.True(IsOpen(UIEquipEvolve.GetDefaultName()), "the evolve window did not open");
                Assert.Equal("2 / 2", GameObject.Find("UIControlManager/UIEquipEvolve/_imgBg/_materialBg").GetComponentsInChildren<SpriteText>().First(t => t.name == "_txtAmount").Text);
                Tap("UIControlManager/UIEquipEvolve/_imgBg/_btnEvolve");
                Assert.True(RunUntil(() => IsOpen(UIEquipUpgradeResult.GetDefaultName()), 10), "no result");
                Assert.Equal((next, 700), (weapon.Code, hero.Gold));
                Assert.Empty(hero.Bag);
                Assert.Equal(next, ClientItem(hero.Seq, weapon)._ItemCode);
                Assert.Equal(next, SingletonBase<ItemManager>.Instance._EvolveEquipController._TargetEquip._ItemCode);
            }
            EngineLoop.Reset();
        }
    }
}
