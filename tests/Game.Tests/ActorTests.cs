/*
 * These tests run the game's own cheat, buff and state-machine code on objects built by hand and
 * step the engine one frame at a time. The cheat tests send a text line to DoCheatFromString and
 * read the result back through IsCheatSucceeded and GetCheatedParameter. The shield tests wrap a
 * buff event with BuffMaker, hand it to the knight, and compare what ReduceDamage lets through.
 * The knockback test first gives the knight animation clips, table files and equipment, because
 * Spawn needs them before the knight can reach idle. Each frame it calls EngineLoop.Frame and then
 * the state machine's Update.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Cheats as the chat's "///" line runs them, shields as Actor.ReduceDamage applies them, and
    /// the auto-battle knight's states as its state machine runs them.
    /// </summary>
    public class ActorTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Reset runs before each one. A test never
        /// starts from state left behind by an earlier test.
        /// </summary>
        public ActorTests()
        {
            EngineLoop.Reset();
        }

        [Fact]
        public void CheatStringRunsTheCheatItNames()
        {
            CheatManager cheats = SingletonGameObjectBase<CheatManager>.Instance;

            // The first word names the cheat and the rest are its parameters. Only that exact
            // cheat is marked as succeeded, not its "always" form and not an unrelated cheat.
            Assert.True(cheats.DoCheatFromString("cheattime 3"));

            Assert.Equal(3f, Time.timeScale);
            Assert.True(cheats.IsCheatSucceeded("cheattime"));
            Assert.False(cheats.IsCheatSucceeded("alwayscheattime"));
            Assert.False(cheats.IsCheatSucceeded("superpower"));
        }

        [Fact]
        public void CheatParametersAreParsedAndABadOneFailsTheCheat()
        {
            CheatManager cheats = SingletonGameObjectBase<CheatManager>.Instance;

            Assert.True(cheats.DoCheatFromString("alwayssuperpower on"));
            // The text "on" is stored as the boolean true in parameter slot 0, not as a string.
            Assert.Equal(true, cheats.GetCheatedParameter("alwayssuperpower", 0));

            // "maybe" cannot be read as a boolean, so the cheat fails. It also clears the
            // succeeded mark that the previous call set.
            Assert.False(cheats.DoCheatFromString("alwayssuperpower maybe"));
            Assert.False(cheats.IsCheatSucceeded("alwayssuperpower"));
            // A parameter list this cheat rejects makes DoCheatFromString return false rather than
            // throw.
            Assert.False(cheats.DoCheatFromString("setstat 10 20"));
        }

        [Fact]
        public void UnknownCheatGoesWholeToTheCheatPage()
        {
            CheatManager cheats = SingletonGameObjectBase<CheatManager>.Instance;

            // A name with no cheat of its own still returns true. The whole line, name and
            // argument together, becomes the single parameter of the cheatpage cheat.
            Assert.True(cheats.DoCheatFromString("givegold 500"));

            Assert.True(cheats.IsCheatSucceeded("cheatpage"));
            Assert.Equal("givegold 500", cheats.GetCheatedParameter("cheatpage", 0));
        }

        /// <summary>
        /// The knight starts at 1000 HP, so no hit in the shield tests can kill it while damage is
        /// compared.
        /// </summary>
        private static KnightBase MakeKnight()
        {
            KnightBase knight = new GameObject("knight").AddComponent<KnightBase>();
            // Player.Setup gives every player its status before it plays; here it holds no bonuses.
            knight._StatusRenewal = new PlayerStatusRenewal(0, knight);
            knight._CurrentHp = 1000f;
            return knight;
        }

        /// <summary>
        /// The buff lasts 10 seconds. The shield tests advance no frames, so it cannot run out
        /// before the asserts.
        /// </summary>
        private static BuffEvent MakeBuff(ObjectBase owner, BuffCodes code, float value, BuffValueType valueType)
        {
            return new BuffEvent(new BuffEventInfo(0) { _Owner = owner, _BuffCode = (int)code, _BuffTotalTime = 10f, _BuffValue = value, _BuffValueType = valueType });
        }

        [Fact]
        public void WaterShieldTakesHitsUntilItsStrengthIsUsedUp()
        {
            KnightBase knight = MakeKnight();
            knight.TakeBuffProcess(BuffMaker.MakeBuff(MakeBuff(knight, BuffCodes.WaterShield, 100f, BuffValueType.Constant), knight));

            // The shield has strength 100. Against a 150 hit it absorbs 100 and lets 50 through,
            // which uses it up, so the next 30 hit passes whole.
            Assert.Equal(50f, knight.ReduceDamage(150f));
            Assert.Equal(30f, knight.ReduceDamage(30f));
        }

        [Fact]
        public void UnholyShieldCutsEveryHitByItsShare()
        {
            KnightBase knight = MakeKnight();
            knight.TakeBuffProcess(BuffMaker.MakeBuff(MakeBuff(knight, BuffCodes.UnholyShield, 0.3f, BuffValueType.Percent), knight));

            // A percent shield of 0.3 lets 70 of 100 through on every hit and is never used up.
            // The precision of 3 absorbs float error from the 0.3 share.
            Assert.Equal(70f, knight.ReduceDamage(100f), 3);
            Assert.Equal(70f, knight.ReduceDamage(100f), 3);
        }

        [Fact]
        public void KnockedBackAutoKnightFightsOnOnlyAfterItsMotion()
        {
            KnightBase knight = MakeKnight();
            // With the AI flag set beside Player, the state machine is expected to run the
            // AutoPlayer states asserted below.
            knight.SetExistType(Constants.ActorExistType.AI | Constants.ActorExistType.Player);
            GameObject mesh = new GameObject("mesh");
            mesh.transform.parent = knight.transform;
            Animation clips = mesh.AddComponent<Animation>();
            // Every clip lasts 0.5 seconds. Its name carries the "pc_knight_" prefix that
            // Initialize receives, so the controller can find it.
            foreach (string clip in new[] { "idle_001", "knockback_001", "run_001", "atk_idle_001", "damage_001" })
            {
                clips.AddClip(new AnimationClip { length = 0.5f }, "pc_knight_" + clip);
            }
            knight._AnimationController = mesh.AddComponent<AnimationControllerBase>();
            knight._AnimationController.Initialize(knight, "pc_knight_", string.Empty);
            // A spawned player is built from its weapon, helmet and armor, read in the item table;
            // the table and the parts' bundles are there as the download leaves them.
            System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "1.dat"), "tables");
            // One .dat file per part code, with the code itself as its text, stands for each
            // downloaded part bundle.
            foreach (string part in new[] { "200111", "200112", "200113" })
            {
                System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, part + ".dat"), part);
            }
            // LoadDataTables reads the files written just above, so it must come after them and
            // before the equipment is set.
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.LoadDataTables(null);
            knight._EquipmentController.SetEquipedItems(new System.Collections.Generic.Dictionary<Constants.EquipmentParts, EquipmentItem>
            {
                { Constants.EquipmentParts.Weapon, new EquipmentItem(101010001, 1) },
                { Constants.EquipmentParts.Helmet, new EquipmentItem(101030001, 1) },
                { Constants.EquipmentParts.Armor, new EquipmentItem(101040001, 1) },
            });
            knight.Spawn();
            // The parts' bundles load over the next frame; with the model there the knight starts idle.
            for (int frame = 0; frame < 3; frame++)
            {
                EngineLoop.Frame();
                // The test owns the state machine's ticking, so Update follows each Frame and sees
                // what that frame loaded.
                knight._StateMachine.Update();
            }
            Assert.Equal(Constants.ObjectState.AutoPlayerIdle, knight._StateMachine._CurrentKey);
            // With no sub weapon the sword is held in the right hand only; the left hand stays empty.
            Assert.Equal(0, GameUtil.FindTransformByName(knight.transform, ObjectPartsControllerBase._LeftWeaponPartsName).childCount);

            knight.ChangeState(Constants.ObjectState.AutoPlayerKnockback);
            // The loop steps whole frames until at least 0.8 seconds have passed, which is longer
            // than the 0.5-second knockback clip. The knight must still be in knockback at that
            // point.
            for (float time = 0f; time < 0.8f; time += EngineLoop.FrameTime)
            {
                EngineLoop.Frame();
                knight._StateMachine.Update();
            }
            Assert.Equal(Constants.ObjectState.AutoPlayerKnockback, knight._StateMachine._CurrentKey);

            // About 0.4 seconds more, roughly 1.2 seconds in all, must be enough for the knockback
            // to end and the knight to return to idle.
            for (float time = 0f; time < 0.4f; time += EngineLoop.FrameTime)
            {
                EngineLoop.Frame();
                knight._StateMachine.Update();
            }
            Assert.Equal(Constants.ObjectState.AutoPlayerIdle, knight._StateMachine._CurrentKey);
        }
    }
}
