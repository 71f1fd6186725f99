using System.Collections.Generic;
using System.Linq;
using Nettention.Proud;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PartyTests
    {
        private const string Worldmap = "UIControlManager/UIWorldmap";
        private const string Prepare = "UIControlManager/UIStagePrepare/_imgCharacterBg/";
        private const string PopUp = "UIControlManager/UISystemPopUp/_btnPopUpBg/";

        /// <summary>
        /// Boots with Aria and another user's Brann, enters the village and taps the first stage's
        /// party play and its random matching (Aria with the stamina given, else the start's); gives
        /// Brann (none for a lone user).
        /// </summary>
        private static GameServer.Server TapRandomOnThePartyPrepare(out GameServer.State.Character brann, bool lone = false, int stamina = -1)
        {
            GameServer.State.Character made = null;
            GameServer.Server server = StartTests.Boot(s =>
            {
                GameServer.State.Character aria = s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                aria.Stamina = stamina < 0 ? aria.Stamina : stamina;
                made = lone ? null : s.State.AddCharacter(s.State.UserFor("other"), StartTests.Knight, "Brann", StartTests.StartItems());
            });
            brann = made;
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
            StartTests.Tap(Worldmap + "/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_611010001/_btnStage");
            StartTests.Tap(Worldmap + "/_LCCtn/_btnStageInfoBg/_btnMulti");
            Assert.True(StartTests.RunUntil(() => GameObject.Find(Prepare + "_btnRandom") != null, 10), "the party play's prepare screen did not open");
            StartTests.Tap(Prepare + "_btnRandom");
            return server;
        }

        /// <summary>
        /// The world map's party play: random matching finds no player before its time, so the
        /// server draws an AI partner among the other users' heroes (161200, with the request's
        /// base fields naming the asker) with the power its device last told; the prepare screen
        /// takes it, and the stage is played
        /// with the partner beside the hero until it is cleared; back in the village, the world map
        /// offers to befriend the partner.
        /// </summary>
        [Fact]
        public void AnAIPartnerJoinsTheCoopStageToItsClear()
        {
            GameServer.State.Character partner;
            using (GameServer.Server server = TapRandomOnThePartyPrepare(out partner))
            {
                partner.Power = 1234;
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<StageManager>.Instance._AutoPlayerSequence == partner.Seq, 40), "no AI partner came");
                Assert.Equal("1,234", SocialTests.Text(Prepare + "_otherCharacter/_imgNameBg/_txtGs"));
                StartTests.Tap(Prepare + "_btnStart");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType == SceneType.Field
                    && SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
                Assert.Equal(new[] { "Aria", "Brann" }, SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList().OfType<Player>().Select(p => p.name).OrderBy(n => n));
                FightTests.KillMonsters();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
                StartTests.Tap("UIControlManager/UIStageClearResult/_btnVillage");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(PopUp + "_btnOk") != null, 60), "no friend offer");
                Assert.Equal(("Friend request", "Ask your party partner to be your friend?"), (SocialTests.Text(PopUp + "_txtTitle"), SocialTests.Text(PopUp + "_btnMentBg/_txtMent")));
            }
            EngineLoop.Reset();
        }

        /// <summary>Random matching with less stamina than the stage takes is refused on the prepare screen, under its title.</summary>
        [Fact]
        public void RandomMatchingWithoutTheStaminaIsRefused()
        {
            GameServer.State.Character partner;
            using (TapRandomOnThePartyPrepare(out partner, false, 0))
            {
                Assert.True(StartTests.RunUntil(() => GameObject.Find(PopUp + "_btnOk") != null, 5), "no refusal");
                Assert.Equal(("Stamina", "Not enough stamina to start this stage."), (SocialTests.Text(PopUp + "_txtTitle"), SocialTests.Text(PopUp + "_btnMentBg/_txtMent")));
                Assert.True(GameObject.Find(Prepare + "_btnRandom").GetComponent<UIButton>().controlIsEnabled);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A lone user's random matching: with no other user's hero, the AI partner's answer (161200)
        /// names none, and the countdown ends in the time-over popup on the prepare screen.
        /// </summary>
        [Fact]
        public void ALoneUsersRandomMatchingRunsOutOnThePrepareScreen()
        {
            GameServer.State.Character none;
            using (GameServer.Server server = TapRandomOnThePartyPrepare(out none, true))
            {
                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent") != null, 40), "no popup came");
                Assert.Equal("No party member was found in time. Try again later.", SocialTests.Text("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnMentBg/_txtMent"));
                Assert.True(StartTests.IsOpen(UIStagePrepare.GetDefaultName()));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Random matching between two players: the hero's random tap registers it on the party
        /// server for the stage; a second player (a plain client through the party's own proxies)
        /// registers for the same stage, the server puts both in one group, and each one's info
        /// reaches the other: the prepare screen shows the partner's name.
        /// </summary>
        [Fact]
        public void RandomMatchingPutsTwoPlayersInOneParty()
        {
            GameServer.State.Character brann;
            using (GameServer.Server server = TapRandomOnThePartyPrepare(out brann))
            using (SecondHero second = MatchWith(server, brann))
            {
                Assert.True(SingletonGameObjectBase<PartyNetManager>.Instance._CompleteHeroRegisterInfo);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The matched party plays the stage together: the partner's ready and the hero's start
        /// load the field with the partner's puppet beside the hero (the state bar shows the
        /// network); the hit points the partner's device sends reach the puppet, the zone wakes
        /// once the partner's device is ready for it, and the hero's kills clear the stage.
        /// </summary>
        [Fact]
        public void TwoMatchedPlayersPlayTheStageTogether()
        {
            GameServer.State.Character brann;
            using (GameServer.Server server = TapRandomOnThePartyPrepare(out brann))
            using (SecondHero second = MatchWith(server, brann))
            {
                second.C2C.SystemReady(second.Group, second.Reliable, brann.Seq, true);
                Assert.True(StartTests.RunUntil(() => GameObject.Find(Prepare + "_btnStart").GetComponent<UIButton>().controlIsEnabled, 10), "the start stays disabled");
                StartTests.Tap(Prepare + "_btnStart");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete, 60), "the field did not load");
                Assert.Equal(new[] { "Aria", "Brann" }, SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList().OfType<Player>().Select(p => p.name).OrderBy(n => n));
                Assert.NotNull(GameObject.Find("UIControlManager/UIPlayerStateBar/_upperLeftContainer/_btnStateBg/_imgNetwork"));
                Player puppet = SingletonGameObjectBase<PartyNetManager>.Instance.GetPuppet(brann.Seq)._ActorRoot;
                float hp = puppet._CurrentHp;
                second.C2C.ObjectAddHp(second.Group, second.Reliable, brann.Seq, -10);
                Assert.True(StartTests.RunUntil(() => puppet._CurrentHp == hp - 10, 5), "the partner's hit points did not reach its puppet");
                // The zone's monsters wake only once the partner's device says it is ready too.
                Assert.False(StartTests.RunUntil(() => SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList().OfType<MonsterRootBase>().Any(), 3), "the zone woke before the partner was ready");
                second.C2C.StageReadyWakeUp(second.Group, second.Reliable);
                FightTests.KillMonsters();
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIStageClearResult.GetDefaultName()), 20), "the stage was not cleared");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A plain client of the party relay through the party's own proxies, standing in for the
        /// second player's device.
        /// </summary>
        internal sealed class SecondHero : System.IDisposable
        {
            public readonly NetClient Client = new NetClient();
            public readonly HSPartyC2C.Proxy C2C = new HSPartyC2C.Proxy();
            public readonly RmiContext Reliable = RmiContext.ReliableSend.Clone();
            public HostID Group = HostID.HostID_None;

            public void Dispose()
            {
                Client.Dispose();
            }
        }

        /// <summary>
        /// The hero's device connects to the party server and registers for the stage, completes
        /// its register in the group it is put in and answers the other member's info with its own.
        /// The caller pumps it (Client.FrameMove) and disposes it.
        /// </summary>
        internal static SecondHero JoinParty(GameServer.State.Character hero, int stage)
        {
            SecondHero second = new SecondHero();
            HSPartyC2S.Proxy c2s = new HSPartyC2S.Proxy();
            HSPartyS2C.Stub s2c = new HSPartyS2C.Stub();
            HSPartyC2C.Stub c2cStub = new HSPartyC2C.Stub();
            second.Reliable.enableLoopback = false;
            second.Client.AttachProxy(c2s);
            second.Client.AttachStub(s2c);
            second.Client.AttachProxy(second.C2C);
            second.Client.AttachStub(c2cStub);
            P2PUserInfo info = new P2PUserInfo(new CharacterInfo(hero.Seq, hero.ClassCode, hero.Name, new[] { hero.Level, 0 }, new[] { 0, 0 }, 0), hero.UserSeq, 0, new List<int>(), new List<int>(), 0);
            second.Client.JoinServerCompleteHandler = (e, reply) => c2s.RequestRegisterInfo(HostID.HostID_Server, second.Reliable, hero.Seq, 0, hero.Level, hero.ClassCode, stage);
            s2c.NotifyRegisterInfoComplete = (remote, rmi, g, uid, version) => (second.Group = g) != HostID.HostID_None && second.C2C.HeroCompleteRegisterInfo(g, second.Reliable);
            c2cStub.SystemInfo = (remote, rmi, theirs, response) => response || second.C2C.SystemInfo(second.Group, second.Reliable, info, true);
            second.Client.Connect(new NetConnectionParam { serverIP = GameServer.Settings.Host, serverPort = (ushort)GameServer.Settings.RelayPort });
            return second;
        }

        /// <summary>
        /// Brann's device asks for the party server and registers for the hero's stage, until the
        /// prepare screen shows Brann.
        /// </summary>
        private static SecondHero MatchWith(GameServer.Server server, GameServer.State.Character brann)
        {
            server.State.PartyAskers.Add(brann.Seq);
            SecondHero second = JoinParty(brann, 611010001);
            UIStagePrepare prepare = (UIStagePrepare)SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName());
            Assert.True(StartTests.RunUntil(() => { second.Client.FrameMove(); return OtherName(prepare).EndsWith("Brann"); }, 20), "the partner is not on the prepare screen");
            return second;
        }

        internal static string OtherName(UIStagePrepare prepare)
        {
            object other = typeof(UIStagePrepare).GetField("_otherCharacter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(prepare);
            SpriteText name = other == null ? null : (SpriteText)other.GetType().GetField("_txtName").GetValue(other);
            return name == null || name.Text == null ? string.Empty : name.Text;
        }
    }
}
