using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class FightTests
    {
        private const int FirstStage = 611010001;
        private const int SecondStage = 611010002;
        private const string Worldmap = "UIControlManager/UIWorldmap";
        private const string Start = "UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart";
        internal const string Attack = "UIControlManager/UISkillBar/_lowerRightContainer/Slot_Attack/_btnAttackBg";
        private const int Monster = 400100001;
        private const int HpPotion = 100210008;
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
                Assert.Null(GameObject.Find(Revive + "_btnRevive/_containerFreeRevive"));

                StartTests.Tap(Revive + "_btnRevive");
                Assert.True(StartTests.RunUntil(() => !StartTests.IsOpen(UIRevivePopup.GetDefaultName()) && !knight._IsDie, 10), "the hero was not revived");
                Assert.Equal(gem - 30, user.Gem);
                Assert.Equal(user.Gem, SingletonBase<GameInfo>.Instance._userInfo._Gem._Value);
                Assert.Equal(full, knight._CurrentHp);
                Assert.True(StartTests.RunUntil(() => knight._CurrentStateKey == Constants.ObjectState.ActorIdle, 5), "the hero does not fight on");

                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRevivePopup.GetDefaultName()), 30), "the revive popup did not open again");
                StartTests.Tap(Revive + "_btnGiveup");
                Assert.True(StartTests.IsOpen(UIStageFailPopup.GetDefaultName()), "giving up opened no fail popup");
                Assert.Equal("Stage failed", SocialTests.Text("UIControlManager/UIStageFailPopup/_txtTitle"));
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

        /// <summary>
        /// The pause button's popup lists the items in the bag (UIGetItemInStageSlotObj: each by its
        /// name and count) and leaves the stage for the village once the leave is confirmed.
        /// </summary>
        [Fact]
        public void ThePauseButtonLeavesTheStage()
        {
            using (GameServer.Server server = StartTests.Boot(s => s.State.AddToBag(s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems()), HpPotion, 2)))
            {
                EnterFirstStage();
                StartTests.Tap("UIControlManager/UIBtnPause/UIBtnPause");
                Assert.Equal(UIRevivePopup.PopupState.Pause, SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRevivePopup>(UIRevivePopup.GetDefaultName()).GetState());
                Assert.Equal("Resume", SocialTests.Text(Revive + "_btnRevive/text"));
                string row = Revive + "_imgScrListBg/_scrollList/UIGetItemInStageRoot/slot/";
                Assert.True(StartTests.RunUntil(() => GameObject.Find(row + "_txtName") != null, 5), "the popup lists no item");
                Assert.Equal("Health Potion", SocialTests.Text(row + "_txtName"));
                Assert.Equal("2", SocialTests.Text(row + "_txtCount"));
                StartTests.Tap(Revive + "_btnGiveup");
                Assert.Equal("Leave the stage", SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"));
                StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage
                    && SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not come back");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The fail popup's retry plays a stage cleared before (it has entries left today) again
        /// through the RestartField scene: a new entry (90001) takes its stamina and the zone
        /// spawns its monsters again.
        /// </summary>
        [Fact]
        public void ARetryFromTheFailPopupRestartsTheStage()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.ClearedStages[FirstStage] = new[] { 1, 0, 0 };
            }))
            {
                int stamina = hero.Stamina;
                EnterFirstStage();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRevivePopup.GetDefaultName()), 40), "the revive popup did not open");
                StartTests.Tap(Revive + "_btnGiveup");
                StartTests.Tap("UIControlManager/UIStageFailPopup/_btnRetry");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.RestartField
                    && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete && Monsters().Count == 2, 60), "the stage did not start again");
                Assert.Equal(2, hero.StageEnterCount);
                Assert.Equal(stamina - 10, hero.Stamina);
                Assert.Equal(FirstStage, SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Once the first stage is cleared (the stage list 20005 says so), the world map shows the
        /// next stage open, with its number, and its prepare screen opens; the mode button turns
        /// the board to hard mode, where the first stage's hard mode is open.
        /// </summary>
        [Fact]
        public void TheFirstStagesClearOpensTheNextStageAndItsHardMode()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                GameServer.State.Character hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.ClearedStages[FirstStage] = new[] { 1, 0, 0 };
            }))
            {
                SocialTests.EnterVillage();
                Assert.True(SingletonGameObjectBase<StageManager>.Instance.IsExistUnlockStage(SecondStage));
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                string board = Worldmap + "/_stageAreaContainer/UIArea1/_imgBg/";
                Assert.Equal("2", SocialTests.Text(board + "UIBtnStage2_" + SecondStage + "/_btnStage/_txtStageNum"));

                // In hard mode the first stage is open, the second not yet; back to normal mode.
                StartTests.Tap(Worldmap + "/_ULCtn/_imgModeBg/_btnModeNext");
                Assert.True(SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIWorldmap>(UIWorldmap.GetDefaultName())._isHardMode);
                Assert.Equal("1", SocialTests.Text(board + "UIBtnStage1_" + FirstStage + "/_btnStage/_txtStageNum"));
                Assert.Null(GameObject.Find(board + "UIBtnStage2_" + SecondStage + "/_btnStage/_txtStageNum"));
                StartTests.Tap(Worldmap + "/_ULCtn/_imgModeBg/_btnModePrevious");
                StartTests.Tap(board + "UIBtnStage2_" + SecondStage + "/_btnStage");
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.True(StartTests.IsOpen(UIStagePrepare.GetDefaultName()), "the prepare screen did not open");
                Assert.Equal(SecondStage, SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIStagePrepare>(UIStagePrepare.GetDefaultName())._StageCode);

            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The field's skill bar holds the skills the hero put in its bar: an equipped skill's slot
        /// is open with its icon, the empty ones stay locked.
        /// </summary>
        [Fact]
        public void TheSkillBarShowsTheHerosEquippedSkill()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                GameServer.State.Character hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                s.State.AddSkill(hero, 321104001).Slot = 1;
            }))
            {
                EnterFirstStage();
                string bar = "UIControlManager/UISkillBar/_lowerRightContainer/";
                Assert.NotNull(GameObject.Find(bar + "Slot_0/_imgSlotIcon"));
                Assert.Null(GameObject.Find(bar + "Slot_0/_imgSlotLock"));
                Assert.NotNull(GameObject.Find(bar + "Slot_1/_imgSlotLock"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A tap on an equipped skill's slot runs the skill (its row's script_name, the base Skill):
        /// its MP is taken, its cooldown runs on the slot's bar and the hero is idle again; tapped
        /// again during the cooldown, the bar's own check refuses it with a notice; the sword's hits
        /// on monsters give MP back.
        /// </summary>
        [Fact]
        public void ATappedSkillTakesItsMpRunsItsCooldownAndEnds()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                GameServer.State.Character hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                s.State.AddSkill(hero, 321104001).Slot = 1;
            }))
            {
                EnterFirstStage();
                Player knight = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                Skill skill = knight.GetSkill(321104001);
                string slot = "UIControlManager/UISkillBar/_lowerRightContainer/Slot_0/";
                UIProgressBar bar = GameObject.Find(slot + "_barCooltime").GetComponent<UIProgressBar>();
                float mp = knight._CurrentMp;
                StartTests.Tap(slot + "_imgSlotBg/_btnSlotBg");
                Assert.Equal(Constants.ObjectState.ActorSkillAction, knight._CurrentStateKey);
                Assert.Equal(mp - 30, knight._CurrentMp);
                Assert.True(StartTests.RunUntil(() => knight._CurrentStateKey == Constants.ObjectState.ActorIdle, 5), "the hero stays in the skill");
                Assert.True(StartTests.RunUntil(() => bar.Value > 0f && bar.Value < 1f, 5), "the slot shows no cooldown");

                // During the cooldown the slot refuses the skill; once it has run out, the skill is used again.
                StartTests.Tap(slot + "_imgSlotBg/_btnSlotBg");
                Assert.Equal(UINotice.NoticeMent.NotAvailable, SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UINotice>(UINotice.GetDefaultName())._CurMent);
                Assert.Equal(mp - 30, knight._CurrentMp);
                Assert.True(StartTests.RunUntil(() => bar.Value == 1f && skill._RemainCoolTime == 0f, 10), "the cooldown does not run out");
                mp = knight._CurrentMp;
                StartTests.Tap(slot + "_imgSlotBg/_btnSlotBg");
                Assert.Equal(mp - 30, knight._CurrentMp);

                // Hits on monsters give the hero MP: the sword's hit on the two monsters one each
                // (the knight's MP recovery row), more than the one a second that comes back by
                // itself, and the state bar's MP rises.
                Assert.True(StartTests.RunUntil(() => knight._CurrentStateKey == Constants.ObjectState.ActorIdle, 5), "the hero stays in the skill");
                UIProgressBar mpBar = GameObject.Find("UIControlManager/UIPlayerStateBar/_upperLeftContainer/_btnStateBg/_imgMpBg/_barMp").GetComponent<UIProgressBar>();
                float fill = mpBar.Value, hp = Monsters().Sum(m => m._CurrentHp);
                mp = knight._CurrentMp;
                StartTests.Tap(Attack);
                Assert.True(StartTests.RunUntil(() => Monsters().Sum(m => m._CurrentHp) < hp, 5), "the hit took no HP");
                Assert.True(knight._CurrentMp >= mp + 2, "the hit gave no MP");
                Assert.True(mpBar.Value > fill, "the MP bar did not rise");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A new user's first hero of each class the list offers (its start gear on the preview),
        /// once created, plays the tutorial field (the first tutorial quest the server gives the user
        /// at the character select leads into the first stage); its clear records the tutorial
        /// played, and the result screen leads to the village, where the hero is no longer in the
        /// tutorial and has room for a friend (the friend list and its limit are loaded).
        /// </summary>
        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void ANewHeroPlaysTheTutorialFieldAndEndsInTheVillage(int slot)
        {
            using (GameServer.Server server = StartTests.Boot(s => { }))
            {
                StartTests.Tap(StartTests.StartGame);
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICharacterSelect/_btnCreate") != null, 60), "the character select did not open");
                Transform slots = GameObject.Find("UIControlManager/UICharacterSelect/_scrollSlot").transform;
                Assert.True(StartTests.RunUntil(() => slots.childCount >= 4, 10), "the classes are not listed");
                Assert.True(slots.GetChild(slot - 1).Find("slot/_btn/_btnEnableBg").GetComponent<UIControlBase>().SimulateTap());
                StartTests.Tap("UIControlManager/UICharacterSelect/_btnCreate");
                StartTests.RunUntil(() => GameObject.Find("UIControlManager/UICharacterNameCheck/_btnOk") != null, 10);
                StartTests.TypeText("UIControlManager/UICharacterNameCheck/_txtName", "Aria");
                StartTests.Tap("UIControlManager/UICharacterNameCheck/_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.TutorialField
                    && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the tutorial field did not load");
                Assert.Equal(FirstStage, SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
                GameServer.State.User user = server.State.UserFor("testuser");
                Assert.Equal(StartTests.Knight + slot - 1, user.Characters.Single().ClassCode);

                KillMonsters();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the tutorial was not cleared");
                Assert.Contains((int)HeroesHamburger.TableEnum.QuestCode.FirstQuest, user.TutorialsDone);
                StartTests.Tap("UIControlManager/UIStageClearResult/_btnVillage");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not open");
                Assert.Equal(SceneType.TutorialField, SingletonGameObjectBase<SceneManager>.Instance._PrevSceneType);
                // The played tutorial is held as completed only: the village is not in a tutorial.
                Assert.False(SingletonGameObjectBase<QuestManager>.Instance.IsExistCompulsionEnterTutorial());
                Assert.True(SingletonGameObjectBase<QuestManager>.Instance.IsExistCompletedQuestCode((int)HeroesHamburger.TableEnum.QuestCode.FirstQuest));
                Assert.True(SingletonGameObjectBase<FriendManager>.Instance._CurrentMyFriendCount < SingletonGameObjectBase<FriendManager>.Instance._MaxFriendCount, "an accepted friend request would be refused");
                // The new hero's stamina is its level's full 51, on the server and in the title alike.
                StartTests.RunUntil(() => false, 1);
                Assert.Equal(51, user.Characters.Single().Stamina);
                Assert.Equal(new[] { "51 / 51" }, StageTests.StaminaTitles());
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
                // A monster's attack rolls between a minimum and a maximum spread around its base.
                Assert.True(Monsters()[0]._MinNormalAtk < Monsters()[0]._MaxNormalAtk, "the monster's attack has no range");
                Assert.Equal("Clear the grassland", SocialTests.Text("UIControlManager/UIStageMissionPopUp/_btnPopUpBg/_txtMission"));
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
                // Its stage mission (clear within 120 seconds) was met and is recorded.
                Assert.Equal(1, hero.ClearedStages[FirstStage][0]);
                Assert.Equal(hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);

                // The stage's drops (two HP potions) are in the bag, on the server and in the client.
                Assert.Equal(2, hero.Items.Where(i => i.Code == HpPotion).Sum(i => i.Amount));
                Assert.Equal(2, SingletonBase<ItemManager>.Instance.GetInvenItemCount(hero.Seq, HpPotion));
            }
            EngineLoop.Reset();
        }
    }
}
