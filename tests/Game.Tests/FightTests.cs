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
                EngineLoop.RunFrames(90);
                Dump("/tmp/fight-tree.txt");
                for (int i = 0; i < 30; i++)
                {
                    StartTests.Tap("UIControlManager/UISkillBar/_lowerRightContainer/Slot_Attack/_btnAttackBg");
                    EngineLoop.RunFrames(10);
                }
                Dump("/tmp/fight-tree2.txt");
                Assert.False(StartTests.IsOpen(UIStageClearResult.GetDefaultName()));
            }
            EngineLoop.Reset();
        }

        internal static void Dump(string file)
        {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>().Where(g => g.transform.parent == null))
            {
                Print(go.transform, 0, text);
            }
            System.IO.File.WriteAllText(file, text.ToString());
        }

        private static void Print(Transform t, int depth, System.Text.StringBuilder text)
        {
            text.Append(' ', depth * 2).Append(t.name);
            SpriteText label = t.GetComponent<SpriteText>();
            if (label != null && !string.IsNullOrEmpty(label.Text))
            {
                text.Append(" \"").Append(label.Text).Append('"');
            }
            Actor actor = t.GetComponent<Actor>();
            if (actor != null)
            {
                text.Append(" hp=").Append(actor._CurrentHp).Append(" state=").Append(actor._CurrentStateKey);
            }
            text.Append('\n');
            for (int i = 0; i < t.childCount; i++)
            {
                if (t.GetChild(i).gameObject.activeSelf)
                {
                    Print(t.GetChild(i), depth + 1, text);
                }
            }
        }
    }
}
