using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class PathsTests
    {
        private const string FindTab = "UIControlManager/UIFriend/_btnOutBg/UIBtnFriendFind/_btnBg/";
        private const string PopUpMent = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent";
        private const string PopUpOk = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk";
        private const int GoldAchieve = 522003001;
        private const string Slot = "UIControlManager/UIAchieve/_scrollList/UIAchieveSlotRoot/slot/";

        /// <summary>
        /// The friend search tells its two refusals apart on screen: a name no hero holds, and the
        /// hero's own name, each with its own text.
        /// </summary>
        [Fact]
        public void AFriendSearchSaysNotFoundAndThatIsYouApart()
        {
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                SocialTests.EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCommunity");
                Tap("UIControlManager/UIVillageMenu/_lowerRightCommunityGroupContainer/_btnFriend");
                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UIFriend/_btnOutBg/UIBtnFriendList") != null, 10), "the friend list did not open");
                Tap("UIControlManager/UIFriend/_btnTabBg3");
                TypeText(FindTab + "_txtFind", "Nobody");
                Tap(FindTab + "_btnFind");
                Assert.True(RunUntil(() => GameObject.Find(PopUpMent) != null, 10), "no refusal for an unknown name");
                Assert.Equal("No hero of that name was found.", SocialTests.Text(PopUpMent));
                Tap(PopUpOk);
                TypeText(FindTab + "_txtFind", "Aria");
                Tap(FindTab + "_btnFind");
                Assert.True(RunUntil(() => GameObject.Find(PopUpMent) != null && SocialTests.Text(PopUpMent) == "That is you.", 10), "no refusal for the hero's own name");
            }
            EngineLoop.Reset();
        }
    

        /// <summary>
        /// The world map's area pictures, its replay reward icons and the prepare screen ask for
        /// their pictures with their bundles loaded first, and a slot with no picture (key 0 or
        /// -1) asks for none: no bundle or resource error is logged on the way.
        /// </summary>
        [Fact]
        public void TheWorldMapAndThePrepareScreenLoadTheirPicturesWithoutErrors()
        {
            List<string> errors = new List<string>();
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                SocialTests.EnterVillage();
                Application.RegisterLogCallback(delegate(string condition, string stackTrace, LogType type)
                {
                    if (type == LogType.Error)
                    {
                        errors.Add(condition);
                    }
                });
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                Tap("UIControlManager/UIWorldmap/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_611010001/_btnStage");
                Tap("UIControlManager/UIWorldmap/_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.True(IsOpen(UIStagePrepare.GetDefaultName()), "the prepare screen did not open");
                Assert.Empty(errors);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A new hero has no achievements: the server opens the ones the data starts with when the
        /// village asks for the list; gold gained (as a stage clear adds it) moves the gold achievement
        /// to complete, and the achievement window pays it.
        /// </summary>
        [Fact]
        public void ANewHerosFirstAchievementsOpenAndGainedGoldCompletesOne()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                SocialTests.EnterVillage();
                Assert.Equal(new[] { 522001001, 522002001, GoldAchieve }, hero.Achieves.Keys.OrderBy(k => k));
                // The stage clear's reply adds the run's gold this way (StageProtocol.ReceiveStageClear).
                SingletonBase<GameInfo>.Instance.AddGold(120);
                Assert.True(RunUntil(() => hero.Achieves[GoldAchieve] == 100 && SingletonGameObjectBase<AchievementManager>.Instance.GetCompleteCount() == 1, 10), "the gold did not move its achievement");
                int gold = hero.Gold;
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
                Tap("UIControlManager/UIVillageMenu/_lowerRightToDoGroupContainer/_btnAchieve");
                Assert.Equal("Gold finder", SocialTests.Text(Slot + "_txtName"));
                Tap(Slot + "_btnReward");
                Assert.True(RunUntil(() => hero.AchieveRewarded.Contains(GoldAchieve), 10), "the achievement's reward was not taken");
                Assert.Equal(gold + 200, hero.Gold);
            }
            EngineLoop.Reset();
        }
    }
}
