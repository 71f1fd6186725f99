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
    }
}
