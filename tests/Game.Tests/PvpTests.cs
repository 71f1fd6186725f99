using System;
using System.Collections.Generic;
using System.Linq;
using Nettention.Proud;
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
        /// where the HUD shows the hero against the opponent's copy, each with its user's VIP level;
        /// the two fight by themselves (the copy of a hero of a lower level loses more of its hit
        /// points), and when the time runs out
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
                s.State.UserFor("rival").ChargedCash = 100;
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
                Assert.NotEqual("0", SocialTests.Text("UIControlManager/UIAsyncPvpHud/_upperRightContainer/_btnStateBg/_imgGsBg/_txtGs"));
                Assert.Equal(("0", "1"), (SocialTests.Text("UIControlManager/UIAsyncPvpHud/_upperLeftContainer/_btnStateBg/_imgVIPBg/_txtVIP"), SocialTests.Text("UIControlManager/UIAsyncPvpHud/_upperRightContainer/_btnStateBg/_imgVIPBg/_txtVIP")));
                Assert.Equal(SceneType.AsyncPvp, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
                UIProgressBar remoteHp = GameObject.Find("UIControlManager/UIAsyncPvpHud/_upperRightContainer/_btnStateBg/_imgHpBg/_barHp").GetComponent<UIProgressBar>();
                Assert.True(StartTests.RunUntil(() => remoteHp.Value < 1f, 20), "the copy takes no hit");

                Assert.True(StartTests.RunUntil(() => GameObject.Find(Arena + "/_txtTicket") != null && SocialTests.Text(Arena + "/_txtTicket") == "Duels left 4 / 5", 60), "the arena did not come back");
                Assert.Equal(SceneType.MyVillage, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
                Assert.True(GameObject.Find("UIControlManager/UIChatSmall/_btnChat") != null, "no chat in the village");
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
        /// Giving up the day's last duel: the HUD's pause button asks whether to give up (the fight
        /// stops); its OK loses the duel, so the server takes the loss's points and counts a defeat;
        /// back in the village, with no duel left, the alert button shows the next alert's row.
        /// </summary>
        [Fact]
        public void GivingUpLosesTheDuel()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems()).ModeEntries["pvp_async"] = 4;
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
                string alert = "UIControlManager/UICtnAlert/UIBtnAlert/UIBtnAlert/_textMent";
                Assert.True(StartTests.RunUntil(() => GameObject.Find(alert) != null && SocialTests.Text(alert) == "A rune page can be set", 5), "no alert");
                Assert.False(Application.isQuitting);
            }
            EngineLoop.Reset();
        }

        private const string WaitRoom = "UIControlManager/UIModePvpWaitRoom";

        /// <summary>
        /// The ranked arena: a random match pairs the hero with a second hero (a test's client of
        /// the arena server), both load the arena and the HUD shows the opponent; the opponent
        /// loses its three lives, the match ends, the server judges the hero the winner and moves
        /// the points, the result screen shows them (160107) and leads back to the village.
        /// </summary>
        [Fact]
        public void ARankedMatchIsWonWhenTheOpponentLosesItsLives()
        {
            using (GameServer.Server server = StartTests.Boot(AriaAndBrann))
            using (Rival brann = StartRankedMatch(server))
            {
                for (int i = 0; i < UIModePVPHUD.HeartCount; i++)
                {
                    brann.Die();
                    StartTests.RunUntil(() => brann.Pump() && false, 1);
                }
                string result = "UIControlManager/UIModeResultPvp";
                Assert.True(StartTests.RunUntil(() => brann.Pump() && GameObject.Find(result + "/_txtPoint") != null && SocialTests.Text(result + "/_txtPoint") == "20", 30), "no result");
                Assert.Equal(1, ((UIModeResultPvp)SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModeResultPvp.GetDefaultName()))._resultType);
                Assert.Equal(0, brann.Winner - server.State.FindCharacterByName("Aria").Seq);
                GameServer.State.Character aria = server.State.FindCharacterByName("Aria");
                Assert.Equal(new[] { 1020, 1, 0, 1 }, new[] { aria.PvpPoint, aria.PvpWins, aria.PvpLosses, aria.ModeEntries["pvp_sync"] });
                Assert.Equal(990, server.State.FindCharacterByName("Brann").PvpPoint);

                StartTests.Tap(result + "/_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 30), "not back in the village");
                Assert.True(GameObject.Find("UIControlManager/UIChatSmall/_btnChat") != null, "no chat in the village");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A ranked match that runs out of time is won on hit points: the opponent's hit, applied
        /// on the hero's device, goes to the server as the hero's loss, and at 00:00 the server
        /// judges the opponent the winner.
        /// </summary>
        [Fact]
        public void ARankedMatchTimedOutIsWonByHitPoints()
        {
            using (GameServer.Server server = StartTests.Boot(AriaAndBrann))
            using (Rival brann = StartRankedMatch(server))
            {
                UIModePVPHUD hud = (UIModePVPHUD)SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIModePVPHUD.GetDefaultName());
                Assert.True(StartTests.RunUntil(() => brann.Pump() && SocialTests.Text("UIControlManager/UIModePVPHUD/_txtTimer") == "01:30", 30), "the fight did not start");
                Player hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                brann.Hit(hero._UniqueCode, -(int)(hero._MaxHp / 2));
                Assert.True(StartTests.RunUntil(() => brann.Pump() && hero._CurrentHp < hero._MaxHp, 10), "no hit");
                StartTests.RunUntil(() => brann.Pump() && false, 1);
                hud.UpdateTimer(long.MaxValue / 2);
                Assert.True(StartTests.RunUntil(() => brann.Pump() && brann.Winner != 0, 10), "no judgement");
                Assert.Equal(server.State.FindCharacterByName("Brann").Seq, brann.Winner);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Leaving the app during a match loses it: the arena connection closes, the server
        /// counts the loss (and the opponent's win), and the hero goes back to the village.
        /// </summary>
        [Fact]
        public void LeavingTheAppDuringAMatchLosesIt()
        {
            using (GameServer.Server server = StartTests.Boot(AriaAndBrann))
            using (Rival brann = StartRankedMatch(server))
            {
                EngineLoop.ApplicationPause(true);
                Assert.True(StartTests.RunUntil(() => brann.Pump() && brann.Winner != 0, 10), "no judgement");
                Assert.Equal(server.State.FindCharacterByName("Brann").Seq, brann.Winner);
                Assert.Equal(new[] { 990, 1 }, new[] { server.State.FindCharacterByName("Aria").PvpPoint, server.State.FindCharacterByName("Aria").PvpLosses });
                Assert.Equal(1, server.State.FindCharacterByName("Brann").PvpWins);

                Assert.True(StartTests.RunUntil(() => GameObject.Find("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk") != null, 10), "no notice");
                StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
                Assert.True(StartTests.RunUntil(() => SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.Active, 30), "not back in the village");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Leaving the wait room before an opponent comes cancels the match: the hero leaves the
        /// match queue (503) and the arena server's connection closes.
        /// </summary>
        [Fact]
        public void LeavingTheWaitRoomCancelsTheMatch()
        {
            using (GameServer.Server server = StartTests.Boot(AriaAndBrann))
            {
                OpenRankedWaitRoom(server);
                StartTests.Tap(WaitRoom + "/_btnCancel");
                Assert.True(StartTests.RunUntil(() => server.State.PvpQueue.Count == 0, 5), "still in the queue");
                Assert.False(StartTests.IsOpen(UIModePvpWaitRoom.GetDefaultName()));
                Assert.True(SingletonGameObjectBase<PVPNetManager>.IsRelease());
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// With the day's ranked entries used up the arena shows none left and its start button
        /// is off; its title shows the coins the hero's matches gave, its notice the season's days
        /// left (and no wait to a next entry).
        /// </summary>
        [Fact]
        public void ARankedMatchWithNoEntriesLeftDoesNotStart()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                AriaAndBrann(s);
                s.State.FindCharacterByName("Aria").ModeEntries["pvp_sync"] = 5;
                s.State.FindCharacterByName("Aria").PvpCoin = 15;
            }))
            {
                OpenArena(1, "UIControlManager/UIPvp/_btnInfoOutBg/_btnStart");
                Assert.Equal("15", SocialTests.Text("UIControlManager/UIPvp/UICommonBase(Clone)/_upperCenterContainer/UIBtnTitleSyncCoin/_btnProperty/_txtSyncCoin"));
                Assert.StartsWith("The season ends in ", SocialTests.Text("UIControlManager/UIPvp/_btnListOutBg/_txtNotice"));
                Assert.Null(GameObject.Find("UIControlManager/UIPvp/_btnInfoOutBg/_btnInfoInBg/_txtRemainTime"));
                Assert.StartsWith("[#ED1C24]0", SocialTests.Text("UIControlManager/UIPvp/_btnInfoOutBg/_btnInfoInBg/_txtEnterCount/_txtEnterCountValue"));
                Assert.False(GameObject.Find("UIControlManager/UIPvp/_btnInfoOutBg/_btnStart").GetComponent<UIButton>().controlIsEnabled);
            }
            EngineLoop.Reset();
        }


        /// <summary>
        /// A fight: the hero's swings hit the opponent's puppet, whose hit points fall, and the
        /// loss goes to the opponent's device; the opponent's swings, replayed on the hero's device,
        /// take nothing (each hit counts once, on the attacker's device); the opponent falls and
        /// comes back to life, and so does its puppet, with full hit points.
        /// </summary>
        [Fact]
        public void TheHerosSwingsHitTheOpponent()
        {
            using (GameServer.Server server = StartTests.Boot(AriaAndBrann))
            using (Rival brann = StartRankedMatch(server))
            {
                Player puppet = SingletonGameObjectBase<PVPNetManager>.Instance.RemoteP2PPuppet._ActorRoot;
                for (int i = 0; i < 3; i++)
                {
                    StartTests.Tap("UIControlManager/UISkillBar/_lowerRightContainer/Slot_Attack/_btnAttackBg");
                    StartTests.RunUntil(() => brann.Pump() && false, 1);
                }
                Assert.True(puppet._CurrentHp < puppet._MaxHp, "no hit");
                Assert.Equal(puppet._CurrentHp - puppet._MaxHp, brann.HpLost);

                // The opponent's swings, replayed here, count on its device only: its puppet's damage is nothing.
                Player hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
                for (int i = 1; i <= 3; i++)
                {
                    brann.Attack(hero.transform.position + hero.transform.forward, -hero.transform.forward, i);
                    StartTests.RunUntil(() => brann.Pump() && false, 1);
                }
                Assert.Equal(Constants.ObjectState.ActorAttack, puppet._CurrentStateKey);
                Assert.Equal(hero._MaxHp, hero._CurrentHp);

                puppet.SetHp(0);
                brann.Die();
                brann.State(Constants.ObjectState.ActorResurrection);
                Assert.True(StartTests.RunUntil(() => brann.Pump() && puppet._CurrentHp == puppet._MaxHp, 10), "the puppet did not come back");
                Assert.Equal(Constants.ObjectState.ActorIdle, puppet._CurrentStateKey);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The ranked arena's reward list: the hero's grade (1,000 points: the first) has its
        /// reward not yet taken, so the list takes it (16602): the grade's gems and its name on
        /// the promotion, the grades listed; a second look takes nothing more. The friends' ranking
        /// holds the hero and its friend, not the third hero.
        /// </summary>
        [Fact]
        public void TheGradesRewardIsTakenOnce()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                AriaAndBrann(s);
                s.State.AddCharacter(s.State.UserFor("third"), StartTests.Knight, "Cara", StartTests.StartItems());
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = s.State.FindCharacterByName("Brann").Seq, ToSeq = s.State.FindCharacterByName("Aria").Seq, Accepted = true });
            }))
            {
                OpenArena(1, "UIControlManager/UIPvp/_btnInfoOutBg/_btnRewardList");
                string lists = "UIControlManager/UIPvp/_btnListOutBg/_btnListInBg/_scrListLeague";
                Assert.Equal(3, GameObject.Find(lists + "1").GetComponent<UIScrollList>().Count);
                StartTests.Tap("UIControlManager/UIPvp/_btnListOutBg/_btnTab2");
                Assert.Equal(2, GameObject.Find(lists + "2").GetComponent<UIScrollList>().Count);
                StartTests.Tap("UIControlManager/UIPvp/_btnInfoOutBg/_btnRewardList");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIModePvpPromotion.GetDefaultName()), 5), "no reward");
                Assert.Equal("Bronze Grade", SocialTests.Text("UIControlManager/UIModePvpPromotion/_txtGrade"));
                GameServer.State.Character aria = server.State.FindCharacterByName("Aria");
                Assert.Equal(110, server.State.FindUser(aria.UserSeq).Gem);
                Assert.Equal(110, SingletonBase<GameInfo>.Instance._userInfo._Gem._Value);

                StartTests.Tap("UIControlManager/UIModePvpPromotion/_btnClose");
                Assert.Equal(3, GameObject.Find("UIControlManager/UICommonModeRewardPopup/_scrList").GetComponent<UIScrollList>().Count);
                StartTests.Tap("UIControlManager/UICommonModeRewardPopup/_btnClose");
                StartTests.Tap("UIControlManager/UIPvp/_btnInfoOutBg/_btnRewardList");
                StartTests.RunUntil(() => false, 1);
                Assert.False(StartTests.IsOpen(UIModePvpPromotion.GetDefaultName()));
                Assert.Equal(110, server.State.FindUser(aria.UserSeq).Gem);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The ranked arena's last season: at the season's end each hero keeps its rank and points
        /// and gets the season's gems by post; the arena shows the results once (rank, points,
        /// gems, the best heroes), and the post pays the gems once.
        /// </summary>
        [Fact]
        public void TheLastSeasonShowsOnceAndItsGemsArePaidOnce()
        {
            using (GameServer.Server server = StartTests.Boot(s =>
            {
                AriaAndBrann(s);
                s.State.FindCharacterByName("Brann").PvpPoint = 1100;
                s.State.FindCharacterByName("Aria").Posts.Clear();
                s.State.EndPvpSeason();
            }))
            {
                string season = "UIControlManager/UILastSeasonReward/";
                OpenArena(1, season + "_txtReward");
                Assert.Equal(new[] { "2", "1,000", "50 gems", "Brann" }, new[] { "_txtMyRank", "_txtMyScore", "_txtReward", "UIBtnLastSeasonReward/_btnBg/_txtName" }.Select(t => SocialTests.Text(season + t)));
                StartTests.Tap(season + "_btnClose");
                StartTests.Tap("UIControlManager/UIPvp/UICommonBase(Clone)/_upperCenterContainer/_btnPre");
                StartTests.Tap("UIControlManager/UIBuildingEntrance/_btnAction1");
                Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIPvp.GetDefaultName()), 5), "the arena did not open again");
                Assert.False(StartTests.IsOpen(UILastSeasonReward.GetDefaultName()));

                StartTests.Tap("UIControlManager/UIPvp/UICommonBase(Clone)/_upperCenterContainer/_btnPre");
                StartTests.Tap("UIControlManager/UIBuildingEntrance/_btnExit");
                StartTests.Tap(SocialTests.Community);
                StartTests.Tap(SocialTests.CommunityGroup + "_btnMail");
                Assert.True(StartTests.RunUntil(() => GameObject.Find(SocialTests.PostSlot + "/_btnGet") != null, 10), "no season post");
                StartTests.Tap(SocialTests.PostSlot + "/_btnGet");
                Assert.True(StartTests.RunUntil(() => SingletonBase<GameInfo>.Instance._userInfo._Gem._Value == 150, 10), "the gems were not paid");
                Assert.Equal(150, server.State.FindUser(server.State.FindCharacterByName("Aria").UserSeq).Gem);
                Assert.Empty(server.State.FindCharacterByName("Aria").Posts);
            }
            EngineLoop.Reset();
        }

        private static void AriaAndBrann(GameServer.Server s)
        {
            s.State.AddCharacter(s.State.UserFor("testuser"), StartTests.Knight, "Aria", StartTests.StartItems());
            s.State.AddCharacter(s.State.UserFor("rival"), StartTests.Knight, "Brann", StartTests.StartItems());
        }

        /// <summary>The colosseum's ranked arena, its start confirmed: the wait room, the hero in the match queue.</summary>
        private static void OpenRankedWaitRoom(GameServer.Server server)
        {
            OpenArena(1, "UIControlManager/UIPvp/_btnInfoOutBg/_btnStart");
            StartTests.Tap("UIControlManager/UIPvp/_btnInfoOutBg/_btnStart");
            StartTests.Tap("UIControlManager/UISystemPopUp/_btnPopUpBg/_btnOk");
            Assert.True(StartTests.IsOpen(UIModePvpWaitRoom.GetDefaultName()), "no wait room");
            Assert.True(StartTests.RunUntil(() => server.State.PvpQueue.Count == 1, 5), "not in the queue");
        }

        /// <summary>
        /// The wait room, then the second hero registers on the arena server (after the hero, who
        /// runs the match); the arena loads with the opponent on the HUD and the fight starts.
        /// </summary>
        private static Rival StartRankedMatch(GameServer.Server server)
        {
            OpenRankedWaitRoom(server);
            StartTests.RunUntil(() => false, 1);
            GameServer.State.Character brann = server.State.FindCharacterByName("Brann");
            lock (server.State.PvpQueue)
            {
                server.State.PvpQueue.Add(brann.Seq);
            }
            Rival rival = new Rival(brann);
            string name = "UIControlManager/UIModePVPHUD/_txtRemoteName";
            Assert.True(StartTests.RunUntil(() => rival.Pump() && GameObject.Find(name) != null && SocialTests.Text(name) == "Brann", 30), "no arena");
            Assert.Equal(SceneType.PvpField, SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType);
            Assert.True(StartTests.RunUntil(() => rival.Pump() && rival.Loaded && SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene, 30), "the arena did not load");
            StartTests.RunUntil(() => rival.Pump() && false, 1);
            return rival;
        }

        /// <summary>
        /// The second hero on a plain client of the ProudNet stand-in, through the arena's own
        /// proxies: registers for a random match, answers the hero's info, puppet, skills and
        /// loading as PVPNetManager does, and can die (the state and the lost life).
        /// </summary>
        internal sealed class Rival : IDisposable
        {
            public bool Loaded;
            public int Winner;
            public int HpLost;
            private readonly NetClient _client = new NetClient();
            private readonly HSPVPC2S.Proxy _c2s = new HSPVPC2S.Proxy();
            private readonly HSPVPS2C.Stub _s2c = new HSPVPS2C.Stub();
            private readonly HSPVPC2C.Proxy _c2c = new HSPVPC2C.Proxy();
            private readonly HSPVPC2C.Stub _c2cStub = new HSPVPC2C.Stub();
            private readonly RmiContext _reliable = RmiContext.ReliableSend.Clone();
            private readonly int _seq;
            private HostID _group;
            private int _uid;

            public Rival(GameServer.State.Character c)
            {
                _seq = c.Seq;
                _reliable.enableLoopback = false;
                _client.AttachProxy(_c2s);
                _client.AttachStub(_s2c);
                _client.AttachProxy(_c2c);
                _client.AttachStub(_c2cStub);
                PVPNetManager.PVPUserInfo info = new PVPNetManager.PVPUserInfo
                {
                    _userInfo = new P2PUserInfo(new CharacterInfo(c.Seq, c.ClassCode, c.Name, new[] { c.Level, 0 }, new[] { 0, 0 }, 0), c.UserSeq, 0, new List<int>(), new List<int>(), 0),
                    _rewardInfo = new PvpRewardInfo(c.Seq, 1, c.PvpPoint, 0, 0, 0, 2, 0, null),
                };
                // The max HP as the hero's device registers it (the hero's _Status holds none there: 0).
                _client.JoinServerCompleteHandler = (e, reply) => _c2s.RequestRegisterInfo(HostID.HostID_Server, _reliable, c.Seq, -1, 0, string.Empty, string.Empty, c.UserSeq, 0);
                _s2c.NotifyRegisterInfoComplete = (remote, rmi, group, uid, version) =>
                {
                    _group = group;
                    _uid = uid;
                    return _c2c.HeroCompleteRegisterInfo(group, _reliable);
                };
                _s2c.NotifyJudgement = (remote, rmi, endType, winner) =>
                {
                    Winner = winner;
                    return true;
                };
                _c2cStub.SystemInfo = (remote, rmi, theirs, response) => response || _c2c.SystemInfo(_group, _reliable, info, true);
                _c2cStub.HeroCompletePuppet = (remote, rmi) => _c2c.HeroCompletePuppet(_group, _reliable);
                _c2cStub.HeroReadySkills = (remote, rmi, skills) => _c2c.HeroReadySkills(_group, _reliable, new List<int>()) && _c2c.HeroCompleteReadySkills(_group, _reliable);
                _c2cStub.ObjectAddHp = (remote, rmi, code, delta) => (HpLost += code == _seq ? delta : 0) <= 0;
                _c2cStub.SystemLoadingComplete = (remote, rmi) => Loaded = _c2c.SystemLoadingComplete(_group, _reliable);
                _client.Connect(new NetConnectionParam { serverIP = GameServer.Settings.Host, serverPort = (ushort)GameServer.Settings.RelayPort });
            }

            /// <summary>Hands what arrived to the stubs; true, to be chained in RunUntil.</summary>
            public bool Pump()
            {
                _client.FrameMove();
                return true;
            }

            /// <summary>Dies as PVPNetManager tells it: the state to the hero, the lost life to the server.</summary>
            public void Die()
            {
                State(Constants.ObjectState.ActorDie);
                _c2s.RequestDecreaseLife(HostID.HostID_Server, _reliable, _uid);
            }

            /// <summary>Takes hit points off an object on the hero's device, as the attacker's device tells it.</summary>
            public void Hit(int uniqueCode, int delta)
            {
                _c2c.ObjectAddHp(_group, _reliable, uniqueCode, delta);
            }

            /// <summary>Tells the hero's device the state its puppet of this hero is to play.</summary>
            public void State(Constants.ObjectState state)
            {
                _c2c.ObjectState(_group, _reliable, _seq, (int)state, Vector3.zero, Vector3.forward);
            }

            /// <summary>Swings as PVPNetManager tells it: the position, then the attack the hero's device replays.</summary>
            public void Attack(Vector3 pos, Vector3 dir, int count)
            {
                _c2c.ObjectPosition(_group, _reliable, _seq, pos);
                _c2c.PlayerAttack(_group, _reliable, _seq, count, pos, dir);
            }

            public void Dispose()
            {
                _client.Dispose();
            }
        }

        /// <summary>The village, the colosseum's duel arena, its list from the server.</summary>
        private static void OpenArena()
        {
            OpenArena(2, Arena + "/_slot1");
        }

        /// <summary>The village, the colosseum's arena of the entrance's action, until the object shows.</summary>
        private static void OpenArena(int action, string shown)
        {
            EngineLoop.RegisterLevel("Arena", null);
            SocialTests.EnterVillage();
            StartTests.Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnQuick");
            BuildingBase colosseum = SingletonGameObjectBase<ObjectManager>.Instance.FindBuilding((int)BuildingConstants.UniqueBuildingCode.Colosseum);
            Assert.True(StartTests.RunUntil(() => StartTests.IsOpen(UIQuickMoveBuilding.GetContainerName(colosseum._UniqueCode)), 5), "no quick-move button");
            StartTests.Tap(VillageTests.QuickMoveButton(colosseum) + "/_quickButton");
            StartTests.RunUntil(() => false, 1);
            StartTests.Tap("UIControlManager/UIBuildingEntrance/_btnAction" + action);
            Assert.True(StartTests.RunUntil(() => GameObject.Find(shown) != null, 5), shown + " did not show");
        }
    }
}
