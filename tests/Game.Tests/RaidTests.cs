using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class RaidTests
    {
        private const string Entrance = "UIControlManager/UIBuildingEntrance";
        private const string Result = "UIControlManager/UIModeResultBossRelay/";

        /// <summary>
        /// The dungeon's boss relay: the hero's record is asked and a run starts on one of the
        /// day's entries; the arena's first boss spawns under the relay's HUD; a boss killed scores
        /// the league's score for one kill, the hero's death ends the run, and the server's result
        /// (the points added to the season's, the experience) shows on the result screen, whose OK
        /// goes back to the village.
        /// </summary>
        [Fact]
        public void TheBossRelayRunsFromTheDungeonToItsResult()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.Level = 10;
            }))
            {
                EngineLoop.RegisterLevel("Arena", null);
                EnterBossRelay();
                Assert.True(StartTests.RunUntil(() => GameObject.Find("MonsterRootBase") != null, 30), "no boss spawned");
                Assert.True(StartTests.IsOpen(UIModeBossRelayHUD.GetDefaultName()));
                Assert.Equal(1, hero.ModeEntries["relay"]);

                ModeBossRelayManager relay = SingletonGameObjectBase<ModeBossRelayManager>.Instance;
                relay.DieMonster(GameObject.Find("MonsterRootBase").GetComponent<MonsterRootBase>(), 0f);
                relay.DieHero();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIModeResultBossRelay.GetDefaultName()), 30), "no result");
                Assert.Equal(("100", "100", "1", "100"), (SocialTests.Text(Result + "_txtScore"), SocialTests.Text(Result + "_txtTotalScore"),
                    SocialTests.Text(Result + "_txtKillCount"), SocialTests.Text(Result + "_txtExp")));
                Assert.Equal(100, hero.RelayPoint);

                StartTests.Tap(Result + "_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not come back");
            }
            EngineLoop.Reset();
        }

        /// <summary>With the day's entries used up the server refuses the start and the hero stays in the village.</summary>
        [Fact]
        public void TheBossRelayIsRefusedWithNoEntryLeft()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.Level = 10;
                hero.ModeEntries["relay"] = 5;
            }))
            {
                EnterBossRelay();
                StartTests.RunUntil(() => false, 2);
                Assert.Equal(SceneType.MyVillage, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
                Assert.Equal(5, hero.ModeEntries["relay"]);
            }
            EngineLoop.Reset();
        }

        private static void EnterBossRelay()
        {
            SocialTests.EnterVillage();
            VillageTests.EnterQuickMove();
            StartTests.Tap(VillageTests.QuickMoveButton(SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding(200100012)) + "/_quickButton");
            StartTests.Tap(Entrance + "/_btnAction3");
        }
    }
}
