using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.SocialTests;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class AchieveTests
    {
        private const string AchieveList = "UIControlManager/UIAchieve/_scrollList";
        private const int Completed = 522005001;
        private const int Going = 522002001;

        /// <summary>
        /// The village menu's to-do group opens the achievement window on the hero's achievements
        /// as the server keeps them, the completed one first with its reward offered; taking it pays
        /// its gold to the hero on the server and on the screen, and the window shows it as taken.
        /// </summary>
        [Fact]
        public void TheAchieveWindowListsTheHerosAchievementsAndPaysACompletedOne()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                hero.Achieves[Completed] = 2;
                hero.Achieves[Going] = 3;
            }))
            {
                EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
                Tap("UIControlManager/UIVillageMenu/_lowerRightToDoGroupContainer/_btnAchieve");
                Assert.True(IsOpen(UIAchieve.GetDefaultName()), "the achievement window did not open");
                Assert.Equal(new[] { (Completed, AchieveState.Complete), (Going, AchieveState.Progress) }, Listed());
                Assert.Equal("2/2", Text(AchieveList + "/UIAchieveSlotRoot/slot/_txtProgress"));

                int gold = hero.Gold;
                Tap(AchieveList + "/UIAchieveSlotRoot/slot/_btnReward");
                Assert.True(RunUntil(() => hero.AchieveRewarded.Contains(Completed) && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the achievement's reward was not taken");
                Assert.Equal(gold + 500, hero.Gold);
                Assert.Equal(hero.Gold, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
                Assert.Equal(new[] { (Going, AchieveState.Progress), (Completed, AchieveState.GotReward) }, Listed());
                Assert.Equal("3/10", Text(AchieveList + "/UIAchieveSlotRoot/slot/_txtProgress"));
                Assert.Null(GameObject.Find(AchieveList + "/UIAchieveSlotRoot/slot/_btnReward"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// An achievement told a progress it already holds (as the pet window tells the count of
        /// pets at the top level each time it opens) sends nothing: the hero's progress on the
        /// server stays as it was, not wiped to nothing.
        /// </summary>
        [Fact]
        public void AnUnchangedProgressLeavesTheServersProgressAlone()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                hero.Achieves[Going] = 3;
            }))
            {
                EnterVillage();
                SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo((AchieveType)(Going / 1000), 3);
                Assert.False(RunUntil(() => hero.Achieves[Going] != 3, 2), "the progress was sent as " + hero.Achieves[Going]);
                Assert.Equal(3, SingletonGameObjectBase<AchievementManager>.Instance.GetAchieve(Going)._progressValue);
            }
            EngineLoop.Reset();
        }

        private static List<(int, AchieveState)> Listed()
        {
            UIScrollList list = GameObject.Find(AchieveList).GetComponent<UIScrollList>();
            return Enumerable.Range(0, list.Count).Select(i => list.GetItem(i).gameObject.GetComponent<UIAchieveSlotRoot>()._itemSlot._info)
                .Select(a => (a._tableCode, a._state)).ToList();
        }
    }
}
