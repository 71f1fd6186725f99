/*
 * Tests the VIP window's rewards against the server: a hero is seeded whose user has charged 100
 * in cash, the window is opened from the character window, and the rewards of VIP levels 1 and 2
 * are tapped. Each take is checked on the server's bag, gems and taken list and on the client, and
 * a repeated daily reward is then sent straight through the protocol to see the server refuse it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.SocialTests;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class VipTests
    {
        private const string Vip = "UIControlManager/UIVip/_btnOutBg/";
        private const string PopUpOk = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk";

        /// <summary>
        /// A user whose bought gems (100) reach VIP 1 opens UIVip from the character window: it
        /// shows VIP 1 and a slot a level. Level 1's daily reward (a stamina potion) and special
        /// reward (20 gems, two enchant stones) are taken, each once; level 2's are locked, so its
        /// buttons take no tap, and the day's reward asked for again is refused by the server.
        /// </summary>
        [Fact]
        public void TheVipWindowPaysTheRewardsOfTheUsersLevelOnly()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                // The charged cash decides the VIP level the window shows: 100 gives VIP 1.
                s.State.UserFor("testuser").ChargedCash = 100;
            }))
            {
                EnterVillage();
                GameServer.State.User user = server.State.UserFor("testuser");
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCharacter");
                Tap("UIControlManager/UIVillageMenu/_lowerRightCharacterGroupContainer/_btnBag");
                Assert.True(RunUntil(() => IsOpen(UICharacterState.GetDefaultName()), 10), "no character window");
                Assert.Equal("01", Text("UIControlManager/UICharacterState/_imgDetailBg/_btnVip/_txtVip"));
                Tap("UIControlManager/UICharacterState/_imgDetailBg/_btnVip");
                UIScrollList slots = null;
                // Waits until the list exists and holds two slots, one per level; slots keeps the
                // list for the lookups below.
                Assert.True(RunUntil(() => GameObject.Find(Vip + "_scrListVip") != null && (slots = GameObject.Find(Vip + "_scrListVip").GetComponent<UIScrollList>()).Count == 2, 10), "no VIP slots");
                Assert.Equal(("VIP 1", "0 / 400"), (Text(Vip + "_imgVipBg/_txtVip"), Text(Vip + "_imgBarBg/_barVip/_txtBar")));

                Transform level1 = slots.GetItem(0).gameObject.transform.Find("slot/_btnSlotBg");
                Transform level2 = slots.GetItem(1).gameObject.transform.Find("slot/_btnSlotBg");
                // Level 2 is above the user's level, so both its buttons refuse the tap and its
                // special reward shows the state image.
                Assert.False(level2.Find("_imgDailyRewardBg/_btnReward").GetComponent<UIButton>().SimulateTap());
                Assert.False(level2.Find("_imgSpecialRewardBg/_btnReward").GetComponent<UIButton>().SimulateTap());
                Assert.True(level2.Find("_imgSpecialRewardBg/_imgRewardState").gameObject.activeSelf);

                // Summed over every bag entry of the code, so the count holds however the potions
                // are stacked.
                int potions = hero.Bag.Where(i => i.Code == 140110001).Sum(i => i.Amount);
                Assert.True(level1.Find("_imgDailyRewardBg/_btnReward").GetComponent<UIButton>().SimulateTap());
                Tap(PopUpOk);
                Assert.True(RunUntil(() => SingletonGameObjectBase<VipBenefitInfo>.Instance.GetDailyRewardState() && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no daily reward");
                Assert.Equal(potions + 1, hero.Bag.Where(i => i.Code == 140110001).Sum(i => i.Amount));
                // A taken daily reward hides its button.
                Assert.False(level1.Find("_imgDailyRewardBg/_btnReward").gameObject.activeSelf);

                Assert.True(level1.Find("_imgSpecialRewardBg/_btnReward").GetComponent<UIButton>().SimulateTap());
                Tap(PopUpOk);
                Assert.True(RunUntil(() => level1.Find("_imgSpecialRewardBg/_btnGotReward").gameObject.activeSelf && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "no special reward");
                // The special reward's 20 gems bring the user from 100 to 120, on the server and
                // on the client alike.
                Assert.Equal((120, 120), (user.Gem, SingletonBase<GameInfo>.Instance._userInfo._Gem._Value));
                Assert.Equal(2, hero.Bag.Where(i => i.Code == 140310001).Sum(i => i.Amount));
                // The server records level 1 as the only special reward taken.
                Assert.Equal(new[] { 1 }, user.VipSpecialTaken.ToArray());

                // Asks for the daily reward again through the protocol, since its button is
                // hidden; the server refuses and the potions stay one above the count before.
                ProtocolManager.Instance.characterProtocol.RequestChangeReward(1, new[] { new TempItemInfo(140110001, 1) });
                Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null, 10), "a second daily reward was not refused");
                Assert.Equal("This reward has already been taken.", Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
                Assert.Equal(potions + 1, hero.Bag.Where(i => i.Code == 140110001).Sum(i => i.Amount));
            }
            EngineLoop.Reset();
        }
    }
}
