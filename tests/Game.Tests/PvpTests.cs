using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PvpTests
    {
        private const string Arena = "UIControlManager/UIAsyncPvp";
        private const string RemoteNick = "UIControlManager/UIAsyncPvpHud/_upperRightContainer/_btnStateBg/_imgNickBg/_txtNick";

        /// <summary>
        /// The asynchronous arena: the colosseum's duel arena lists another user's hero from the
        /// server (160201); a challenge (160203) takes one of the day's duels and loads the arena,
        /// where the HUD shows the hero against the opponent's copy; the two fight by themselves
        /// (the copy of a hero of a lower level loses more of its hit points), and when the time runs out
        /// the result (160202) goes to the server and the arena window opens again in the village
        /// with one duel less and the win's points.
        /// </summary>
        [Fact]
        public void AChallengeFightsTheOpponentsCopyAndComesBack()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems()).Level = 5;
                s.State.AddCharacter(s.State.UserFor("rival"), StartTests.Knight, "Brann", StartTests.StartItems()).AsyncPoint = 1040;
            }))
            {
                OpenArena();
                Assert.Equal("1. Brann - 1,040 points", SocialTests.Text(Arena + "/_slot1/_txtInfo"));
                Assert.Equal("Duels left 5 / 5", SocialTests.Text(Arena + "/_txtTicket"));
                Assert.False(GameObject.Find(Arena + "/_slot2") != null);

                StartTests.Tap(Arena + "/_slot1/_btnChallenge");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIAsyncPvpHud.GetDefaultName()), 20), "no duel");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(RemoteNick) != null && SocialTests.Text(RemoteNick) == "Brann", 10), "no opponent on the HUD");
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(RemoteNick.Replace("Right", "Left")) == "Aria", 10), "no hero on the HUD");
                Assert.Equal(SceneType.AsyncPvp, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
                UIProgressBar remoteHp = GameObject.Find("UIControlManager/UIAsyncPvpHud/_upperRightContainer/_btnStateBg/_imgHpBg/_barHp").GetComponent<UIProgressBar>();
                Assert.True(StartTests.RunUntil(() => remoteHp.Value < 1f, 20), "the copy takes no hit");

                Assert.True(StartTests.RunUntil(() => GameObject.Find(Arena + "/_txtTicket") != null && SocialTests.Text(Arena + "/_txtTicket") == "Duels left 4 / 5", 60), "the arena did not come back");
                Assert.Equal(SceneType.MyVillage, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
                Assert.True(StartTests.RunUntil(() => SocialTests.Text(Arena + "/_txtRecord") == "1 wins, 0 losses", 10), "no win");
                Assert.Equal("Points 1,020", SocialTests.Text(Arena + "/_txtPoint"));
                Assert.Equal(1020, server.State.FindCharacterByName("Aria").AsyncPoint);
                Assert.Equal(1, server.State.FindCharacterByName("Aria").ModeEntries["pvp_async"]);
                Assert.Equal(0, server.State.FindCharacterByName("Aria").AsyncTarget);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// With the day's duels used up a challenge is refused with the code's ticket warning, and
        /// no duel starts.
        /// </summary>
        [Fact]
        public void AChallengeWithNoDuelsLeftIsRefused()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems()).ModeEntries["pvp_async"] = 5;
                s.State.AddCharacter(s.State.UserFor("rival"), StartTests.Knight, "Brann", StartTests.StartItems());
            }))
            {
                OpenArena();
                Assert.Equal("Duels left 0 / 5", SocialTests.Text(Arena + "/_txtTicket"));
                StartTests.Tap(Arena + "/_slot1/_btnChallenge");
                Assert.Equal("No entries left today.", SocialTests.Text("UIControlManager/UISystemFadeOutPopUp/_upperCenterContainer/_txtSystem"));
                StartTests.RunUntil(() => false, 1);
                Assert.Equal(SceneType.MyVillage, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
                Assert.Equal(5, server.State.FindCharacterByName("Aria").ModeEntries["pvp_async"]);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Giving up: the HUD's pause button asks whether to give up (the fight stops); its OK loses
        /// the duel, so the server takes the loss's points and counts a defeat.
        /// </summary>
        [Fact]
        public void GivingUpLosesTheDuel()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                s.State.AddCharacter(s.State.UserFor("rival"), StartTests.Knight, "Brann", StartTests.StartItems());
            }))
            {
                OpenArena();
                StartTests.Tap(Arena + "/_slot1/_btnChallenge");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<AsyncPvpManager>.Instance._isStepEnd, 20), "the fight did not start");
                StartTests.Tap("UIControlManager/UIAsyncPvpHud/_upperRightContainer/_btnPause");
                Assert.Equal("Leave the stage? What you found is lost.", SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
                StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Arena + "/_txtRecord") != null && SocialTests.Text(Arena + "/_txtRecord") == "0 wins, 1 losses", 30), "no defeat");
                Assert.Equal("Points 990", SocialTests.Text(Arena + "/_txtPoint"));
                Assert.Equal(990, server.State.FindCharacterByName("Aria").AsyncPoint);
            }
            EngineLoop.Reset();
        }

        /// <summary>The village, the colosseum's duel arena, its list from the server.</summary>
        private static void OpenArena()
        {
            EngineLoop.RegisterLevel("Arena", null);
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnQuick");
            BuildingBase colosseum = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)BuildingConstants.UniqueBuildingCode.Colosseum);
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIQuickMoveBuilding.GetContainerName(colosseum._UniqueCode)), 5), "no quick-move button");
            StartTests.Tap(VillageTests.QuickMoveButton(colosseum) + "/_quickButton");
            StartTests.RunUntil(() => false, 1);
            StartTests.Tap("UIControlManager/UIBuildingEntrance/_btnAction2");
            Assert.True(StartTests.RunUntil(() => GameObject.Find(Arena + "/_slot1") != null, 5), "no opponent listed");
        }
    }
}
