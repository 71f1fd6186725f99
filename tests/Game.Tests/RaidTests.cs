using System.Linq;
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
        /// day's entries; the arena's first boss spawns under the relay's HUD beside the hero, whose
        /// attack turns to it: its relay HP bar shows its name and the HP left (the fill of the
        /// fifth of its HP it is in), and goes with it; the two bosses killed are counted by the relay
        /// and score the league's score of each kill, the hero's death ends the run, and the server's result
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
                MonsterRootBase boss = GameObject.Find("MonsterRootBase").GetComponent<MonsterRootBase>();
                for (int i = 0; i < 20 && boss._CurrentHp == boss._MaxHp; i++)
                {
                    StartTests.Tap(FightTests.Attack);
                    EngineLoop.RunFrames(15);
                }
                string bar = "UIControlManager/UICtnHpBarBossRelay_" + boss._UniqueCode + "_0/_upperCenterContainer/_imgBarBg/";
                Assert.Equal("Slime Chieftain", SocialTests.Text(bar + "_txtName"));
                Assert.Equal(boss._CurrentHp / boss._MaxHp * 5f % 1f, GameObject.Find(bar + "_barHpBg/_barHp").GetComponent<UIProgressBar>().Value, 3);
                ModeBossRelayManager relay = SingletonGameObjectBase<ModeBossRelayManager>.Instance;
                for (int i = 0; i < 20 && !boss._IsDie; i++)
                {
                    StartTests.Tap(FightTests.Attack);
                    EngineLoop.RunFrames(15);
                }
                Assert.True(StartTests.RunUntil(() => GameObject.Find(bar + "_txtName") == null, 5), "the dead boss's HP bar stays");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("MonsterRootBase") != null && !GameObject.Find("MonsterRootBase").GetComponent<MonsterRootBase>()._IsDie, 30), "no second boss");
                boss = GameObject.Find("MonsterRootBase").GetComponent<MonsterRootBase>();
                for (int i = 0; i < 40 && !boss._IsDie; i++)
                {
                    StartTests.Tap(FightTests.Attack);
                    EngineLoop.RunFrames(15);
                }
                relay.DieHero();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIModeResultBossRelay.GetDefaultName()), 30), "no result");
                Assert.Equal(("350", "350", "2", "200"), (SocialTests.Text(Result + "_txtScore"), SocialTests.Text(Result + "_txtTotalScore"),
                    SocialTests.Text(Result + "_txtKillCount"), SocialTests.Text(Result + "_txtExp")));
                Assert.Equal(350, hero.RelayPoint);

                StartTests.Tap(Result + "_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not come back");
                Assert.True(GameObject.Find("UIControlManager/UIChatSmall/_btnChat") != null, "no chat in the village");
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

        private const string InfinityMission = "UIControlManager/UIDailyMission/_btnOutBg/_btnInBg/_scrollList/UIDailyListSlotRoot/slot/_btn/UIBtnDailyMission3/_btnBg/_btn";
        private const string InfinityResult = "UIControlManager/UIModeResultInfinity/";

        /// <summary>
        /// The infinity tower from the daily mission's shortcut: the window shows the day's entries
        /// the server gives, its start takes an entry and the arena's rounds run, the second after
        /// the first's monsters are killed; after the last the server scores the rounds cleared
        /// (round and clear scores, the best run kept) and pays their hero coins, and the result
        /// shows the score and the coins; its OK goes back to the village.
        /// </summary>
        [Fact]
        public void TheInfinityTowerRunsItsRoundsToTheResult()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s => hero = InfinityHero(s)))
            {
                EnterInfinity();
                Assert.Equal("[#FECF3E]5 / 5 left", SocialTests.Text("UIControlManager/UIInfinity/_btnInfoOutBg/_btnInfoInBg/_txtEnterCount/_txtEnterCountValue"));
                StartTests.Tap("UIControlManager/UIInfinity/_btnInfoOutBg/_btnStart");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("MonsterRootBase") != null, 30), "no monster spawned");
                Assert.Equal(1, hero.ModeEntries["infinity"]);
                Assert.Equal("1", SocialTests.Text("UIControlManager/UIModeInfinityHUD/_txtRound"));
                for (int i = 0; i < 80 && !StartTests.IsOpen(UIModeResultInfinity.GetDefaultName()); i++)
                {
                    StartTests.Tap(FightTests.Attack);
                    EngineLoop.RunFrames(15);
                }
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIModeResultInfinity.GetDefaultName()), 10), "no result");
                Assert.Equal(("2", "380", "50"), (SocialTests.Text(InfinityResult + "_txtRound"), SocialTests.Text(InfinityResult + "_txtScore"),
                    SocialTests.Text(InfinityResult + "_txtHeroCoin")));
                Assert.Equal((380, 50), (hero.InfinityPoint, hero.HeroCoin));

                StartTests.Tap(InfinityResult + "_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not come back");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A round's time running out ends the run: the round's monsters die with the game-over
        /// banner, and the result counts no round cleared, so the server scores nothing and the best
        /// run stays.
        /// </summary>
        [Fact]
        public void TheInfinityTowersTimeOverIsGameOverWithNoRoundCleared()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = InfinityHero(s);
                hero.InfinityPoint = 200;
            }))
            {
                EnterInfinity();
                StartTests.Tap("UIControlManager/UIInfinity/_btnInfoOutBg/_btnStart");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIModeInfinityHUD.GetDefaultName()), 30), "the tower did not start");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIModeGameOver.GetDefaultName()), 30), "no game over");
                Assert.All(SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList().OfType<MonsterRootBase>(), m => Assert.True(m._IsDie, "a monster outlives the game over"));
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIModeResultInfinity.GetDefaultName()), 10), "no result");
                Assert.Equal(("1", "0"), (SocialTests.Text(InfinityResult + "_txtRound"), SocialTests.Text(InfinityResult + "_txtHeroCoin")));
                Assert.Equal((200, 0), (hero.InfinityPoint, hero.HeroCoin));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The tower entered from the square (where a raid that is over leads), which leaves no
        /// zone assets loaded, starts as from the village: the round's monster spawns and its clock
        /// runs down.
        /// </summary>
        [Fact]
        public void TheInfinityTowerStartsFromTheSquare()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                InfinityHero(s);
                BossRaidTests.OpenRaid(s);
            }))
            {
                EngineLoop.RegisterLevel("Arena", null);
                BossRaidTests.EnterSquare(server);
                OpenInfinity();
                StartTests.Tap("UIControlManager/UIInfinity/_btnInfoOutBg/_btnStart");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("MonsterRootBase") != null, 30), "no monster spawned");
                Assert.True(StartTests.RunUntil(() => SocialTests.Text("UIControlManager/UIModeInfinityHUD/_barTime/_txtTime") == "00:55", 10), "the clock does not run");
            }
            EngineLoop.Reset();
        }

        private static GameServer.State.Character InfinityHero(GameServer.Server server)
        {
            GameServer.State.Character hero = server.State.AddCharacter(server.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
            hero.Level = 10;
            return hero;
        }

        private static void EnterInfinity()
        {
            EngineLoop.RegisterLevel("Arena", null);
            SocialTests.EnterVillage();
            OpenInfinity();
        }

        /// <summary>The to-do group's daily missions, whose infinity mission opens the tower's window.</summary>
        private static void OpenInfinity()
        {
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnTodo");
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightToDoGroupContainer/_btnDaillyMission");
            Assert.True(StartTests.RunUntil(() => GameObject.Find(InfinityMission) != null, 10), "no infinity mission");
            StartTests.Tap(InfinityMission);
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIInfinity.GetDefaultName()), 10), "the tower's window did not open");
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
