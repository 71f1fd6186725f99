using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FightTests
    {
        private const int FirstStage = 611010001;
        private const string Worldmap = "UIControlManager/UIWorldmap";
        private const string Start = "UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart";
        private const string Attack = "UIControlManager/UISkillBar/_lowerRightContainer/Slot_Attack/_btnAttackBg";
        private const int Monster = 400100001;
        private const string Revive = "UIControlManager/UIRevivePopup/_lowerCenterContainer/";

        /// <summary>
        /// From the village into the first stage, as StageTests shows the way, until the field has
        /// loaded.
        /// </summary>
        internal static void EnterFirstStage()
        {
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
            StartTests.Tap(Worldmap + "/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_" + FirstStage + "/_btnStage");
            StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnSingle");
            Assert.True(StartTests.RunUntil(() => GameObject.Find(Start).GetComponent<UIButton>().controlIsEnabled, 10), "the start button stays disabled");
            StartTests.Tap(Start);
            Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
                && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
        }

        /// <summary>
        /// Left standing, the hero is hit by the monsters' skills until it dies and the revive
        /// popup opens: the revive (90004) takes the stage's price in gems and the hero fights on;
        /// dead again, giving up opens the fail popup, whose village button leads home.
        /// </summary>
        [Fact]
        public void TheHeroFallsRevivesForGemsAndGivesUp()
        {
            GameServer.State.User user = null;
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                user = s.State.UserFor("testuser");
                hero = s.State.AddCharacter(user, StartTests.Knight, "Aria", StartTests.StartItems());
            }))
            {
                int gem = user.Gem;
                EnterFirstStage();
                Player knight = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                float full = knight._CurrentHp;
                Assert.True(StartTests.RunUntil(() => knight._CurrentHp < full, 10), "no monster hit the hero");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRevivePopup.GetDefaultName()), 30), "the revive popup did not open");
                Assert.True(knight._IsDie);
                Assert.Equal("30", SocialTests.Text(Revive + "_btnRevive/_imgPrice/_txtPrice"));

                StartTests.Tap(Revive + "_btnRevive");
                Assert.True(StartTests.RunUntil(() => !StartTests.IsOpen(UIRevivePopup.GetDefaultName()) && !knight._IsDie, 10), "the hero was not revived");
                Assert.Equal(gem - 30, user.Gem);
                Assert.Equal(user.Gem, SingletonBase<GameInfo>.Instance._userInfo._Gem._Value);
                Assert.Equal(full, knight._CurrentHp);
                Assert.True(StartTests.RunUntil(() => knight._CurrentStateKey == Constants.ObjectState.ActorIdle, 5), "the hero does not fight on");

                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRevivePopup.GetDefaultName()), 30), "the revive popup did not open again");
                StartTests.Tap(Revive + "_btnGiveup");
                Assert.True(StartTests.IsOpen(UIStageFailPopup.GetDefaultName()), "giving up opened no fail popup");
                StartTests.Tap("UIControlManager/UIStageFailPopup/_btnVillage");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage
                    && SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not come back");
                Assert.False(hero.ClearedStages.ContainsKey(FirstStage));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// With fewer gems than the revive's price, the revive button is refused by the popup's
        /// own check (the not-enough-gems popup) and no revive reaches the server.
        /// </summary>
        [Fact]
        public void AReviveWithoutTheGemsIsRefused()
        {
            GameServer.State.User user = null;
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                user = s.State.UserFor("testuser");
                user.Gem = 10;
                hero = s.State.AddCharacter(user, StartTests.Knight, "Aria", StartTests.StartItems());
            }))
            {
                EnterFirstStage();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRevivePopup.GetDefaultName()), 40), "the revive popup did not open");
                StartTests.Tap(Revive + "_btnRevive");
                Assert.True(StartTests.IsOpen(UISystemPopUp.GetDefaultName()), "no popup refused the revive");
                EngineLoop.RunFrames(30);
                Assert.True(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._IsDie);
                Assert.Equal(10, user.Gem);
                Assert.Equal(0, hero.Revives);
            }
            EngineLoop.Reset();
        }

        /// <summary>Swings the sword at the monsters until none is left.</summary>
        internal static void KillMonsters()
        {
            Assert.True(StartTests.RunUntil(() => Monsters().Count > 0, 10), "the zone spawned no monsters");
            for (int i = 0; i < 20 && Monsters().Count > 0; i++)
            {
                StartTests.Tap(Attack);
                EngineLoop.RunFrames(15);
            }
            Assert.Empty(Monsters());
        }

        private static System.Collections.Generic.List<MonsterRootBase> Monsters()
        {
            return SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList().OfType<MonsterRootBase>().ToList();
        }

        /// <summary>
        /// The first stage's zone spawns its monsters from the stage's view and the monster rows;
        /// the hero's Attack button hits them until they die; the stage completes only when its
        /// zone is cleared, and then asks the server for the clear (90002).
        /// </summary>
        [Fact]
        public void TheHeroKillsTheZonesMonstersAndTheStageClears()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems())))
            {
                EnterFirstStage();
                Assert.True(StartTests.RunUntil(() => Monsters().Count == 2, 10), "the zone spawned no monsters");
                float full = Monsters()[0]._CurrentHp;
                EngineLoop.RunFrames(30);
                Assert.False(StartTests.IsOpen(UIStageClearResult.GetDefaultName()), "the stage cleared with its monsters alive");

                // Each tap swings the sword; its hit lowers the HP of the monsters it reaches.
                StartTests.Tap(Attack);
                Assert.True(StartTests.RunUntil(() => Monsters().Any(m => m._CurrentHp < full), 5), "the hit took no HP");
                KillMonsters();
                Assert.Equal(2, SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._killMonsterList[Monster]);

                // The zone is cleared, so the stage completes: the clear (90002) is recorded on the
                // server and in the client, and the result screen follows.
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
                Assert.True(hero.ClearedStages.ContainsKey(FirstStage));
                Assert.True(SingletonGameObjectBase<StageManager>.Instance.IsExistClearCount(FirstStage));
                Assert.Equal(hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
            }
            EngineLoop.Reset();
        }
    }
}
