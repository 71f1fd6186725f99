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
        private const int OptionMaterial = 110720001;
        private const int Piece = 110200001;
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

        private static string UiText(string path)
        {
            return GameObject.Find(path).GetComponent<UIText>().Text;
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
                Assert.Equal("Restores 10 stamina.", UiText(Bag + "/UIItemTooltipRenewalMAIN/_imgBg/_middleContainer/_txtDescription"));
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

                Tap(Window + "/_imgCharacterBg/_slotHpPotion/UIItem(Clone)/_btnItem");
                Assert.Equal(("Potion", "No potion left. Buy potions at the item shop?"), (Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"), Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent")));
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
        /// The blacksmith's forge opens the enchant window on the bag: the equipment tapped there
        /// becomes the target, and its enchant takes the gold and the stone.
        /// </summary>
        [Fact]
        public void TheForgeEnchantsAnItemPickedFromTheBag()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.AddToBag(hero, Stone, 1);
            }))
            {
                EnterVillage();
                Tap(VillageTests.QuickMoveButton(VillageTests.EnterQuickMove()) + "/_quickButton");
                Tap("UIControlManager/UIBuildingEntrance/_btnAction1");
                const string Forge = "UIControlManager/UIEquipEnchant/";
                Assert.True(RunUntil(() => GameObject.Find(Forge + "UIBag(Clone)") != null && GameObject.Find(Forge + "UIBag(Clone)").GetComponent<UIBag>()._itemSettingComplete, 5), "the forge shows no bag");
                Tap(Forge + "UIBag(Clone)/_btnBagOutBg/_btnBagInBg/UIItem(Clone)/_btnItem");
                Assert.Equal(("Knight's Sword", "1/1"), (Text(Forge + "_imgBg/_txtName"), Text(Forge + "_imgBg/_txtNeedStone")));
                Tap(Forge + "_imgBg/_btnEnchant");
                Assert.True(RunUntil(() => IsOpen(UIEquipUpgradeResult.GetDefaultName()), 10), "no result");
                Assert.Equal((810100001, 900), (hero.Items.First(i => i.Wearing).EnchantCode, hero.Gold));
                Assert.Equal("Knight's Sword +1", Text(Forge + "_imgBg/_txtName"));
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

        /// <summary>
        /// Level up by composing, from the worn weapon's upgrade popup: the window's bag registers
        /// a spare weapon (its tooltip's register button); the compose controller works out the
        /// level (Lv 1 to Lv 2: the spare's experience, doubled for the same part) and the price
        /// (100 gold); the server (4306) takes the spare and the gold and raises the weapon, which
        /// the window shows once the items are read again, with the result window.
        /// </summary>
        [Fact]
        public void TheWornWeaponLevelsUpByComposingASpare()
        {
            GameServer.State.Character hero = null;
            GameServer.State.Item spare = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                spare = s.State.AddItem(hero, hero.Items[0].Code, false);
            }))
            {
                GameServer.State.Item weapon = hero.Items.First(i => i.Wearing);
                OpenWeaponUpgrade();
                Tap(Upgrade + "_imgComposeBg/_btnCompose");
                Assert.True(IsOpen(UIEquipLevelUp.GetDefaultName()), "the level-up window did not open");
                const string LevelUp = "UIControlManager/UIEquipLevelUp/";
                Assert.True(RunUntil(() => GameObject.Find(LevelUp + "UIBag(Clone)").GetComponent<UIBag>()._itemSettingComplete, 5), "the bag did not fill");
                UIItem spareSlot = GameObject.Find(LevelUp + "UIBag(Clone)/_btnBagOutBg/_btnBagInBg").GetComponentsInChildren<UIItem>()
                    .Single(u => u._item != null && u._item._ItemSerialCode == spare.Serial);
                Assert.True(spareSlot.transform.FindChild("_btnItem").GetComponent<UIButton>().SimulateTap());
                Tap(LevelUp + "UIBag(Clone)/UIItemTooltipRenewalMAIN/_imgBg/_bottomContainer/_btnUpgradeLong");
                Assert.Equal(("Lv 1 -> Lv 2", "100", "1 / 5"), (Text(LevelUp + "_imgBg/_txtLevel"), Text(LevelUp + "_imgBg/_txtPriceGold"), Text(LevelUp + "_imgBg/_txtIngredients")));

                Random.seed = 1;
                Tap(LevelUp + "_imgBg/_btnCompose");
                Assert.True(RunUntil(() => IsOpen(UIEquipUpgradeResult.GetDefaultName()), 10), "no result");
                Assert.Equal((2, 900), (weapon.Level, hero.Gold));
                Assert.DoesNotContain(spare, hero.Items);
                Assert.Equal(2, ClientItem(hero.Seq, weapon)._Level);
                Assert.Equal(900, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
                Assert.Equal("0 / 5", Text(LevelUp + "_imgBg/_txtIngredients"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Option change of a bag weapon with two options, from its tooltip's upgrade popup: the
        /// window shows the cost (1 material, 100 gold); the server (40015) takes them and draws
        /// both options again from the row's option group; the result popup opens over the window,
        /// and the client's item holds the new options and one change made. A second change, short of
        /// its 2 materials, is refused with a warning before any request.
        /// </summary>
        [Fact]
        public void ABagWeaponsOptionsChangeForAMaterialAndGold()
        {
            GameServer.State.Character hero = null;
            GameServer.State.Item spare = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                spare = s.State.AddItem(hero, hero.Items[0].Code, false);
                spare.Options[0] = 850000001;
                spare.Options[1] = 850000002;
                s.State.AddToBag(hero, OptionMaterial, 1);
            }))
            {
                OpenBag();
                Tap(FirstItem);
                Tap(Tooltip + "_btnUpgradeShort");
                Tap(Upgrade + "_imgOptionChangeBg/_btnOptionChange");
                Assert.True(IsOpen(UIItemOptionChange.GetDefaultName()), "the option change window did not open");
                const string Change = "UIControlManager/UIItemOptionChange/_imgBG/";
                Assert.Equal(("1", "/ 1", "/ 100"), (UiText(Change + "_groupNeedItem/_imgMaterialBG/_txtCurValue"), UiText(Change + "_groupNeedItem/_imgMaterialBG/_txtNeedValue"), UiText(Change + "_groupNeedItem/_imgGoldBG/_txtNeedValue")));
                Tap(Change + "_btnChange");
                Assert.True(RunUntil(() => IsOpen(UIItemOptionChangeResult.GetDefaultName()), 10), "no result");
                Assert.Equal((1, 900), (spare.OptionChangeCount, hero.Gold));
                Assert.DoesNotContain(hero.Items, i => i.Code == OptionMaterial);
                Assert.All(spare.Options.Take(2), o => Assert.InRange(o, 850000001, 850000003));
                Assert.Equal(spare.Options, ClientItem(hero.Seq, spare)._options);
                Assert.Equal(1, ClientItem(hero.Seq, spare)._optionChangeCount);

                SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIItemOptionChangeResult.GetDefaultName());
                Tap(Change + "_btnChange");
                Assert.False(IsOpen(UILoadingIndicator.GetDefaultName()), "the second change was sent");
                Assert.Equal("Not enough materials or gold.", Text("UIControlManager/UISystemFadeOutPopUp/_upperCenterContainer/_txtSystem"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Decompose from the bag's decompose button: the window's bag checks the spare weapon, which
        /// fills an ingredient slot and shows its powder; the server (40006) takes it and gives
        /// the row's fairy powder, which the hero holds after.
        /// </summary>
        [Fact]
        public void ABagWeaponDecomposesIntoPowder()
        {
            GameServer.State.Character hero = null;
            GameServer.State.Item spare = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                spare = s.State.AddItem(hero, hero.Items[0].Code, false);
            }))
            {
                OpenBag();
                Tap(Bag + "/_btnBagOutBg/_btnDecompose");
                Assert.True(IsOpen(UIEquipDecompose.GetDefaultName()), "the decompose window did not open");
                const string Decompose = "UIControlManager/UIEquipDecompose/";
                Assert.True(RunUntil(() => GameObject.Find(Decompose + "UIBag(Clone)").GetComponent<UIBag>()._itemSettingComplete, 5), "the bag did not fill");
                Assert.Equal("Tap the equipment to decompose.", GameObject.Find(Decompose + "UIBag(Clone)").GetComponentInChildren<UIBtnEmptyToolTip>().GetComponentInChildren<SpriteText>().Text);
                Tap(Decompose + "UIBag(Clone)/_btnBagOutBg/_btnBagInBg/UIItem(Clone)/_btnItem");
                Assert.Equal("1", Text(Decompose + "_btnOutBg/_btnResultBg/_imgPowderBg0/_txtPowder"));
                Tap(Decompose + "_btnOutBg/_btnDecompose");
                Assert.True(RunUntil(() => SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value == 1 && Idle(), 10), "no powder");
                Assert.DoesNotContain(spare, hero.Items);
                Assert.Equal(1, hero.Powder);
                Assert.Null(SingletonBase<ItemManager>.Instance.GetItem(hero.Seq, spare.Serial));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Batch decompose from the decompose window's bag: the first grade chosen shows the powder
        /// of the two grade 1 spares; the server (40006 by grade) takes every unworn item of that
        /// grade and leaves the grade 2 one.
        /// </summary>
        [Fact]
        public void BatchDecomposeTakesTheChosenGrade()
        {
            GameServer.State.Character hero = null;
            GameServer.State.Item better = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.AddItem(hero, hero.Items[0].Code, false);
                s.State.AddItem(hero, hero.Items[0].Code, false);
                better = s.State.AddItem(hero, hero.Items[0].Code + 1, false);
            }))
            {
                OpenBag();
                Tap(Bag + "/_btnBagOutBg/_btnDecompose");
                const string Decompose = "UIControlManager/UIEquipDecompose/";
                Assert.True(RunUntil(() => GameObject.Find(Decompose + "UIBag(Clone)").GetComponent<UIBag>()._itemSettingComplete, 5), "the bag did not fill");
                Tap(Decompose + "UIBag(Clone)/_btnBagOutBg/_btnBagInBg/_btnBatchDecompose");
                const string Batch = "UIControlManager/UIEquipBatchDecompose/_btBg/";
                Tap(Batch + "_btGradeBg/_btnGrade0");
                Assert.Equal("2", Text(Batch + "_btGradeBg/_btPowderBg0/_txtPowderValue"));
                Tap(Batch + "_btnOk");
                Assert.True(RunUntil(() => !IsOpen(UIEquipBatchDecompose.GetDefaultName()), 10), "the batch window did not close");
                Assert.Equal(new[] { better }, hero.Bag);
                Assert.Equal(2, hero.Powder);
                Assert.Equal(2, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Powder._Value);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A shard-made item from the bag's piece tab: its make button lists the class's equipment
        /// made of pieces (the start weapon: one piece); making it asks the server (40007), which
        /// takes the piece and gives the weapon, shown by the result window; with no piece left the
        /// row refuses before any request.
        /// </summary>
        [Fact]
        public void AWeaponIsMadeFromPieces()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.AddToBag(hero, Piece, 1);
            }))
            {
                int weapon = hero.Items[0].Code;
                OpenBag();
                Tap(Bag + "/_btnBagOutBg/_btnTab2");
                Tap(Bag + "/_btnBagOutBg/_btnPieceItemCreate");
                const string Row = Window + "/UIPieceProducedItem/_scrList/UIPieceProducedItemRoot/slot/";
                Assert.Equal("1 / 1", Text(Row + "_txtPiece"));
                Tap(Row + "_btnMake");
                Assert.True(RunUntil(() => IsOpen(UIEquipUpgradeResult.GetDefaultName()), 10), "no result");
                Assert.Equal(new[] { weapon }, hero.Bag.Select(i => i.Code));
                Assert.NotNull(SingletonBase<ItemManager>.Instance.GetItem(hero.Seq, hero.Bag[0].Serial));
                Assert.Equal("0 / 1", Text(Row + "_txtPiece"));

                Tap(Row + "_btnMake");
                Assert.False(IsOpen(UILoadingIndicator.GetDefaultName()));
                EngineLoop.Frame();
                Assert.Single(hero.Bag);
            }
            EngineLoop.Reset();
        }
    }
}
