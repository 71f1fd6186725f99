using System;
using System.Collections.Generic;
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
        /// A second hero on a plain client of the ProudNet stand-in: registers on the channel server
        /// and joins the channel as ChannelNetClient does, and hears the heroes' calls in it.
        /// </summary>
        internal sealed class SecondHero : IDisposable
        {
            public readonly List<string> Heard = new List<string>();
            public readonly NetClient Client = new NetClient();
            public readonly BraveNor.Proxy C2S = new BraveNor.Proxy();
            public readonly PelveTor.Stub S2C = new PelveTor.Stub();
            public readonly RenleTraC2C.Proxy C2C = new RenleTraC2C.Proxy();
            public readonly RenleTraC2C.Stub C2CStub = new RenleTraC2C.Stub();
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
