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

        /// <summary>
        /// Aria (a plain client standing in for her device) waits on the party server for the first
        /// stage and invites her friend Brann over the channel (2006); the channel server hands it
        /// on (NotifyParty), Brann's village asks him, he accepts: his prepare screen opens for that
        /// stage, joins the party server she named and is put in her party - it shows Aria.
        /// </summary>
        [Fact]
        public void AnInvitedFriendWhoAcceptsIsPutInTheInvitersParty()
        {
            GameServer.State.Character brann, aria;
            using (GameServer.Server server = BootFriends(out brann, out aria))
            using (ChatTests.SecondHero ariasDevice = new ChatTests.SecondHero(aria.Seq, "Aria"))
            {
                server.State.PartyAskers.Add(aria.Seq);
                NetClient party = PartyTests.JoinParty(aria, Stage);
                try
                {
                    Invite(ariasDevice, aria);
                    Assert.Equal("Brann", SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name);
                    Tap(PopUp + "_btnOk");
                    Assert.True(RunUntil(() =>
                    {
                        party.FrameMove();
                        UIStagePrepare prepare = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName()) as UIStagePrepare;
                        return prepare != null && PartyTests.OtherName(prepare).EndsWith("Aria");
                    }, 30), "the inviter is not on the invited friend's prepare screen");
                    Assert.Equal(Stage, ((UIStagePrepare)SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStagePrepare.GetDefaultName()))._StageCode);
                    Assert.Empty(server.State.PartyInvites);
                }
                finally
                {
                    party.Dispose();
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
            using (GameServer.Server server = BootFriends(out brann, out aria))
            using (ChatTests.SecondHero ariasDevice = new ChatTests.SecondHero(aria.Seq, "Aria"))
            {
                string refused = null;
                ariasDevice.S2C.NotifyDenyParty = (remote, rmi, name) => (refused = name) != null;
                Invite(ariasDevice, aria);
                Tap(PopUp + "_btnCancel");
                Assert.True(RunUntil(() => ariasDevice.Pump() && refused != null, 10), "the inviter was not told");
                Assert.Equal("Brann", refused);
                Assert.Empty(server.State.PartyInvites);
                Assert.False(IsOpen(UIStagePrepare.GetDefaultName()));
            }
            EngineLoop.Reset();
        }

        private static GameServer.Server BootFriends(out GameServer.State.Character brann, out GameServer.State.Character aria)
        {
            GameServer.State.Character first = null, second = null;
            GameServer.Server server = Boot(s =>
            {
                first = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Brann", StartItems());
                second = s.State.AddCharacter(s.State.UserFor("other"), Knight, "Aria", StartItems());
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = second.Seq, ToSeq = first.Seq, Accepted = true });
            });
            brann = first;
            aria = second;
            SocialTests.EnterVillage();
            Assert.True(RunUntil(() => SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel, 10), "the village joined no channel");
            return server;
        }

        /// <summary>
        /// Aria tells the channel of her hero, learns Brann's host from his answer and invites him
        /// to the first stage on the party server; Brann's village shows the invitation.
        /// </summary>
        private static void Invite(ChatTests.SecondHero aria, GameServer.State.Character hers)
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
        }
    }
}
