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
        /// hero's own name, each with its own text (before it, with no friend, the stamina send
        /// refuses under its title).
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
                Tap("UIControlManager/UIFriend/_btnOutBg/UIBtnFriendList/_btnBg/_btnSendAll");
                Assert.True(RunUntil(() => GameObject.Find(PopUpOk) != null, 10) && SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle") == "Send Stamina", "no titled refusal with no friend");
                Tap(PopUpOk);
                EngineLoop.Frame();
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
                Assert.Equal(new[] { 522002001, GoldAchieve, 522005001 }, hero.Achieves.Keys.OrderBy(k => k));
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

        /// <summary>
        /// Taking the login mission's reward counts toward the mission of finishing the dailies:
        /// the login row shows the reward taken (no button text) and the top bar reads 33.3% (one of three).
        /// </summary>
        [Fact]
        public void ATakenDailyRewardShowsTakenAndMovesTheFinishingBar()
        {
            const string Daily = "UIControlManager/UIDailyMission/_btnOutBg/";
            const string Login = Daily + "_btnInBg/_scrollList/UIDailyListSlotRoot/slot/_btn/UIBtnDailyMission1/_btnBg/_btn";
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                SocialTests.EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
                Tap("UIControlManager/UIVillageMenu/_lowerRightToDoGroupContainer/_btnDaillyMission");
                Assert.True(RunUntil(() => GameObject.Find(Login) != null && SocialTests.Text(Login + "/_txtBtn") == "Take", 10), "the login reward is not offered");
                Tap(Login);
                Assert.True(RunUntil(() => SocialTests.Text(Login + "/_txtBtn") == "", 10), "the login row does not show its reward taken");
                Assert.Equal("33.3%", SocialTests.Text(Daily + "_btnInTopBg/UIBtnDailyCompleteMission/_btnBg/_imgBarBg/_txtBar"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A quest is taken on through its dialogue: the quest window's accept opens the quest
        /// giver's words (UIQuestMent) with the reward box, and its accept has the server hold the
        /// quest as accepted (100001); the window lists it in progress.
        /// </summary>
        [Fact]
        public void AQuestIsAcceptedThroughItsDialogue()
        {
            const string Ment = "UIControlManager/UIQuestMent/_lowerCenterContainer/_mentContainer/";
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                SocialTests.EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
                Tap("UIControlManager/UIVillageMenu/_lowerRightToDoGroupContainer/_btnQuest");
                Tap("UIControlManager/UIQuest/UIQuestInfo/_btnQuestConfirm");
                Assert.True(RunUntil(() => GameObject.Find(Ment + "_uiBtnConfirm") != null, 5), "the quest dialogue did not open");
                Assert.StartsWith("Clear the first stage", SocialTests.Text(Ment + "_uitxtMent"));
                Tap(Ment + "_uiBtnConfirm");
                Assert.True(RunUntil(() => hero.Quests.Single().Step == 2 && !IsOpen("UIQuestMent"), 10), "the quest was not accepted");
                Assert.Equal("In progress", SocialTests.Text("UIControlManager/UIQuest/_scrList/UIQuestSlotRoot/slot/_containerQuestState/_txtQuestState"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// An accepted quest to clear the first stage, with the stage cleared: in the village the
        /// quest completes (100001); the quest window's complete has the quest giver, who lives at
        /// the church, say the completion words with the reward box, whose button takes the reward
        /// (100002): the server pays the quest's gold and holds it done, and the quest window lets it go.
        /// </summary>
        [Fact]
        public void AClearedStageCompletesItsQuestAndTheQuestPays()
        {
            const string Ment = "UIControlManager/UIQuestMent/_lowerCenterContainer/";
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.GiveQuest(hero, 501111002, 1).Step = 2;
                hero.ClearedStages[611010001] = new[] { 1, 0, 0 };
                hero.StageClears[611010001] = 1;
            }))
            {
                SocialTests.EnterVillage();
                Assert.True(RunUntil(() => hero.Quests.Single().Step == 100, 10), "the cleared stage did not complete the quest");
                int gold = hero.Gold;
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
                Tap("UIControlManager/UIVillageMenu/_lowerRightToDoGroupContainer/_btnQuest");
                Tap("UIControlManager/UIQuest/UIQuestInfo/_btnQuestComplete");
                Assert.True(RunUntil(() => GameObject.Find(Ment + "_mentContainer/_uiBtnComplete") != null, 5), "the completion words did not open");
                Assert.Equal("Elder", SocialTests.Text(Ment + "_uitxtNpcName"));
                Tap(Ment + "_mentContainer/_uiBtnComplete");
                Assert.True(RunUntil(() => hero.QuestsDone.Contains(501111002), 10), "the quest's reward was not taken");
                Assert.Equal(gold + 100, hero.Gold);
                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UIQuest/_scrList/UIQuestSlotRoot") == null
                    && GameObject.Find("UIControlManager/UIQuest/UIQuestInfo") == null, 5), "the quest window still lists the rewarded quest");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The chapters (areas) on the world map: a hero who has cleared a stage of the first
        /// chapter sees its intro over the world map (UIQuestChapterStart), and closing it has the
        /// server hold it watched (90020); the clear that has every stage of the chapter cleared
        /// ends it, and back in the village the world map shows the chapter's end (UIQuestChapterEnd).
        /// </summary>
        [Fact]
        public void AChaptersIntroAndEndShowOverTheWorldMap()
        {
            const int Area = 600100001;
            const string Worldmap = "UIControlManager/UIWorldmap/";
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                hero.ClearedStages[611010002] = new[] { 0, 0, 0 };
            }))
            {
                SocialTests.EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                Assert.True(RunUntil(() => IsOpen("UIQuestChapterStart"), 5), "the chapter's intro did not show");
                Assert.Equal("The Grassland", SocialTests.Text("UIControlManager/UIQuestChapterStart/_txtName"));
                Tap("UIControlManager/UIQuestChapterStart/_btnClose");
                Assert.True(RunUntil(() => hero.WatchedAreas.Contains(Area) && !IsOpen("UIQuestChapterStart"), 5), "the intro was not held watched");

                Tap(Worldmap + "_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_611010001/_btnStage");
                Tap(Worldmap + "_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart").GetComponent<UIButton>().controlIsEnabled, 10), "the start button stays disabled");
                Tap("UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart");
                Assert.True(RunUntil(() => SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
                FightTests.KillMonsters();
                Assert.True(RunUntil(() => IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
                Assert.Contains(Area, hero.EndedAreas);
                Assert.False(IsOpen("UIQuestChapterEnd"), "the chapter's end showed in the field");
                Tap("UIControlManager/UIStageClearResult/_btnVillage");
                Assert.True(RunUntil(() => IsOpen("UIQuestChapterEnd"), 60), "the chapter's end did not show");
                Assert.Equal("The Grassland", SocialTests.Text("UIControlManager/UIQuestChapterEnd/_txtName"));
            }
            EngineLoop.Reset();
        }
    }
}
