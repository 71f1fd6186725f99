using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PartyTests
    {
        private const string Worldmap = "UIControlManager/UIWorldmap";
        private const string Prepare = "UIControlManager/UIStagePrepare/_imgCharacterBg/";

        /// <summary>
        /// The world map's party play: random matching finds no player before its time, so the
        /// server draws an AI partner among the other users' heroes (161200, with the request's
        /// base fields naming the asker); the prepare screen takes it, and the stage is played
        /// with the partner beside the hero until it is cleared.
        /// </summary>
        [Fact]
        public void AnAIPartnerJoinsTheCoopStageToItsClear()
        {
            GameServer.State.Character partner = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                partner = s.State.AddCharacter(s.State.UserFor("other"), StartTests.Knight, "Brann", StartTests.StartItems());
            }))
            {
                SocialTests.EnterVillage();
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                StartTests.Tap(Worldmap + "/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_611010001/_btnStage");
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnMulti");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Prepare + "_btnRandom") != null, 10), "the party play's prepare screen did not open");
                StartTests.Tap(Prepare + "_btnRandom");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<StageManager>.Instance._AutoPlayerSequence == partner.Seq, 40), "no AI partner came");
                StartTests.Tap(Prepare + "_btnStart");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
                    && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
                Assert.Equal(new[] { "Aria", "Brann" }, SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList().OfType<Player>().Select(p => p.name).OrderBy(n => n));
                FightTests.KillMonsters();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
            }
            EngineLoop.Reset();
        }
    }
}
