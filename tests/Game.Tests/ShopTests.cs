/*
 * Drives the cash shop and the level-up package through the UI against a local server started by
 * Boot, and checks each purchase three ways: the server's own hero and user records, the client's
 * managers, and the text on the property buttons. Each test seeds one hero, Aria, for testuser,
 * enters the village, taps widgets by their scene paths, and waits with RunUntil until the loading
 * indicator has closed so the server's reply has been handled.
 */
using UnityEngine;
using Xunit;
using static Game.Tests.SocialTests;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Root of the shop's middle container; Buy and the tab buttons are built on it, so
        /// renaming it changes every shop path at once.
        /// </summary>
        private const string Shop = "UIControlManager/UICashShop/_middleCenterContainer/";
        /// <summary>
        /// Buy button of the first slot in the current tab's list, so it buys a different item on
        /// each tab: the potion on the consumable tab, the gold pack on the gold tab.
        /// </summary>
        private const string Buy = Shop + "_imgBg/_imgFrame/_scrList/UICashShopSlotRoot/slot/_btnSlotBg/_buyContainer/_btnBuy";
        private const string Charge = "UIControlManager/UIProperty/UIBtnTitleStamina(Clone)/_btnProperty/_barStamina/_btnCharge";
        private const string PopUpOk = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk";
        private const int Potion = 140110001;

        /// <summary>
        /// The stamina button's charge opens the shop on its consumable tab; two potions (100 gold
        /// each) are bought on the server, which takes their gold and puts them in the bag; the gold
        /// tab sells 1000 gold for 10 gems; the property buttons show the new amounts. The menu's
        /// shop button opens the gem tab, whose real-money slot takes no tap.
        /// </summary>
        [Fact]
        public void TheShopSellsConsumablesForGoldAndGoldForGems()
        {
            // Set inside the Boot callback, so the test can later read the server's own record of
            // the hero's gold and bag.
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                GameServer.State.User user = server.State.UserFor("testuser");
                Tap(Charge);
                Assert.Equal(UICashShop.CashShopTabType.Expend, Cash()._curTabType);
                Tap(Buy);
                // The count dialog starts at one, and one plus makes two potions: 2 × 100 taken
                // from the 1000 held leaves 800.
                Tap("UIControlManager/UICount/_btnPlus");
                Tap("UIControlManager/UICount/_btnOk");
                // Waiting for the indicator to close as well as for the bag to fill makes sure the
                // client has also handled the reply before it is checked.
                Assert.True(RunUntil(() => hero.Bag.Count == 1 && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the potions were not bought");
                Assert.Equal((800, 2), (hero.Gold, hero.Bag[0].Amount));
                Assert.Equal(2, SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, Potion)._Amount);
                Assert.Equal("800", Text("UIControlManager/UIProperty/UIBtnTitleGold(Clone)/_btnProperty/_txtGold"));

                // Second tab, the gold tab; the extra frame lets the tab switch take effect before
                // Buy is looked up again.
                Tap(Shop + "_imgTab1/_btnTab");
                EngineLoop.Frame();
                Tap(Buy);
                Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null, 5), "no confirmation");
                Tap(PopUpOk);
                // Gems fall from 100 to 90 and gold rises from 800 to 1800, which the gold label
                // shows with a separator, 1,800.
                Assert.True(RunUntil(() => user.Gem == 90 && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the gold was not bought");
                Assert.Equal(1800, hero.Gold);
                Assert.Equal("1,800", Text("UIControlManager/UIProperty/UIBtnTitleGold(Clone)/_btnProperty/_txtGold"));
                Assert.Equal("90", Text("UIControlManager/UIProperty/UIBtnTitleGem(Clone)/_btnProperty/_txtGem"));

                // Closing first lets the menu's shop button be checked on its own: it opens the
                // gem tab, not the tab used last.
                Cash().Close();
                EngineLoop.Frame();
                Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnShop");
                Assert.Equal(UICashShop.CashShopTabType.Gem, Cash()._curTabType);
                // SimulateTap returns false when the real-money slot takes no tap; the unchanged
                // 90 gems show nothing was charged.
                Assert.False(GameObject.Find(Buy).GetComponent<UIButton>().SimulateTap());
                Assert.Equal(90, user.Gem);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Potions beyond the hero's gold (11 at 100 with 1000 held) are refused before any
        /// request: the not-enough-gold popup shows and the server takes nothing.
        /// </summary>
        [Fact]
        public void ACountBeyondTheHerosGoldIsRefusedBeforeAnyRequest()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                Tap(Charge);
                Tap(Buy);
                // Ten plus taps raise the count from one to eleven: 11 × 100 = 1100 gold against
                // the 1000 held.
                for (int i = 0; i < 10; i++)
                {
                    Tap("UIControlManager/UICount/_btnPlus");
                }
                Tap("UIControlManager/UICount/_btnOk");
                // Checked at once, with no wait, because the indicator would be open if a request
                // had gone out.
                Assert.False(IsOpen(UILoadingIndicator.GetDefaultName()), "the purchase was sent");
                Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null, 5), "no not-enough-gold popup");
                Assert.Equal("Not enough gold. Go to the gold shop?", SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
                Assert.Equal(1000, hero.Gold);
                Assert.Empty(hero.Bag);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A hero the cheat takes to level 10 is offered the level-up package (its level range, its
        /// price and half price) after the level-up popup; leaving asks first; with 100 gems the buy
        /// is refused by the client's own check; with 1000 the server takes 150 and posts the
        /// package's potions, which the mailbox puts in the bag.
        /// </summary>
        [Fact]
        public void AHeroAtLevelTenBuysTheLevelUpPackageForHalfItsGems()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                GameServer.State.User user = server.State.UserFor("testuser");
                const string Offer = "UIControlManager/UILevelUpPackagePopup/_imgPopupBg/";
                const string Ment = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent";
                // The cheat's experience takes the hero to level 10, which brings the level-unlock
                // popup and, after its OK, the package offer.
                SingletonGameObjectBase<CheatManager>.Instance.DoCheatFromString("addexp 20000");
                Assert.True(RunUntil(() => IsOpen(UILevelUnlockPopup.GetDefaultName()), 10), "no level-up popup");
                Tap("UIControlManager/UILevelUnlockPopup/_container/_btnOk");
                Assert.Equal(("Level 10-19 package", "300", "150"), (Text(Offer + "_txtTitle"), Text(Offer + "_btnBuy/_txtSrcGem"), Text(Offer + "_btnBuy/_txtDestGem")));
                Tap(Offer + "_btnClose");
                Assert.Equal("Leave without buying the package?", Text(Ment));
                Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnCancel");
                EngineLoop.Frame();
                // This first buy is confirmed with 100 gems, less than the 150 asked, so the
                // client refuses and the server still holds 100.
                Tap(Offer + "_btnBuy");
                Tap(PopUpOk);
                EngineLoop.Frame();
                Assert.Equal(("Not enough gems.", 100), (Text(Ment), user.Gem));
                Tap(PopUpOk);

                // The wait reads the client's own gem value, since that is what the client's check
                // compares against before sending.
                SingletonGameObjectBase<CheatManager>.Instance.DoCheatFromString("changemoney 2 1000");
                Assert.True(RunUntil(() => SingletonBase<GameInfo>.Instance._userInfo._Gem._Value == 1000, 10), "no gems");
                Tap(Offer + "_btnBuy");
                Tap(PopUpOk);
                // The purchase is done once the offer closes: 1000 − 150 leaves 850 gems, and the
                // items go to the mailbox, not the bag.
                Assert.True(RunUntil(() => !IsOpen(UILevelUpPackagePopup.GetDefaultName()), 10), "the package was not bought");
                Assert.Equal(("The package is bought: its items wait in your mailbox.", 850), (Text(Ment), user.Gem));
                Assert.Equal("850", Text("UIControlManager/UIProperty/UIBtnTitleGem(Clone)/_btnProperty/_txtGem"));
                Tap(PopUpOk);
                Tap(Community);
                Tap(CommunityGroup + "_btnMail");
                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UIPostBox/_imgFrame/_btnAllGet") != null, 10), "no mailbox");
                Tap("UIControlManager/UIPostBox/_imgFrame/_btnAllGet");
                // Both the server's posts and the client's items are awaited, because the take is
                // only finished once both have changed.
                Assert.True(RunUntil(() => hero.Posts.Count == 0 && SingletonBase<ItemManager>.Instance.FindItem(hero.Seq, 100210009) != null, 10), "the posts were not taken");
                Assert.All(new[] { 100210008, 100210009 }, code => Assert.Equal(5, SingletonBase<ItemManager>.Instance.FindItem(hero.Seq, code)._Amount));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Returns the shop container from the UI manager, or null if that container is not a
        /// UICashShop, so its current tab can be read.
        /// </summary>
        private static UICashShop Cash()
        {
            return SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UICashShop.GetDefaultName()) as UICashShop;
        }
    }
}
