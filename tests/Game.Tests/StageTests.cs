using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StageTests
    {
        private const int FirstStage = 611010001;
        private const int HardStage = 612010001;
        private const string Worldmap = "UIControlManager/UIWorldmap";
        private const string Start = "UIControlManager/UIStagePrepare/_imgCharacterBg/_btnStart";
        private const string Result = "UIControlManager/UIStageClearResult/";

        /// <summary>
        /// A stage from the village: the menu's Dungeon button opens the world map on the first
        /// area with its first stage (the one unlocked from the start) chosen; its button on the
        /// area's board and the single play button open the prepare screen; starting it sends the
        /// stage start (90001), whose stamina the server takes, and the field loads the stage with
        /// the hero in it; the hero kills the stage's monsters (FightTests), the stage is cleared
        /// (90002), its result screen shows what the clear paid, and its village button leads back
        /// to the village, whose stamina stays the server's.
        /// </summary>
        [Fact]
        public void TheDungeonButtonLeadsThroughTheWorldMapToTheFirstStage()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems())))
            {
                int stamina = hero.Stamina;
                int gold = hero.Gold;
                SocialTests.EnterVillage();

                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                Assert.True(StartTests.IsOpen(UIWorldmap.GetDefaultName()), "the world map did not open");
                Assert.Equal(FirstStage, SingletonGameObjectBase<StageManager>.Instance.GetMaxStageCode(false));
                Assert.False(SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIWorldmap.GetDefaultName()).GetComponent<UIWorldmap>()._isHardMode);

                StartTests.Tap(Worldmap + "/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_" + FirstStage + "/_btnStage");
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.True(StartTests.IsOpen(UIStagePrepare.GetDefaultName()), "the prepare screen did not open");

                // The start button is enabled once the hero's preview model has loaded.
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Start).GetComponent<UIButton>().controlIsEnabled, 10), "the start button stays disabled");
                StartTests.Tap(Start);
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
                    && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
                Assert.Equal(FirstStage, SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
                Assert.Equal(FirstStage, hero.EnteredStage);
                Assert.Equal(stamina - 5, hero.Stamina);
                Assert.NotNull(SingletonGameObjectBase<FieldPlayManager>.Instance._currentStageController);
                Assert.True(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.gameObject.activeInHierarchy);
                Assert.False(StartTests.IsOpen(UISystemPopUp.GetDefaultName()), "a row the field reads is missing");

                // Once its monsters are dead the stage completes: the clear (90002) is recorded on
                // the server and in the client, and the result screen follows.
                FightTests.KillMonsters();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
                Assert.True(hero.ClearedStages.ContainsKey(FirstStage));
                Assert.True(SingletonGameObjectBase<StageManager>.Instance.IsExistClearCount(FirstStage));
                Assert.Equal(hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);

                // The result screen shows what the clear paid (the stage's clear gold and
                // experience, which the server gave once) and the stage mission met; its village
                // button leads back to the village, whose world map opens on the stage, now open
                // to a sweep.
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(Result + "_txtGold") != "", 10), "the result screen stays empty");
                Assert.Equal("Gold +120", SocialTests.Text(Result + "_txtGold"));
                Assert.Equal("Experience +40", SocialTests.Text(Result + "_txtExp"));
                Assert.Equal(gold + 120, hero.Gold);
                Assert.Equal(40, hero.Exp);
                Assert.Equal(hero.Gold, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
                Assert.NotNull(GameObject.Find(Result + "UIBtnStageClearResult(Clone)"));
                StartTests.Tap(Result + "_btnVillage");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIWorldmap.GetDefaultName())
                    && SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.MyVillage, 60), "the village did not come back");
                Assert.NotNull(GameObject.Find(Worldmap + "/_LCCtn/_btnStageInfoBg/_cleanUpContainer/UIStageInstant(Clone)/_imgBg/_btnInstant"));
                // Once the village has loaded, the hero stands at its portal.
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene, 10), "the village did not finish loading");
                Assert.True(Vector3.Distance(SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)BuildingConstants.UniqueBuildingCode.Portal).transform.position,
                    SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform.position) < 0.05f, "the hero is not at the portal");
                StartTests.RunUntil(() => false, 1);
                Assert.Equal(hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
            }
            EngineLoop.Reset();
        }
    
        /// <summary>
        /// An instant clear (sweep) of a stage the hero has cleared, with all its missions met:
        /// the world map's stage shows the sweep button; using it sends 90000, for which the server
        /// takes a ticket, one of the stage's sweeps and its stamina and gives its gold and clear
        /// experience (which takes the hero to level 2 on both sides), and the client shows the
        /// result, its stamina in every title as the server's.
        /// </summary>
        [Fact]
        public void ASweepOfAClearedStageTakesATicketAndShowsTheResult()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.ClearedStages[FirstStage] = new[] { 1, 0, 0 };
                hero.SkipTickets = 2;
                hero.Exp = 60;
            }))
            {
                int stamina = hero.Stamina;
                int gold = hero.Gold;
                OpenFirstStage();
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_cleanUpContainer/UIStageInstant(Clone)/_imgBg/_btnInstant");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageInstantComplete.GetDefaultName()), 20), "the sweep result did not show");
                Assert.Equal("Sweep complete", SocialTests.Text("UIControlManager/UIStageInstantComplete/_imgPopup/_txtTitle"));
                Assert.Equal(("OK", "Once more"), (SocialTests.Text("UIControlManager/UIStageInstantComplete/_imgPopup/_btnOK/_txtOk"), SocialTests.Text("UIControlManager/UIStageInstantComplete/_imgPopup/_btnOnceMore/_txtOnceMore")));
                Assert.Equal(1, hero.SkipTickets);
                Assert.Equal(stamina - 5, hero.Stamina);
                Assert.True(hero.Gold > gold);
                Assert.Equal(hero.Gold, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value);
                Assert.Equal(hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
                Assert.Equal(new[] { "45 / 52", "45 / 52" }, StaminaTitles());
                Assert.Equal(1, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket._Current);
                Assert.Equal((100, 2), (hero.Exp, hero.Level));
                Assert.Equal(2, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value);
                Assert.Equal("40", SocialTests.Text("UIControlManager/UIStageInstantComplete/_imgPopup/_imgResultFrame/_imgResultBg/_txtGetExp"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// With no sweep ticket left the sweep offers a buy of tickets; its OK sends 90010, for
        /// which the server takes the user's gems and gives tickets, and the client counts them.
        /// </summary>
        [Fact]
        public void ASweepWithoutATicketOffersToBuyTickets()
        {
            GameServer.State.User user = null;
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                user = s.State.UserFor("testuser");
                hero = s.State.AddCharacter(user, StartTests.Knight, "Aria", StartTests.StartItems());
                hero.ClearedStages[FirstStage] = new[] { 1, 0, 0 };
            }))
            {
                int gem = user.Gem;
                OpenFirstStage();
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_cleanUpContainer/UIStageInstant(Clone)/_imgBg/_btnInstant");
                Assert.Equal(920887001, SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISystemPopUp.GetDefaultName()).GetComponent<UISystemPopUp>()._SystemPopupInfo._mentCode);
                StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                InstantStageTicket tickets = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._InstantStageTicket;
                Assert.True(StartTests.RunUntil(() => tickets._Useable, 20), "no tickets were bought");
                Assert.Equal(hero.SkipTickets, tickets._Current);
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(Worldmap + "/UICommonBase(Clone)/_upperCenterContainer/UIBtnTitleStageInstant(Clone)/_btnProperty/_barStageInstant/_txtInstant") == "5 / 5", 5), "the title does not count the tickets against their maximum");
                Assert.True(user.Gem < gem);
                Assert.Equal(user.Gem, SingletonBase<GameInfo>.Instance._userInfo._Gem._Value);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// With no sweep ticket left and today's buy made, the sweep is refused in the client: the
        /// VIP popup shows and no 90000 reaches the server.
        /// </summary>
        [Fact]
        public void ASweepWithoutATicketIsRefused()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.ClearedStages[FirstStage] = new[] { 1, 0, 0 };
                hero.SkipTicketBuys = 1;
            }))
            {
                int stamina = hero.Stamina;
                OpenFirstStage();
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_cleanUpContainer/UIStageInstant(Clone)/_imgBg/_btnInstant");
                Assert.True(StartTests.IsOpen(UISystemPopUp.GetDefaultName()), "no popup refused the sweep");
                UISystemPopUp popup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISystemPopUp.GetDefaultName()).GetComponent<UISystemPopUp>();
                Assert.Equal(920887002, popup._SystemPopupInfo._mentCode);
                EngineLoop.RunFrames(30);
                Assert.False(StartTests.IsOpen(UIStageInstantComplete.GetDefaultName()));
                Assert.Equal(stamina, hero.Stamina);
                Assert.Empty(hero.StageSweeps);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A sweep of a stage whose entries for today are used up is refused by the stage's own
        /// check (StageManager.IsUsableTicket) with its popup, which offers the gem shop.
        /// </summary>
        [Fact]
        public void ASweepOfAStageWithNoEntryLeftIsRefused()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.ClearedStages[FirstStage] = new[] { 1, 0, 0 };
                hero.StageSweeps[FirstStage] = 3;
                hero.SkipTickets = 2;
            }))
            {
                OpenFirstStage();
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_cleanUpContainer/UIStageInstant(Clone)/_imgBg/_btnInstant");
                Assert.Equal("Stage entries", SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"));
                Assert.Equal(920867003, SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UISystemPopUp.GetDefaultName()).GetComponent<UISystemPopUp>()._SystemPopupInfo._mentCode);
                EngineLoop.RunFrames(30);
                Assert.Equal(2, hero.SkipTickets);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Hard mode: below the hard-mode level (800204011) the single play is refused with its
        /// warning; the cheat page's addexp takes the hero to that level (the level achievement
        /// moves), and the hard stage is then played and cleared: its experience is paragon
        /// experience, which raises the paragon level from its rows (310210000 on) on both sides, the
        /// hero's confirmed level with the shown one.
        /// </summary>
        [Fact]
        public void AHeroAtTheHardModeLevelPlaysAndClearsAHardStage()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.ClearedStages[FirstStage] = new[] { 1, 0, 0 };
                hero.Level = 10;
            }))
            {
                SocialTests.EnterVillage();
                StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
                StartTests.Tap(Worldmap + "/_ULCtn/_imgModeBg/_btnModeNext");
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.Equal("Hard mode opens at level 11.", SocialTests.Text("UIControlManager/UISystemFadeOutPopUp/_upperCenterContainer/_txtSystem"));
                Assert.False(StartTests.IsOpen(UIStagePrepare.GetDefaultName()));

                SingletonGameObjectBase<CheatManager>.Instance.DoCheatFromString("addexp 22500");
                Assert.True(StartTests.RunUntil(() => hero.Achieves[522005001] == 2, 10), "the level achievement did not move");
                Assert.Equal(11, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value);
                StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnSingle");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Start).GetComponent<UIButton>().controlIsEnabled, 10), "the start button stays disabled");
                StartTests.Tap(Start);
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
                Assert.Equal(HardStage, SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);
                FightTests.KillMonsters();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
                Assert.True(hero.ClearedStages.ContainsKey(HardStage));
                Assert.Equal((100, 2), (hero.ParagonExp, hero.ParagonLevel));
                Assert.Equal(2, SingletonGameObjectBase<CharacterManager>.Instance._Hero._LevelDatas[LevelType.Paragon]._CurrentLevel);
                Assert.Equal(2, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[(int)LevelType.Paragon]._Value);
            }
            EngineLoop.Reset();
        }

        /// <summary>The texts of the stamina titles on screen (the village's and the world map's).</summary>
        internal static string[] StaminaTitles()
        {
            return Object.FindObjectsOfType<UIBtnTitleStamina>().Where(t => t.gameObject.activeInHierarchy)
                .Select(t => t.transform.FindChild("_btnProperty/_barStamina/_txtStamina").GetComponent<SpriteText>().Text).ToArray();
        }

        private static void OpenFirstStage()
        {
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
            StartTests.Tap(Worldmap + "/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_" + FirstStage + "/_btnStage");
        }
}
}
