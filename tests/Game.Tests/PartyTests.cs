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

        /// <summary>
        /// Boots with Aria and another user's Brann, enters the village and taps the first stage's
        /// party play and its random matching; gives Brann.
        /// </summary>
        private static GameServer.Server TapRandomOnThePartyPrepare(out GameServer.State.Character brann)
        {
            GameServer.State.Character made = null;
            GameServer.Server server = StartTests.Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
                made = s.State.AddCharacter(s.State.UserFor("other"), StartTests.Knight, "Brann", StartTests.StartItems());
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
        /// base fields naming the asker); the prepare screen takes it, and the stage is played
        /// with the partner beside the hero until it is cleared.
        /// </summary>
        [Fact]
        public void AnAIPartnerJoinsTheCoopStageToItsClear()
        {
            GameServer.State.Character partner;
            using (GameServer.Server server = TapRandomOnThePartyPrepare(out partner))
            {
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
            {

                server.State.PartyAskers.Add(brann.Seq);
                NetClient client = JoinParty(brann, 611010001);
                try
                {
                    UIStagePrepare prepare = (UIStagePrepare)SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName());
                    Assert.True(StartTests.RunUntil(() => { client.FrameMove(); return OtherName(prepare).EndsWith("Brann"); }, 20), "the partner is not on the prepare screen");
                    Assert.True(SingletonGameObjectBase<PartyNetManager>.Instance._CompleteHeroRegisterInfo);
                }
                finally
                {
                    client.Dispose();
                }
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The hero on a plain client through the party's own proxies: connects to the party server,
        /// registers for the stage, completes its register in the group it is put in and answers
        /// the other member's info with its own. The caller pumps it (FrameMove) and disposes it.
        /// </summary>
        internal static NetClient JoinParty(GameServer.State.Character hero, int stage)
        {
            HostID group = HostID.HostID_None;
            NetClient client = new NetClient();
            HSPartyC2S.Proxy c2s = new HSPartyC2S.Proxy();
            HSPartyS2C.Stub s2c = new HSPartyS2C.Stub();
            HSPartyC2C.Proxy c2c = new HSPartyC2C.Proxy();
            HSPartyC2C.Stub c2cStub = new HSPartyC2C.Stub();
            RmiContext reliable = RmiContext.ReliableSend.Clone();
            reliable.enableLoopback = false;
            client.AttachProxy(c2s);
            client.AttachStub(s2c);
            client.AttachProxy(c2c);
            client.AttachStub(c2cStub);
            P2PUserInfo info = new P2PUserInfo(new CharacterInfo(hero.Seq, hero.ClassCode, hero.Name, new[] { hero.Level, 0 }, new[] { 0, 0 }, 0), hero.UserSeq, 0, new List<int>(), new List<int>(), 0);
            client.JoinServerCompleteHandler = (e, reply) => c2s.RequestRegisterInfo(HostID.HostID_Server, reliable, hero.Seq, 0, hero.Level, hero.ClassCode, stage);
            s2c.NotifyRegisterInfoComplete = (remote, rmi, g, uid, version) => (group = g) != HostID.HostID_None && c2c.HeroCompleteRegisterInfo(g, reliable);
            c2cStub.SystemInfo = (remote, rmi, theirs, response) => response || c2c.SystemInfo(group, reliable, info, true);
            client.Connect(new NetConnectionParam { serverIP = GameServer.Settings.Host, serverPort = (ushort)GameServer.Settings.RelayPort });
            return client;
        }

        internal static string OtherName(UIStagePrepare prepare)
        {
            object other = typeof(UIStagePrepare).GetField("_otherCharacter", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(prepare);
            SpriteText name = other == null ? null : (SpriteText)other.GetType().GetField("_txtName").GetValue(other);
            return name == null || name.Text == null ? string.Empty : name.Text;
        }
    }
}
