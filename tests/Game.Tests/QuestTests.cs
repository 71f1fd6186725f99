using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.SocialTests;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class QuestTests
    {
        private const string ToDoGroup = "UIControlManager/UIVillageMenu/_lowerRightToDoGroupContainer/";
        private const string QuestInfo = "UIControlManager/UIQuest/UIQuestInfo/";
        private const string LoginMission = "UIControlManager/UIDailyMission/_btnOutBg/_btnInBg/_scrollList/UIDailyListSlotRoot/slot/_btn/UIBtnDailyMission1";
        private const int DailyLogin = 520001001;

        /// <summary>
        /// The village menu's to-do group: the quest window shows the quest the server gave the new
        /// hero from the quest table, offered to be accepted; the daily mission window shows the
        /// login mission (counted at entry) ready, and taking it pays its gold to the hero on the
        /// server and on the screen and marks it taken.
        /// </summary>
        [Fact]
        public void TheToDoGroupShowsTheGivenQuestAndPaysTheLoginMission()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
                Tap(ToDoGroup + "_btnQuest");
                Assert.True(IsOpen(UIQuest.GetDefaultName()), "the quest window did not open");
                RenewalQuest quest = SingletonGameObjectBase<QuestManager>.Instance.GetRenewalQuest(hero.Quests.Single().Seq);
                Assert.Equal(hero.Quests.Single().Code, quest._Code);
                Assert.Equal(QuestState.Give, quest._CurrentQuestState);
                Assert.Equal(quest._Name, Text("UIControlManager/UIQuest/_scrList/UIQuestSlotRoot/slot/_txtQuestName"));
                Assert.Equal(quest._Name, Text(QuestInfo + "_imgQuestTitleBox/_txtQuestName"));
                Assert.NotNull(GameObject.Find(QuestInfo + "_btnQuestConfirm"));

                Tap("UIControlManager/UIQuest/UICommonBase(Clone)/_upperCenterContainer/_btnPre");
                Tap(ToDoGroup + "_btnDaillyMission");
                Assert.True(RunUntil(() => GameObject.Find(LoginMission) != null && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the daily missions are not listed");
                int gold = hero.Gold;
                Tap(LoginMission + "/_btnBg/_btn");
                Assert.True(RunUntil(() => hero.DailyRewarded.Contains(DailyLogin) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the login mission's reward was not taken");
                Assert.Equal(gold + 100, hero.Gold);
                Assert.Equal(hero.Gold, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
                Assert.Equal(AchieveState.GotReward, SingletonGameObjectBase<AchievementManager>.Instance.GetDailyAchieveList().Single(a => a._tableCode == DailyLogin)._state);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The accepted stage quest's quick-move button opens the world map and, on it, the prepare
        /// screen of the quest's stage.
        /// </summary>
        [Fact]
        public void TheStageQuestsQuickMoveOpensTheStagePrepareScreen()
        {
            using (GameServer.Server server = Boot(s => s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
                Tap(ToDoGroup + "_btnQuest");
                Tap(QuestInfo + "_btnQuestConfirm");
                string accept = "UIControlManager/UIQuestMent/_lowerCenterContainer/_mentContainer/_uiBtnConfirm";
                Assert.True(RunUntil(() => GameObject.Find(accept) != null, 5), "no quest talk");
                Tap(accept);
                Assert.True(RunUntil(() => GameObject.Find(QuestInfo + "_btnQuestQuickMove") != null, 5), "the quest was not accepted");
                Tap(QuestInfo + "_btnQuestQuickMove");
                Assert.True(RunUntil(() => IsOpen(UIStagePrepare.GetDefaultName()), 5), "the prepare screen did not open");
            }
            EngineLoop.Reset();
        }
    }
}
