using Nettention.Proud;
using UnityEngine;
using Xunit;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class PartyInviteTests
    {
        private const int Area = 600110001;
        private const int Stage = 611010001;
        private const string PopUp = "UIControlManager/UISystemPopUp/_btnPopUpBg/";
        private const string Prepare = "UIControlManager/UIStagePrepare/_imgCharacterBg/";
        private const string Slot = "UIControlManager/UIPartyInvite/_btnBg/_btnFriendListBg/_scrList/UIPartyInviteSlotRoot/slot/";

        /// <summary>
        /// Aria invites her friend Brann (a plain client standing in for his device) from the party
        /// play's prepare screen: he is listed among her online friends (30009), and his invitation
        /// (NotifyParty over the channel) names her, the stage and the party server she joined;
        /// Brann accepts and registers there for the stage, and both are put in one party: Aria's
        /// prepare screen shows him.
        /// </summary>
        [Fact]
        public void AFriendWhoAcceptsTheInvitationJoinsTheParty()
        {
            GameServer.State.Character aria, brann;
            using (GameServer.Server server = BootFriends("Aria", "Brann", out aria, out brann))
            using (ChatTests.SecondHero brannsDevice = new ChatTests.SecondHero(brann.Seq, "Brann"))
            {
                object[] invitation = InviteFromThePrepareScreen(brannsDevice);
                Assert.Equal(new object[] { "Aria", aria.Seq, Stage, GameServer.Settings.RelayPort, aria.Seq }, invitation[1..]);

                using (PartyTests.SecondHero party = PartyTests.JoinParty(brann, Stage))
                {
                    Assert.True(RunUntil(() => { party.Client.FrameMove(); return PartyTests.OtherName(OpenPrepare()).EndsWith("Brann"); }, 20), "the friend is not on the prepare screen");
                    Assert.Equal(Constants.StagePlayingInfo.StartMatchingType.Friend, SingletonGameObjectBase<PartyNetManager>.Instance._MachingType);
                    Assert.Null(Object.FindObjectOfType<UIPartyFriendWaitCountdown>());
                    Assert.Empty(server.State.PartyInvites);
                }
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Brann denies Aria's invitation (DenyParty over the channel): Aria's prepare screen shows
        /// the refusal, stops waiting and leaves the party server; the invitation is no longer held.
        /// </summary>
        [Fact]
        public void AFriendWhoDeniesTheInvitationIsShownAsRefusing()
        {
            GameServer.State.Character aria, brann;
            using (GameServer.Server server = BootFriends("Aria", "Brann", out aria, out brann))
            using (ChatTests.SecondHero brannsDevice = new ChatTests.SecondHero(brann.Seq, "Brann"))
            {
                object[] invitation = InviteFromThePrepareScreen(brannsDevice);
                brannsDevice.C2S.RequestDenyParty(HostID.HostID_Server, brannsDevice.Reliable, (HostID)invitation[0], "Brann");
                Assert.True(RunUntil(() => IsOpen(UISystemPopUp.GetDefaultName()), 10), "the refusal was not shown");
                Assert.True(RunUntil(() => SocialTests.Text(PopUp + "_btnMentBg/_txtMent") == "Your friend declined the party invitation.", 10), "the refusal has no text");
                Assert.Equal("Party invitation", SocialTests.Text(PopUp + "_txtTitle"));
                Assert.True(SingletonGameObjectBase<PartyNetManager>.IsRelease());
                Assert.Null(Object.FindObjectOfType<UIPartyFriendWaitCountdown>());
                Assert.Empty(server.State.PartyInvites);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// The invited side: Aria (a plain client) waits on the party server for the first stage and
        /// invites Brann over the channel (2006); Brann's village asks him, he accepts: his prepare
        /// screen opens for that stage, joins the party server she named and is put in her party.
        /// </summary>
        [Fact]
        public void AnInvitedFriendWhoAcceptsIsPutInTheInvitersParty()
        {
            GameServer.State.Character brann, aria;
            using (GameServer.Server server = BootFriends("Brann", "Aria", out brann, out aria))
            using (ChatTests.SecondHero ariasDevice = new ChatTests.SecondHero(aria.Seq, "Aria"))
            {
                server.State.PartyAskers.Add(aria.Seq);
                using (PartyTests.SecondHero party = PartyTests.JoinParty(aria, Stage))
                {
                    InviteFromAPlainClient(ariasDevice, aria);
                    Tap(PopUp + "_btnOk");
                    Assert.True(RunUntil(() => { party.Client.FrameMove(); return OpenPrepare() != null && PartyTests.OtherName(OpenPrepare()).EndsWith("Aria"); }, 30), "the inviter is not on the invited friend's prepare screen");
                    Assert.Equal(Stage, OpenPrepare()._StageCode);
                    Assert.Empty(server.State.PartyInvites);
                }
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Brann denies Aria's invitation: the channel server hands his refusal to her (DenyParty
        /// 2008 -> NotifyDenyParty naming him), he stays in the village, and the invitation is no
        /// longer held for the party server.
        /// </summary>
        [Fact]
        public void AnInvitedFriendWhoDeniesIsNamedToTheInviter()
        {
            GameServer.State.Character brann, aria;
            using (GameServer.Server server = BootFriends("Brann", "Aria", out brann, out aria))
            using (ChatTests.SecondHero ariasDevice = new ChatTests.SecondHero(aria.Seq, "Aria"))
            {
                string refused = null;
                ariasDevice.S2C.NotifyDenyParty = (remote, rmi, name) => (refused = name) != null;
                InviteFromAPlainClient(ariasDevice, aria);
                Tap(PopUp + "_btnCancel");
                Assert.True(RunUntil(() => ariasDevice.Pump() && refused != null, 10), "the inviter was not told");
                Assert.Equal("Brann", refused);
                Assert.Empty(server.State.PartyInvites);
                Assert.False(IsOpen(UIStagePrepare.GetDefaultName()));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Aria cancels her invitation while Brann's village asks him (CancelParty 2007): his answer
        /// then only tells him it was cancelled, under its title.
        /// </summary>
        [Fact]
        public void AnInvitationCancelledByTheInviterIsShownAsCancelled()
        {
            GameServer.State.Character brann, aria;
            using (GameServer.Server server = BootFriends("Brann", "Aria", out brann, out aria))
            using (ChatTests.SecondHero ariasDevice = new ChatTests.SecondHero(aria.Seq, "Aria"))
            {
                HostID brannsHost = InviteFromAPlainClient(ariasDevice, aria);
                ariasDevice.C2S.RequestCancelParty(HostID.HostID_Server, ariasDevice.Reliable, brannsHost, "Aria");
                Assert.True(RunUntil(() => server.State.PartyInvites.Count == 0, 10), "the invitation was not cancelled");
                EngineLoop.RunFrames(10);
                Tap(PopUp + "_btnOk");
                Assert.True(RunUntil(() => GameObject.Find(PopUp + "_btnOk") != null && SocialTests.Text(PopUp + "_btnMentBg/_txtMent") == "The party invitation was cancelled.", 10), "the cancel was not shown");
                Assert.Equal("Invitation cancelled", SocialTests.Text(PopUp + "_txtTitle"));
                Assert.False(IsOpen(UIStagePrepare.GetDefaultName()));
            }
            EngineLoop.Reset();
        }

        /// <summary>Boots with the hero (this device's user) and another user's friend, and enters the village's channel.</summary>
        private static GameServer.Server BootFriends(string heroName, string friendName, out GameServer.State.Character hero, out GameServer.State.Character friend)
        {
            GameServer.State.Character first = null, second = null;
            GameServer.Server server = Boot(s =>
            {
                first = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, heroName, StartItems());
                second = s.State.AddCharacter(s.State.UserFor("other"), Knight, friendName, StartItems());
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = first.Seq, ToSeq = second.Seq, Accepted = true });
            });
            hero = first;
            friend = second;
            SocialTests.EnterVillage();
            Assert.True(RunUntil(() => SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel, 10), "the village joined no channel");
            return server;
        }

        private static UIStagePrepare OpenPrepare()
        {
            return SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName()) as UIStagePrepare;
        }

        /// <summary>
        /// Brann tells the channel of his hero; Aria opens the first stage's party play, its invite
        /// list and invites him there. Gives what his device heard: Aria's host, name, character,
        /// stage, party server port and uid.
        /// </summary>
        private static object[] InviteFromThePrepareScreen(ChatTests.SecondHero brann)
        {
            object[] heard = null;
            brann.S2C.NotifyParty = (remote, rmi, from, name, seq, area, stage, hard, ip, port, uid) =>
            {
                heard = new object[] { from, name, seq, stage, port, uid };
                return true;
            };
            brann.TellHeroInfo(new Vector3(1f, 0f, 1f));
            Assert.True(RunUntil(() => brann.Pump() && GameObject.Find("Brann") != null, 10), "Aria does not see Brann");
            Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnDungeon");
            Tap("UIControlManager/UIWorldmap/_stageAreaContainer/UIArea1/_imgBg/UIBtnStage1_611010001/_btnStage");
            Tap("UIControlManager/UIWorldmap/_LCCtn/_btnStageInfoBg/_btnMulti");
            Assert.True(RunUntil(() => GameObject.Find(Prepare + "_btnInvite") != null && GameObject.Find(Prepare + "_btnInvite").GetComponent<UIButton>().controlIsEnabled, 10), "the party play's invite is not offered");
            Tap(Prepare + "_btnInvite");
            Assert.True(RunUntil(() => GameObject.Find(Slot + "_btnInvite") != null, 10), "the online friend is not listed");
            Assert.Equal("Brann", SocialTests.Text(Slot + "_txtName"));
            Assert.Equal("1/1", SocialTests.Text("UIControlManager/UIPartyInvite/_btnBg/_txtFriendCount"));
            Tap(Slot + "_btnInvite");
            Assert.True(RunUntil(() => brann.Pump() && heard != null, 10), "the invitation did not reach Brann");
            return heard;
        }

        /// <summary>
        /// Aria tells the channel of her hero, learns Brann's host from his answer and invites him
        /// to the first stage on the party server; Brann's village shows the invitation.
        /// </summary>
        private static HostID InviteFromAPlainClient(ChatTests.SecondHero aria, GameServer.State.Character hers)
        {
            HostID brannsHost = HostID.HostID_None;
            aria.C2CStub.HeroInfo = (remote, rmi, userSeq, characterSeq, level, paragonLevel, classCode, heroName, position, direction, items, vip, forge) =>
            {
                brannsHost = remote;
                return true;
            };
            aria.TellHeroInfo(new Vector3(1f, 0f, 1f));
            Assert.True(RunUntil(() => aria.Pump() && brannsHost != HostID.HostID_None, 10), "Aria does not hear Brann");
            aria.C2S.RequestParty(HostID.HostID_Server, aria.Reliable, brannsHost, "Aria", hers.Seq, Area, Stage, false, GameServer.Settings.Host, GameServer.Settings.RelayPort, hers.Seq);
            Assert.True(RunUntil(() => GameObject.Find(PopUp + "_btnMentBg/_txtMent") != null && SocialTests.Text(PopUp + "_btnMentBg/_txtMent").Contains("Aria"), 10), "the invitation is not shown");
            return brannsHost;
        }
    }
}
