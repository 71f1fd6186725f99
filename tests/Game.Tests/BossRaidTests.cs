using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BossRaidTests
    {
        private const string Raid = "UIControlManager/UIBossRaid/_btnInfoOutBg/";
        private const int Potion = 140110001;
        private const string Start = "UIControlManager/UICharacterSelect/_btnStart";
        private const string PopUpOk = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk";
        private const string PopUpMent = "UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent";
        private const string Hp = "UIControlManager/UIBossRaidHp/";
        private const string Result = "UIControlManager/UIBossRaidResult/_btnBg/_ml/";

        /// <summary>
        /// The boss raid the server opened at its start: the channel tells the hero entering the
        /// village, whose raid button then shows; the raid screen shows the boss and lists the
        /// rewards; its start enters
        /// the raid level, where the hero's hits are reported and come off the boss's HP on the
        /// server and on the raid's HP bar; the last blow wins the raid, whose result shows the
        /// hero's damage; back in the village, the raid button gives the finished raid's rewards
        /// (the first place's and the kill's potions) once.
        /// </summary>
        [Fact]
        public void TheBossRaidRunsFromTheVillageButtonToItsReward()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                OpenRaid(s);
            }))
            {
                EngineLoop.RegisterLevel("BossRaid", null);
                SocialTests.EnterVillage();
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid") != null, 10), "no raid button");
                StartTests.Tap("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIBossRaid.GetDefaultName()), 10), "no raid screen");
                EngineLoop.RunFrames(30);
                Assert.False(StartTests.IsOpen(UISystemPopUp.GetDefaultName()), "the raid screen says there is no raid");
                Assert.Equal("Stone Golem is here!", SocialTests.Text(Raid + "_btnInfoInBg/_imgNameBg/_txtName"));
                StartTests.Tap(Raid + "_btnRewardList");
                Assert.Equal("First place: Potion 5", SocialTests.Text("UIControlManager/UIRaidRewardPopup/_btnPopupBg/_btnInBg/_scrList1/UIRaidRewardSlotRoot/slot/_txtName"));
                StartTests.Tap("UIControlManager/UIRaidRewardPopup/_btnPopupBg/_btnClose");
                StartTests.Tap(Raid + "_btnStart");
                StartTests.Tap("UIControlManager/UIBossRaidStartPopup/_btnPopUpBg/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find("RaidMonsterBase") != null && StartTests.IsOpen(UIBossRaidHp.GetDefaultName()), 30), "no boss");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<BossRaidManager>.Instance._StartCombat, 30), "the fight did not start");
                for (int i = 0; i < 20 && server.State.Raid.Hp == server.State.Raid.MaxHp; i++)
                {
                    StartTests.Tap(FightTests.Attack);
                    EngineLoop.RunFrames(15);
                }
                GameServer.State.BossRaid raid = server.State.Raid;
                Assert.True(raid.Hp < raid.MaxHp, "no hit reached the server");
                Assert.Equal((float)raid.Hp / raid.MaxHp, GameObject.Find(Hp + "_barHp").GetComponent<UIProgressBar>().Value, 3);

                // The last blow: the boss dies, the raid is won and the result shows the hero's damage.
                raid.Hp = 1;
                for (int i = 0; i < 20 && raid.Hp > 0; i++)
                {
                    StartTests.Tap(FightTests.Attack);
                    EngineLoop.RunFrames(15);
                }
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIBossRaidResult.GetDefaultName()), 30), "no result");
                EngineLoop.RunFrames(150);
                Assert.Equal((0L, "Aria"), (raid.Hp, raid.Finisher));
                Assert.Equal(raid.Damage[hero.Seq].ToString("N0"), SocialTests.Text(Result + "_btBg/_imgCurDamageBg/_txtCurDamage/_txtCurDamageValue"));
                StartTests.Tap(Result + "_btnOut");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not come back");
                Assert.True(GameObject.Find("UIControlManager/UIChatSmall/_btnChat") != null, "no chat in the village");

                // The finished raid's reward, once.
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid") != null, 10), "no raid button after the raid");
                StartTests.Tap("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIRaidSuccessReward.GetDefaultName()), 10), "no reward");
                Assert.Equal("Rank reward", SocialTests.Text("UIControlManager/UIRaidSuccessReward/UIBtnRaidSuccessReward/_btBg/_txtReward"));
                Assert.Equal(8, server.State.ItemsOf(hero).Single(it => it.Code == Potion).Amount);
                Assert.Contains(hero.Seq, raid.Rewarded);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A hero falling in the raid: the raid's death notice asks the server's result, which
        /// offers a revive while the raid is open (leaving asks first, under its title); with gems
        /// (the row's base price) the server takes them and the hero comes back to the fight.
        /// </summary>
        [Fact]
        public void AHeroFallenInTheRaidRevivesForGems()
        {
            GameServer.State.User user = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                user = s.State.UserFor("testuser");
                s.State.AddCharacter(user, StartTests.Knight, "Aria", StartTests.StartItems());
                OpenRaid(s);
            }))
            {
                int gem = user.Gem;
                EnterRaid();
                Player knight = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                knight.ChangeState(Constants.ObjectState.ActorDie, true);
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIBossRaidResult.GetDefaultName()), 30), "no result");
                Assert.Equal("1", SocialTests.Text("UIControlManager/UIBossRaidResult/_btnBg/_mr/_btnRevive/_txtRevive/_imgPrice/_txtPrice"));
                StartTests.Tap(Result + "_btnOut");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(PopUpOk) != null, 5), "leaving was not asked");
                Assert.Equal(("Leave the raid", "Leave without reviving?"), (SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"), SocialTests.Text(PopUpMent)));
                StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnCancel");
                StartTests.Tap("UIControlManager/UIBossRaidResult/_btnBg/_mr/_btnRevive");
                Assert.True(StartTests.RunUntil(() => !knight._IsDie && !StartTests.IsOpen(UIBossRaidResult.GetDefaultName()), 10), "the hero was not revived");
                Assert.Equal(gem - 1, user.Gem);
                Assert.Equal(1, server.State.Raid.Revivals.Values.Single()[1]);
                Assert.Equal(BossRaidStateType.Progress, SingletonGameObjectBase<BossRaidManager>.Instance._CurStateType);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The square, where the raid scene goes when the server refuses a raid that is over: the
        /// raid another hero finished shows as over (the next boss is coming), its start enters the
        /// raid level, whose first attack report is refused (this raid is over); the popup's OK loads the square with
        /// the hero and its name tag, and the raid's record asked again; the settings' character
        /// change and the start lead back to the village.
        /// </summary>
        [Fact]
        public void ARaidOverLeadsToTheSquareAndTheSettingsBackToTheVillage()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                OpenRaid(s);
            }))
            {
                EnterSquare(server);
                EngineLoop.RunFrames(30);
                Assert.Equal(1, SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo._EndState);
                Assert.Equal("[#FFF568]Lv. 1", SocialTests.Text("UIControlManager/UISquarePlayerNameAria/_container/_imgBg/_txtLevel"));

                StartTests.Tap("UIControlManager/UIVillageMenu/_upperRightContainer/_btnOption");
                StartTests.Tap("UIControlManager/UIEnvironmentSetting/_btnOutBg/_btnInBg/_btnCharacterChange");
                StartTests.Tap(PopUpOk);
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Start) != null && !StartTests.IsOpen(UICtnLoadingScene3.GetDefaultName()), 60), "no character select");
                StartTests.Tap(Start);
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the village did not open");
                Assert.Equal(SceneType.MyVillage, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The season's end (the world chat's ///endseason) keeps the hero's raid damage as the last
        /// season: the raid button's screen shows the last season's rank, damage and reward (16904),
        /// whose gems go to the postbox once (asked again, the server refuses); the season's damage
        /// starts again.
        /// </summary>
        [Fact]
        public void TheRaidsLastSeasonShowsWithItsRewardOnce()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                hero.Posts.Clear();
                OpenRaid(s);
                s.State.Raid.Damage[hero.Seq] = 120;
                s.State.EndRaidSeason();
            }))
            {
                SocialTests.EnterVillage();
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid") != null, 10), "no raid button");
                StartTests.Tap("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UILastSeasonReward.GetDefaultName()), 10), "no last season");
                string season = "UIControlManager/UILastSeasonReward/";
                Assert.Equal(new[] { "1", "120", "100 gems" }, new[] { "_txtMyRank", "_txtMyScore", "_txtReward" }.Select(t => SocialTests.Text(season + t)));
                Assert.Equal(100, hero.Posts.Single().GiftCount);
                Assert.True(hero.RaidLastSeasonRewarded);
                Assert.Empty(server.State.Raid.Damage);
                ProtocolManager.Instance.modeProtocol.RequestLastSeasonRaid();
                Assert.True(StartTests.RunUntil(() => GameObject.Find(PopUpOk) != null, 10), "a second reward was not refused");
                Assert.Equal(("Boss raid", "This reward has already been taken."), (SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"), SocialTests.Text(PopUpMent)));
            }
            EngineLoop.Reset();
        }

        /// <summary>From the village's raid button through the raid screen's start into the fight.</summary>
        private static void EnterRaid()
        {
            EngineLoop.RegisterLevel("BossRaid", null);
            SocialTests.EnterVillage();
            Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid") != null, 10), "no raid button");
            StartTests.Tap("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid");
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIBossRaid.GetDefaultName()), 10), "no raid screen");
            EngineLoop.RunFrames(30);
            StartTests.Tap(Raid + "_btnStart");
            StartTests.Tap("UIControlManager/UIBossRaidStartPopup/_btnPopUpBg/_btnOk");
            Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<BossRaidManager>.Instance._StartCombat, 30), "the fight did not start");
        }

        /// <summary>From the village's raid button into a raid that is over: its refusal's OK loads the square.</summary>
        internal static void EnterSquare(GameServer.Server server)
        {
            EngineLoop.RegisterLevel("BossRaid", null);
            EngineLoop.RegisterLevel("Square", null);
            SocialTests.EnterVillage();
            Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid") != null, 10), "no raid button");
            server.State.Raid.Hp = 0;
            StartTests.Tap("UIControlManager/UIVillageMenu/_upperLeftContainer/_btnRaid");
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIBossRaid.GetDefaultName()), 10), "no raid screen");
            EngineLoop.RunFrames(30);
            Assert.Equal("The next boss is coming.", SocialTests.Text(Raid + "_btnInfoInBg/_imgNameBg/_txtName"));
            StartTests.Tap(Raid + "_btnStart");
            StartTests.Tap("UIControlManager/UIBossRaidStartPopup/_btnPopUpBg/_btnOk");
            Assert.True(StartTests.RunUntil(() => GameObject.Find(PopUpOk) != null && SocialTests.Text(PopUpMent) == "This raid is over.", 40), "the attack was not refused");
            Assert.Equal("Boss raid", SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_txtTitle"));
            StartTests.Tap(PopUpOk);
            Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Square
                && SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 60), "the square did not open");
        }

        /// <summary>The raid of the raid row, open for an hour from now.</summary>
        internal static void OpenRaid(GameServer.Server server)
        {
            server.State.Raid = new GameServer.State.BossRaid { Seq = 1, Code = 760020002, Open = System.DateTime.Now, Close = System.DateTime.Now.AddHours(1), MaxHp = 400, Hp = 400 };
        }
    }
}
