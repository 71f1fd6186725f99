using System;
using System.Collections.Generic;
using System.Linq;
using Nettention.Proud;
using UnityEngine;
using Xunit;
using static Game.Tests.SocialTests;
using static Game.Tests.StartTests;

namespace Game.Tests
{
    public class ChatTests
    {
        /// <summary>
        /// Two heroes in one channel: the village joins channel 1 on the channel server; a second
        /// hero (another user's, on a plain client of the ProudNet stand-in) joins it and tells its
        /// hero info; the village shows it as a puppet with its name tag and answers with its own
        /// hero's info; the second hero's run reaches the puppet, and when it leaves, the puppet goes.
        /// </summary>
        [Fact]
        public void ASecondHeroInTheChannelIsSeenMovesAndLeaves()
        {
            GameServer.State.Character other = null;
            using (GameServer.Server server = Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                other = s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Brann", StartItems());
                s.State.UserFor("someone").ChargedCash = 100;
            }))
            {
                EnterVillage();
                Assert.True(RunUntil(() => SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel, 10), "the village joined no channel");
                using (SecondHero brann = new SecondHero(other.Seq, "Brann"))
                {
                    brann.TellHeroInfo(new Vector3(1f, 0f, 1f));
                    Assert.True(RunUntil(() => brann.Pump() && brann.Heard.Contains("Aria") && GameObject.Find("Brann") != null, 10), "the heroes did not see each other");
                    Assert.True(IsOpen("UISquarePlayerNameBrann"));
                    Assert.Equal("Lv. 1", Text("UIControlManager/UISquarePlayerNameBrann/_container/_imgBg/_txtLevel").Replace("[#FFF568]", ""));

                    brann.Run(new Vector3(1.5f, 0f, 1f));
                    Assert.True(RunUntil(() => brann.Pump() && SingletonGameObjectBase<ChannelActManager>.Instance.GetPuppet("Brann")._ActorRoot._StateMachine._CurrentKey == Constants.ObjectState.ActorRun, 10), "the puppet does not run");
                }
                Assert.True(RunUntil(() => GameObject.Find("Brann") == null, 10), "the puppet stayed after its hero left");
                Assert.False(IsOpen("UISquarePlayerNameBrann"));
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A channel change from the chat window's channel field (2004): the hero moves to the new
        /// channel, the other hero hears it leave the old one, and the other hero's puppet goes from
        /// the leaver's village.
        /// </summary>
        [Fact]
        public void AHeroChangingChannelLeavesTheOtherHeroBehind()
        {
            GameServer.State.Character other = null;
            using (GameServer.Server server = Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                other = s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Brann", StartItems());
                s.State.UserFor("someone").ChargedCash = 100;
            }))
            {
                EnterVillage();
                Assert.True(RunUntil(() => SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel, 10), "the village joined no channel");
                using (SecondHero brann = new SecondHero(other.Seq, "Brann"))
                {
                    List<HostID> left = new List<HostID>();
                    brann.Client.P2PMemberLeaveHandler = (member, group, count) => left.Add(member);
                    brann.TellHeroInfo(new Vector3(1f, 0f, 1f));
                    Assert.True(RunUntil(() => brann.Pump() && GameObject.Find("Brann") != null, 10), "the puppet did not come");
                    Tap("UIControlManager/UIChatSmall/_btnChat");
                    Tap(Tabs + "_imgTab2/_btnTab");
                    TypeText(Chat + "_middleCenterContainer/_imgPopupBg/_inputChannel", "2");
                    Assert.True(RunUntil(() => brann.Pump() && left.Count == 1 && GameObject.Find("Brann") == null, 10), "the heroes were not told of the change");
                    Assert.Equal(2, SingletonGameObjectBase<ChannelNetClient>.Instance._Channel);
                    Assert.False(IsOpen("UISquarePlayerNameBrann"));
                }
            }
            EngineLoop.Reset();
        }

        private const string Chat = "UIControlManager/UIChatLarge/";
        private const string Tabs = Chat + "_middleCenterContainer/_imgPopupBg/_tabContainer/";
        private const string SquareInput = Chat + "UIChatLargeSquare/_middleCenterContainer/_imgInputBg/_txtFieldInput";
        private const string SecretName = Chat + "UIChatLargeSecret/_middleCenterContainer/_btnAttribute/_txtFieldAttribute";
        private const string SecretInput = Chat + "UIChatLargeSecret/_middleCenterContainer/_imgInputBg/_txtFieldInput";

        /// <summary>
        /// Chat from the village's small chat line: the channel tab's line reaches the other hero in
        /// the channel with the banned word masked, an empty line goes nowhere, the other hero's line
        /// shows in the tab; a whisper reaches the named hero only (through the channel server), and
        /// one to a name that is not online gets the offline notice.
        /// </summary>
        [Fact]
        public void ChannelLinesAndWhispersReachTheOtherHero()
        {
            GameServer.State.Character other = null;
            using (GameServer.Server server = Boot(s =>
            {
                s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                other = s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Brann", StartItems());
                s.State.UserFor("someone").ChargedCash = 100;
            }))
            {
                EnterVillage();
                Assert.True(RunUntil(() => SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel, 10), "the village joined no channel");
                using (SecondHero brann = new SecondHero(other.Seq, "Brann"))
                {
                    List<string> lines = new List<string>();
                    List<string> whispers = new List<string>();
                    brann.C2CStub.ChannelChat = (remote, rmi, name, msg) =>
                    {
                        lines.Add(name + ": " + msg);
                        return true;
                    };
                    brann.S2C.NotifySecretMessage = (remote, rmi, from, fromName, msg) =>
                    {
                        whispers.Add(fromName + ": " + msg);
                        return true;
                    };
                    Tap("UIControlManager/UIChatSmall/_btnChat");
                    Tap(Tabs + "_imgTab2/_btnTab");
                    TypeText(SquareInput, "");
                    TypeText(SquareInput, "hello darn");
                    Assert.True(RunUntil(() => brann.Pump() && lines.Count > 0, 10), "the channel line did not arrive");
                    Assert.Equal(new[] { "Aria: hello *" }, lines);

                    brann.C2C.ChannelChat(brann.Group, brann.Reliable, "Brann", "hi Aria");
                    Assert.True(RunUntil(() => brann.Pump() && ChatLines("UIChatLargeSquare").Contains("[Brann] hi Aria"), 10), "the other hero's line is not shown");

                    Tap(Tabs + "_imgTab1/_btnTab");
                    TypeText(SecretName, "Brann");
                    TypeText(SecretInput, "psst");
                    TypeText(SecretName, "Nobody");
                    TypeText(SecretInput, "are you there");
                    Assert.True(RunUntil(() => brann.Pump() && ChatLines("UIChatLargeSecret").Contains("Nobody is not online."), 10), "no offline notice");
                    Assert.Equal(new[] { "Aria: psst" }, whispers);
                    Assert.Equal(new[] { "Aria: hello *" }, lines);
                }
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Another player's info from the chat: the other hero's name in its channel line opens the
        /// chat's character popup (after the name search, 20007); its info button asks for the
        /// player's characters, gear and VIP (161100), which the info windows show; the friend request
        /// from there leaves an invitation for the other hero on the server; the gear window's close
        /// closes both. A hero's own line and a notice carry no name to tap.
        /// </summary>
        [Fact]
        public void TheOtherHerosNameInTheChatOpensItsInfoAndAFriendRequest()
        {
            GameServer.State.Character hero = null, other = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                other = s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Brann", StartItems());
                s.State.UserFor("someone").ChargedCash = 100;
            }))
            {
                EnterVillage();
                Assert.True(RunUntil(() => SingletonGameObjectBase<ChannelNetClient>.Instance._IsJoinedChannel, 10), "the village joined no channel");
                using (SecondHero brann = new SecondHero(other.Seq, "Brann"))
                {
                    Tap("UIControlManager/UIChatSmall/_btnChat");
                    Tap(Tabs + "_imgTab2/_btnTab");
                    TypeText(SquareInput, "hello");
                    brann.C2C.ChannelChat(brann.Group, brann.Reliable, "Brann", "hi Aria");
                    Assert.True(RunUntil(() => brann.Pump() && ChatLines("UIChatLargeSquare").Contains("[Brann] hi Aria"), 10), "the other hero's line is not shown");
                    UIButton[] names = GameObject.Find(Chat + "UIChatLargeSquare").GetComponentsInChildren<UIButton>().Where(b => b.name == "_btnName").ToArray();
                    Assert.Equal(new[] { false, false, true }, names.Select(b => b.SimulateTap()).ToArray());

                    Assert.True(RunUntil(() => GameObject.Find("UIControlManager/UIChatCharacterInfo/_btnInfo") != null, 10), "the name search opened no popup");
                    Assert.Equal("Brann", SocialTests.Text("UIControlManager/UIChatCharacterInfo/_txtName"));
                    Tap("UIControlManager/UIChatCharacterInfo/_btnInfo");
                    Assert.True(RunUntil(() => IsOpen(UIOtherPlayerEquipInfo.GetDefaultName()) && IsOpen(UIOtherPlayerCharactersInfo.GetDefaultName()), 10), "the info windows did not open");
                    Assert.Equal("Brann", SocialTests.Text("UIControlManager/UIOtherPlayerCharactersInfo/_imgBg/_txtSNSName"));
                    Assert.Equal(4, SocialTests.Text("UIControlManager/UIOtherPlayerEquipInfo/_txtEquip").Split('\n').Length);

                    Tap("UIControlManager/UIOtherPlayerCharactersInfo/_imgBg/_btnRequestFriend");
                    Assert.True(RunUntil(() => server.State.Friendships.Count == 1, 10), "no invitation reached the server");
                    Assert.Equal((hero.Seq, other.Seq, false), (server.State.Friendships[0].FromSeq, server.State.Friendships[0].ToSeq, server.State.Friendships[0].Accepted));
                    Assert.Equal("1", SocialTests.Text("UIControlManager/UIOtherPlayerCharactersInfo/_imgBg/_btnVIP/_txtVip"));
                    Tap("UIControlManager/UIOtherPlayerEquipInfo/_btnClose");
                    Assert.False(IsOpen(UIOtherPlayerCharactersInfo.GetDefaultName()), "the characters' list stays after the info's close");
                }
            }
            EngineLoop.Reset();
        }

        private const string WorldInput = Chat + "UIChatLargeChannel/_middleCenterContainer/_imgInputBg/_txtFieldInput";

        /// <summary>
        /// World chat: a megaphone line from the chat's world tab reaches every hero on the world
        /// chat server (the other hero too) and uses up the hero's megaphone (40011); with none left
        /// the next line is not sent and the megaphone notice shows; a GM's message from the world
        /// chat server shows in the notice banner.
        /// </summary>
        [Fact]
        public void AMegaphoneLineReachesEveryHeroAndAGmMessageShowsInTheBanner()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.AddToBag(hero, ChatManager._MegaPhoneCode, 1);
            }))
            {
                EnterVillage();
                Assert.True(RunUntil(() => SingletonGameObjectBase<WorldChatNetClient>.Instance._IsConnected, 10), "no world chat connection");
                NetClient world = new NetClient();
                HSWorldChatC2S.Proxy proxy = new HSWorldChatC2S.Proxy();
                HSWorldChatS2C.Stub stub = new HSWorldChatS2C.Stub();
                world.AttachProxy(proxy);
                world.AttachStub(stub);
                List<string> heard = new List<string>();
                bool registered = false;
                world.JoinServerCompleteHandler = (info, reply) => proxy.RequestRegisterInfo(HostID.HostID_Server, RmiContext.ReliableSend);
                stub.NotifyRegisterInfoComplete = (remote, rmi, version) => registered = true;
                stub.NotifyMegaphone = (remote, rmi, names, msgs) =>
                {
                    heard.Add(names[0] + ": " + msgs[0]);
                    return true;
                };
                world.Connect(new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)GameServer.Settings.WorldChatPort });
                Func<bool> pump = () =>
                {
                    world.FrameMove();
                    return true;
                };
                Assert.True(RunUntil(() => pump() && registered, 10), "the other hero did not register on world chat");

                Tap("UIControlManager/UIChatSmall/_btnChat");
                TypeText(WorldInput, "hello darn world");
                Assert.True(RunUntil(() => pump() && heard.Count == 1 && ChatLines("UIChatLargeChannel").Contains("[Aria] hello * world"), 10), "the megaphone line did not go round");
                Assert.Equal("Aria: hello * world", heard[0]);
                Assert.True(RunUntil(() => !hero.Items.Any(i => i.Code == ChatManager._MegaPhoneCode) && !SingletonBase<ItemManager>.Instance.GetInventory(hero.Seq).GetItemList().Any(i => i._ItemCode == ChatManager._MegaPhoneCode), 10), "the megaphone was not used up");

                TypeText(WorldInput, "once more");
                RunUntil(() => pump() && false, 1);
                Assert.Single(heard);
                Assert.Equal("A megaphone sends a line to every hero online.", ChatLines("UIChatLargeChannel").Last());

                proxy.RequestGMMessage(HostID.HostID_Server, RmiContext.ReliableSend, "The servers restart in ten minutes.");
                Assert.True(RunUntil(() => pump() && IsOpen(UIGMNotice.GetDefaultName()), 10), "no GM notice");
                Assert.Equal("The servers restart in ten minutes.", SocialTests.Text("UIControlManager/UIGMNotice/_imgBg/_txtNotice"));
                world.Dispose();
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// Cheat keys typed in the chat's world tab ("///" and the cheat): the server's cheats are
        /// carried out on the hero by the cheat page (999999) and shown (stamina, gold, an item, a
        /// stage's clear, one rune and one of every rune row in the rune bag, an unknown rune refused); a client cheat acts in the client (superpower's status bonus); an unknown
        /// cheat goes whole to the cheat page; a cheat line is not sent as a chat line.
        /// </summary>
        [Fact]
        public void CheatKeysTypedInTheChatActOnTheHero()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s => hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems())))
            {
                EnterVillage();
                int stamina = hero.Stamina;
                Tap("UIControlManager/UIChatSmall/_btnChat");
                TypeText(WorldInput, "///addstamina 20");
                TypeText(WorldInput, "///changemoney 3 5000");
                TypeText(WorldInput, "///additem " + ChatManager._MegaPhoneCode + " 3");
                TypeText(WorldInput, "///stageclear 611010001");
                TypeText(WorldInput, "///superpower");
                TypeText(WorldInput, "///nosuch 1 2");
                Assert.True(RunUntil(() => hero.ClearedStages.ContainsKey(611010001) && !IsOpen(UILoadingIndicator.GetDefaultName())
                    && SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Gold._Value == 5000, 10), "the cheats were not carried out");
                Assert.Equal((stamina + 20, 5000), (hero.Stamina, hero.Gold));
                Assert.Equal(hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
                Assert.Equal(3, SingletonBase<ItemManager>.Instance.GetInventory(hero.Seq).GetItemList().Where(i => i._ItemCode == ChatManager._MegaPhoneCode).Sum(i => i._Amount));
                Assert.Equal(1000000, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.GetStatus(ObjectStatusType.AddConstAtk));
                Assert.Equal("nosuch 1 2", SingletonGameObjectBase<CheatManager>.Instance.GetCheatedParameter("cheatpage", 0));
                Func<int> inBag = () => Enum.GetValues(typeof(RuneConstant.RuneRank)).Cast<RuneConstant.RuneRank>().Sum(r => SingletonBase<RuneManager>.Instance._RuneList.GetUnEquipRuneCount(r));
                TypeText(WorldInput, "///createrune 350010001");
                Assert.True(RunUntil(() => inBag() == 1, 10), "the rune did not reach the rune bag");
                TypeText(WorldInput, "///createrune 1");
                TypeText(WorldInput, "///allcreaterune");
                Assert.True(RunUntil(() => hero.Runes.Count > 1 && inBag() == hero.Runes.Count, 10), "every rune did not reach the rune bag");
                List<int> runes = hero.Runes.Select(r => r.Code).ToList();
                Assert.Equal(350010001, runes[0]);
                Assert.Equal(runes.Skip(1).Distinct(), runes.Skip(1));
                Assert.Contains(350000001, runes);
                Assert.Contains(350020001, runes);
                Assert.DoesNotContain("[Aria] ///addstamina 20", ChatLines("UIChatLargeChannel"));
            }
            EngineLoop.Reset();
        }

        private static List<string> ChatLines(string tab)
        {
            List<string> lines = new List<string>();
            foreach (SpriteText text in GameObject.Find(Chat + tab).GetComponentsInChildren<SpriteText>())
            {
                if (text.name == "_txtChat")
                {
                    lines.Add(System.Text.RegularExpressions.Regex.Replace(text.Text, @"RGBA\([^)]*\)", ""));
                }
            }
            return lines;
        }

        private const string Friends = "UIControlManager/UIFriend/";

        /// <summary>
        /// The rest of friends, from the village menu's friend window: of two invitations waiting,
        /// one is accepted and one refused (the server makes the friendship, drops the other); the
        /// friend list's send-all gives each friend a stamina post, and a second one the same day is
        /// refused; a friend is deleted on both sides; the friends online are the ones on the channel
        /// server; a friend deleting the hero on its own device leaves the hero's list too.
        /// </summary>
        [Fact]
        public void InvitationsAreAcceptedOrRefusedAndFriendsGetStaminaOrAreDeleted()
        {
            GameServer.State.Character hero = null, brann = null, cara = null, dora = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                brann = s.State.AddCharacter(s.State.UserFor("someone"), Knight, "Brann", StartItems());
                cara = s.State.AddCharacter(s.State.UserFor("other"), Knight, "Cara", StartItems());
                dora = s.State.AddCharacter(s.State.UserFor("third"), Knight, "Dora", StartItems());
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = brann.Seq, ToSeq = hero.Seq });
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = cara.Seq, ToSeq = hero.Seq });
                s.State.Friendships.Add(new GameServer.State.Friendship { FromSeq = hero.Seq, ToSeq = dora.Seq, Accepted = true });
            }))
            {
                EnterVillage();
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCommunity");
                Tap("UIControlManager/UIVillageMenu/_lowerRightCommunityGroupContainer/_btnFriend");
                Assert.True(RunUntil(() => GameObject.Find(Friends + "_btnOutBg/UIBtnFriendList") != null, 10), "the friend list did not open");
                Tap(Friends + "_btnTabBg2");
                string waiting = Friends + "_btnOutBg/UIBtnFriendWaitConfirm/_btnBg/_scrList/";
                Assert.True(RunUntil(() => GameObject.Find(waiting + "Cara/_btnRefuse") != null, 10), "the invitations are not listed");
                Tap(waiting + "Brann/_btnAccept");
                Tap(waiting + "Cara/_btnRefuse");
                Assert.True(RunUntil(() => !IsOpen(UILoadingIndicator.GetDefaultName()) && server.State.Friendships.Count == 2 && server.State.Friendships.All(f => f.Accepted), 10), "the answers did not reach the server");
                Assert.Null(GameObject.Find(waiting + "Cara"));

                Tap(Friends + "_btnTabBg1");
                string list = Friends + "_btnOutBg/UIBtnFriendList/_btnBg/";
                Assert.True(RunUntil(() => GameObject.Find(list + "_scrList/Brann") != null, 10), "the new friend is not listed");
                Tap(list + "_btnSendAll");
                Assert.True(RunUntil(() => brann.Posts.Count(p => p.ListType == 1) == 1 && dora.Posts.Count(p => p.ListType == 1) == 1, 10), "no stamina was given");
                Assert.Equal(GameServer.State.FriendStamina, dora.Posts.Last().GiftCount);
                Assert.True(RunUntil(() => !IsOpen(UILoadingIndicator.GetDefaultName()), 10));
                Tap(list + "_btnSendAll");
                Assert.True(RunUntil(() => IsOpen(UISystemFadeOutPopUp.GetDefaultName()), 10), "a second gift the same day was not refused");
                Assert.Equal(1, dora.Posts.Count(p => p.ListType == 1));

                Tap(list + "_scrList/Dora/_btnDelete");
                Assert.True(RunUntil(() => server.State.Friendships.Count == 1, 10), "the friend was not deleted");
                Assert.Null(GameObject.Find(list + "_scrList/Dora"));
                using (SecondHero second = new SecondHero(brann.Seq, "Brann"))
                {
                    bool answered = false;
                    ProtocolManager.Instance.friendProtocol.RequestOnlineFriend(ok => answered = ok);
                    Assert.True(RunUntil(() => answered, 10), "no online list");
                    Assert.Equal("Brann", SingletonGameObjectBase<FriendManager>.Instance._OnlineGameFriendList.GetList(FriendListBase.SortType.Name).Single()._Name);
                }
                // Brann deletes Aria on his own device: a plain client of the servers' friend command.
                new System.Net.Http.HttpClient().Send(new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Post, "http://127.0.0.1:" + GameServer.Settings.HttpPort + "/hxh.php")
                {
                    Content = new System.Net.Http.FormUrlEncodedContent(new Dictionary<string, string> { { "data", "{\"Command\":30022,\"CharacterSeq\":" + brann.Seq + ",\"target_seq\":" + hero.Seq + "}" } }),
                });
                Tap(Friends + "_btnTabBg2");
                Tap(Friends + "_btnTabBg1");
                Assert.True(RunUntil(() => SingletonGameObjectBase<FriendManager>.Instance._MyFriendList.GetList(FriendListBase.SortType.Name).Count == 0, 10), "a friend deleted on the other side stays");
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A friend's stamina post waits in the postbox's stamina list, its icon the stamina's (a
        /// path key, no item row); taking it adds its stamina to the hero, on the server and on the
        /// stamina bar.
        /// </summary>
        [Fact]
        public void AFriendsStaminaPostIsTakenFromThePostbox()
        {
            GameServer.State.Character hero = null;
            using (GameServer.Server server = Boot(s =>
            {
                hero = s.State.AddCharacter(s.State.UserFor("testuser"), Knight, "Aria", StartItems());
                s.State.GiveStamina(hero);
            }))
            {
                EnterVillage();
                int stamina = hero.Stamina;
                Tap("UIControlManager/UIVillageMenu/_lowerRightContainer/_btnCommunity");
                Tap("UIControlManager/UIVillageMenu/_lowerRightCommunityGroupContainer/_btnMail");
                string slot = "UIControlManager/UIPostBox/_imgFrame/_imgScrListBg/_scrList/UIPostBoxSlotRoot/slot/_imgBg/_btnGet";
                Assert.True(RunUntil(() => GameObject.Find(slot) != null, 10), "the postbox did not open on its game list");
                Tap("UIControlManager/UIPostBox/_imgFrame/_imgStamina/_btnStamina");
                Assert.True(RunUntil(() => SingletonGameObjectBase<PostManager>.Instance._PostInfoList.Count == 1 && SingletonGameObjectBase<PostManager>.Instance._PostInfoList[0]._MentCode == GameServer.State.StaminaPostMentCode && GameObject.Find(slot) != null && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the stamina post is not listed");
                Assert.False(IsOpen(UISystemPopUp.GetDefaultName()), "the stamina icon was read as a missing item row");
                Assert.Equal("Stamina Gift", Text("UIControlManager/UIPostBox/_imgFrame/_imgScrListBg/_scrList/UIPostBoxSlotRoot/slot/_imgBg/_imgContentsBg/_txtTitle"));
                Tap(slot);
                Assert.True(RunUntil(() => hero.Stamina == stamina + GameServer.State.FriendStamina && !IsOpen(UILoadingIndicator.GetDefaultName()), 10), "the stamina was not taken");
                Assert.Equal(hero.Stamina, SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Stamina._TicketCount);
            }
            EngineLoop.Reset();
        }

        /// <summary>
        /// A second hero on a plain client of the ProudNet stand-in: registers on the channel server
        /// and joins the channel as ChannelNetClient does, and hears the heroes' calls in it.
        /// </summary>
        internal sealed class SecondHero : IDisposable
        {
            public readonly List<string> Heard = new List<string>();
            public readonly NetClient Client = new NetClient();
            public readonly HSChannelC2S.Proxy C2S = new HSChannelC2S.Proxy();
            public readonly HSChannelS2C.Stub S2C = new HSChannelS2C.Stub();
            public readonly HSChannelC2C.Proxy C2C = new HSChannelC2C.Proxy();
            public readonly HSChannelC2C.Stub C2CStub = new HSChannelC2C.Stub();
            public readonly RmiContext Reliable = RmiContext.ReliableSend.Clone();
            public HostID Group;
            private readonly int _seq;
            private readonly string _name;

            public SecondHero(int seq, string name)
            {
                _seq = seq;
                _name = name;
                Reliable.enableLoopback = false;
                Client.AttachProxy(C2S);
                Client.AttachStub(S2C);
                Client.AttachProxy(C2C);
                Client.AttachStub(C2CStub);
                bool joined = false;
                Client.JoinServerCompleteHandler = (info, reply) => C2S.RequestRegisterInfo(HostID.HostID_Server, Reliable, seq, name);
                S2C.NotifyRegisterInfo = (remote, rmi, host, version) => C2S.RequestJoinChannel(HostID.HostID_Server, Reliable);
                S2C.NotifyJoinChannel = (remote, rmi, channel, group, error) =>
                {
                    Group = group;
                    joined = error == 1;
                    return true;
                };
                C2CStub.HeroInfo = (remote, rmi, userSeq, characterSeq, level, paragonLevel, classCode, heroName, position, direction, items, vip, forge) =>
                {
                    Heard.Add(heroName);
                    return true;
                };
                Client.Connect(new NetConnectionParam { serverIP = "127.0.0.1", serverPort = (ushort)GameServer.Settings.ChannelPort });
                Assert.True(RunUntil(() => Pump() && joined, 10), "the second hero joined no channel");
            }

            /// <summary>Hands what arrived to the stubs; true, to be chained in RunUntil.</summary>
            public bool Pump()
            {
                Client.FrameMove();
                return true;
            }

            public void TellHeroInfo(Vector3 position)
            {
                C2C.HeroInfo(Group, Reliable, 0, _seq, 1, 0, Knight, _name, position, Vector3.forward, new List<int>(StartItems()), 0, 0);
            }

            public void Run(Vector3 position)
            {
                C2C.HeroChangeState(Group, Reliable, position, Vector3.right, (int)Constants.ObjectState.ActorRun);
            }

            public void Dispose()
            {
                Client.Dispose();
            }
        }
    }
}
