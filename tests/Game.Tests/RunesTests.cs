using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RunesTests
    {
        private const string Inven = "UIControlManager/UIRuneInven/_imgBg/_imgFrame/_scrList/UIRuneInvenSlotRoot/slot1/_imgBg/_btnSlot";
        private const string Slots = "UIControlManager/UIRuneEquipInfo/_imgBg/_imgFrame1/_imgRuneSlot/";
        private const string Popup = "UIControlManager/UIRuneInvenPopup/_btnBg/";
        private const string Ok = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk";
        private const int RuneD = 350000001;

        /// <summary>Boots with a knight who has D runes (two, and the hero coins), opens the rune window.</summary>
        private static GameServer.Server OpenRunes(out GameServer.State.Character hero, int heroCoins = 0, int runes = 2, int gold = 1000, int scroll = 0, int runeCode = RuneD, int otherRune = 0)
        {
            GameServer.State.Character made = null;
            GameServer.Server server = StartTests.Boot(s =>
            {
                made = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                made.HeroCoin = heroCoins;
                made.Gold = gold;
                for (int i = 0; i < runes; i++)
                {
                    s.State.AddRune(made, runeCode);
                }
                if (otherRune > 0)
                {
                    s.State.AddRune(made, otherRune);
                }
                if (scroll > 0)
                {
                    s.State.AddToBag(made, scroll, 1);
                }
            });
            hero = made;
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/_btnRune");
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRuneEquipInfo.GetDefaultName()) && (runeCode != RuneD || GameObject.Find(Inven + "/_runeContainer/UIRune1") != null), 5), "the rune window did not open");
            return server;
        }

        /// <summary>Taps the control once it is on the screen (popups come a frame later).</summary>
        private static void Tap(string path)
        {
            Assert.True(StartTests.RunUntil(() => GameObject.Find(path) != null, 5), path + " is not there");
            StartTests.Tap(path);
        }

        /// <summary>The rune popup's yellow and red labels, once it is on the screen.</summary>
        private static (string, string) Buttons()
        {
            Assert.True(StartTests.RunUntil(() => GameObject.Find(Popup + "_btnYellow") != null, 5), "no rune popup");
            return (SocialTests.Text(Popup + "_btnYellow/_txtYellow"), SocialTests.Text(Popup + "_btnRed/_txtRed"));
        }

        private static void TapAndWait(string path, System.Func<bool> done)
        {
            Tap(path);
            Assert.True(StartTests.RunUntil(done, 5), path);
        }

        /// <summary>Sets the bag's first rune in the page's slot (the first one unless given) and waits for the server's answer.</summary>
        private static void SetInFirstSlot(int slot = 0)
        {
            Tap(Inven);
            Tap(Popup + "_btnYellow");
            Tap(Slots + "_btnRuneSlot" + slot);
            Assert.Equal(("Set here", "Cancel"), Buttons());
            Tap(Popup + "_btnYellow");
            Assert.True(StartTests.RunUntil(() => GameObject.Find(Ok) != null, 5) && SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle") == "Set the Rune", "the popup has no title");
            TapAndWait(Ok, () => SingletonBase<RuneManager>.Instance._RuneSockets.GetEquipedRuneSocket(1, slot) != null);
        }

        /// <summary>
        /// The rune job from the village: the character group's Rune button lists the bag's runes;
        /// one is set in the page's first slot (the server keeps the slot; the page lists its stat), the other is sold for
        /// its row's gold, and the set one is taken out again and then destroyed.
        /// </summary>
        [Fact]
        public void ARuneIsSetSoldTakenOutAndDestroyed()
        {
            GameServer.State.Character hero;
            using (OpenRunes(out hero))
            {
                SetInFirstSlot();
                SpriteText[] stat = GameObject.Find("UIControlManager/UIRuneEquipInfo").GetComponentsInChildren<SpriteText>().Where(t => t.name == "_txtName" && t.transform.parent.FindChild("_txtValue") != null).ToArray();
                Assert.Equal("Attack", stat.Single().Text.Trim());

                Tap(Inven);
                TapAndWait(Popup + "_btnBlue", () => hero.Runes.Count == 1);
                Assert.Equal(1050, hero.Gold);

                Tap(Slots + "_btnRuneSlot0");
                Tap(Popup + "_btnYellow");
                TapAndWait(Ok, () => !hero.Runes[0].Equip && GameObject.Find(Inven + "/_runeContainer/UIRune1") != null);

                SetInFirstSlot();
                Tap(Slots + "_btnRuneSlot0");
                Assert.Equal(("Take out", "Destroy"), Buttons());
                Tap(Popup + "_btnRed");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Ok) != null, 5) && SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle") == "Destroy the Rune", "the popup has no title");
                TapAndWait(Ok, () => hero.Runes.Count == 0 && GameObject.Find(Slots + "_btnRuneSlot0/UIRune_equip1") == null);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The summon's other runes, Might (attack +10) and Guard (defence +5), set on one page: the
        /// character window's attack and defence rise by their values and the page lists each stat
        /// on its own row.
        /// </summary>
        [Fact]
        public void ASummonedRuneIsSetOnAPage()
        {
            GameServer.State.Character hero;
            using (OpenRunes(out hero, 0, 1, 1000, 0, 350010001, 350020001))
            {
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Inven.Replace("slot1", "slot2") + "/_runeContainer/UIRune2") != null, 5), "the runes are not in the bag");
                Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                float[] before = { player._MinNormalAtk, player._MaxNormalAtk, player._NormalDef };
                SetInFirstSlot();
                SetInFirstSlot(1);
                Assert.True(hero.Runes.All(r => r.Equip));
                Assert.Equal(new[] { before[0] + 10, before[1] + 10, before[2] + 5 }, new[] { player._MinNormalAtk, player._MaxNormalAtk, player._NormalDef });
                SpriteText[] stat = GameObject.Find("UIControlManager/UIRuneEquipInfo").GetComponentsInChildren<SpriteText>().Where(t => t.name == "_txtName" && t.transform.parent.FindChild("_txtValue") != null).ToArray();
                Assert.Equal(new[] { "Attack", "Defense" }, stat.Select(t => t.Text.Trim()).OrderBy(t => t));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The second page is bought for the hero coins of its slot row (the server keeps it
        /// unlocked); without the coins the window's own check refuses it and sends nothing.
        /// </summary>
        [Theory]
        [InlineData(50, true)]
        [InlineData(49, false)]
        public void TheSecondPageIsBoughtWithHeroCoins(int heroCoins, bool bought)
        {
            GameServer.State.Character hero;
            using (OpenRunes(out hero, heroCoins))
            {
                Tap("UIControlManager/UIRuneEquipInfo/_imgBg/_imgFrame1/_imgRunePageBg/_btnRunePageNext");
                Tap(Slots + "_btnRuneSlot0");
                Tap(Ok);
                Assert.Equal(bought, StartTests.RunUntil(() => hero.RunePages.Count > 0 && SingletonBase<RuneManager>.Instance.IsRunePageBuy(2), 2));
                Assert.Equal((bought ? 0 : 49, !bought), (hero.HeroCoin, StartTests.IsOpen(UISystemPopUp.GetDefaultName())));
                Assert.True(bought || SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle") == "Hero coins", "the popup has no title");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Three D runes registered in the compose panel make a C rune for the D compose row's gold
        /// (the server draws it, the bag loses the three); short of that gold, the panel's own check
        /// refuses with the not-enough-gold popup and sends nothing.
        /// </summary>
        [Theory]
        [InlineData(1000, true)]
        [InlineData(99, false)]
        public void ThreeRunesComposeIntoOneOfTheNextRank(int gold, bool composed)
        {
            GameServer.State.Character hero;
            using (OpenRunes(out hero, 0, 3, gold))
            {
                Tap("UIControlManager/UIRuneInven/_imgBg/_btnCompose");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRuneCompose.GetDefaultName()), 5), "no compose panel");
                for (int i = 1; i <= 3; i++)
                {
                    Tap(Inven.Replace("slot1", "slot" + i));
                }
                string panel = "UIControlManager/UIRuneComposeRoot/_imgBg/UIRuneCompose/";
                Assert.Equal("100", SocialTests.Text(panel + "_txtPrice"));
                Tap(panel + "_btnCompose");
                Assert.Equal(composed, StartTests.RunUntil(() => hero.Runes.Count == 1 && SocialTests.Text(panel + "_txtResult") == "Greater Rune of Guard", 3));
                Assert.Equal(composed ? (900, 2) : (99, 1), (hero.Gold, hero.Runes.Max(r => r.Code) % 10));
                Assert.Equal(composed ? 0 : 3, SingletonBase<RuneManager>.Instance._RuneList._UnEquipRuneDic[RuneConstant.RuneRank.D].Count);
                Assert.Equal(!composed, StartTests.IsOpen(UISystemPopUp.GetDefaultName()));
                if (!composed)
                {
                    Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                    Assert.False(StartTests.RunUntil(() => StartTests.IsOpen(UISystemPopUp.GetDefaultName()), 1), "the popup showed twice");
                }
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Design compose: an S rune of the bag (the panel lists S and up) and an advancement scroll
        /// registered through the scroll list (UIRuneScrollRegistration) make the rune over into one of
        /// the next rank; the scroll is used up.
        /// </summary>
        [Fact]
        public void AnAdvancementScrollRaisesARunesRank()
        {
            GameServer.State.Character hero;
            using (OpenRunes(out hero, 0, 1, 1000, 140710001, 350000005))
            {
                Tap("UIControlManager/UIRuneInven/_imgBg/_btnCompose");
                Tap("UIControlManager/UIRuneComposeRoot/_imgBg/_imgDesignCompose/_btnDesignCompose");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRuneDesignCompose.GetDefaultName()) && GameObject.Find(Inven + "/_runeContainer/UIRune1") != null, 5), "no S rune in the design compose panel");
                Tap(Inven);
                string panel = "UIControlManager/UIRuneComposeRoot/_imgBg/UIRuneDesignCompose/";
                Tap(panel + "_btnDesign0");
                string scroll = "UIControlManager/UIRuneScrollRegistration/_btnOutBg/_btnScrollBg/_srcList/UIRuneScrollSlotRoot/slot/_imgBgListSlot/";
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(scroll + "_txtScrollHoldingCount") == "Held: 1", 5), "the scroll is not listed");
                Tap(scroll + "_btnRegistration");
                Assert.Equal(("Rune of Fury", "Advancement Scroll"), (SocialTests.Text(panel + "_txtRune"), SocialTests.Text(panel + "_btnDesign0/_txtDesign")));
                Tap(panel + "_btnCompose");
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(panel + "_txtResult") == "Greater Rune of Fury", 5), "no result");
                Assert.Equal((350000006, false), (hero.Runes.Single().Code, hero.Items.Any(i => i.Code == 140710001)));
                Assert.Null(SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, 140710001));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Create from a design: the Dungeon's first action opens the design shop (UIRuneCreateShop) on
        /// the advancement scroll, whose Create makes it of the enchant and evolve stones held; with the
        /// stones used up, Create is disabled.
        /// </summary>
        [Fact]
        public void TheDungeonsDesignShopMakesAScrollOfItsMaterials()
        {
            GameServer.State.Character hero = null;
            using (StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                s.State.AddToBag(hero, 140310001, 1);
                s.State.AddToBag(hero, 110300001, 1);
            }))
            {
                SocialTests.EnterVillage();
                VillageTests.EnterQuickMove();
                StartTests.Tap(VillageTests.QuickMoveButton(SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding(200100012)) + "/_quickButton");
                Tap("UIControlManager/UIBuildingEntrance/_btnAction1");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRuneCreateShop.GetDefaultName()), 5), "no design shop");
                string shop = "UIControlManager/UIRuneCreateShop/";
                Assert.Equal(("Advancement Scroll", "Enchant stone 1 / 1"), (SocialTests.Text(shop + "_txtName"), SocialTests.Text(shop + "_txtMaterial1")));
                Tap(shop + "_btnCreate");
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(shop + "_txtMaterial2") == "Evolve stone 0 / 1", 5), "nothing made");
                Assert.Equal((true, false), (hero.Items.Any(i => i.Code == 140710001), hero.Items.Any(i => i.Code == 140310001)));
                Assert.False(GameObject.Find(shop + "_btnCreate").GetComponent<UIButton>().controlIsEnabled);
            }
            EngineLoop.Reset();
        }
    }
}
