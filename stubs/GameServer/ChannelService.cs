// Stand-in for the game's channel server (the village and square channels), the calls of HSChannelC2S's
// proxy (ChannelNetClient's C2S) and the answers HSChannelS2C's stub reads: RegisterInfo (2001) gets
// NotifyRegisterInfo (3001: the host ID, the server version) and counts the hero online (State.Online)
// until its connection closes; JoinChannel (2002) puts the client into
// the P2P group of channel 1 and gets NotifyJoinChannel (3002: channel, group, 1 = joined);
// ChangeChannel (2004) moves it and gets NotifyChangeChannel (3003, the same values); LeaveChannel
// (2003) takes it out. A whisper (Secret, 2005: to host, to name, from name, text) goes to the
// registered hero of that name as NotifySecretMessage (3005: from host, from name, text), and the
// sender hears NotifySecretResult (3004: to host, to name, 1 = delivered, 0 = no such hero online).
// A hero joining the channel while the boss raid is open is told so: NotifyBossRaidStatus (3010: the raid's
// seq and row, "start", no finisher, the seconds between attack reports).
// A party invitation (Party, 2006: to host, from name, the inviter's character, area, stage, hard
// mode, party server address and port, uid) goes to that host as NotifyParty (3006: from host, then
// the same values) and marks the invited character as a party's on the party server (State.PartyInvites);
// CancelParty, DenyParty and FailedParty (2007-2009: to host, from name, and a text code for a
// failure) go to that host as NotifyCancelParty, NotifyDenyParty and NotifyFailedParty (3007-3009:
// from name, the code), and a cancelled, denied or failed invitation is no longer held.
// The heroes' own messages to the group are relayed as they are.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public class ChannelService : RealtimeService
    {
        private const int RegisterInfo = 2001;
        private const int JoinChannel = 2002;
        private const int LeaveChannel = 2003;
        private const int ChangeChannel = 2004;
        private const int Secret = 2005;
        private const int Party = 2006;
        private const int CancelParty = 2007;
        private const int DenyParty = 2008;
        private const int FailedParty = 2009;
        private const int NotifyRegisterInfo = 3001;
        private const int NotifyJoinChannel = 3002;
        private const int NotifyChangeChannel = 3003;
        private const int NotifySecretResult = 3004;
        private const int NotifySecretMessage = 3005;
        private const int NotifyBossRaidStatus = 3010;
        private const int RaidAttackPacketTime = 3;
        private const int NotifyParty = 3006;
        /// <summary>The notice of a call 2006-2009 is its number plus this (3006-3009).</summary>
        private const int NoticeOfCall = 1000;
        private const int Delivered = 1;
        private const int Offline = 0;
        private const int Joined = 1;
        private const int FirstChannel = 1;
        private const int GroupBase = 100;
        private const string ServerVersion = "1";

        private readonly Dictionary<int, int> _channelOf = new Dictionary<int, int>();
        private readonly Dictionary<int, string> _nameOf = new Dictionary<int, string>();
        private readonly Dictionary<int, int> _characterOf = new Dictionary<int, int>();
        private readonly State _state;

        /// <summary>The state whose online characters are the ones registered here.</summary>
        public ChannelService(State state)
        {
            _state = state;
        }

        public override void Call(int sender, int rmiID, BinaryReader arguments)
        {
            int channel;
            switch (rmiID)
            {
                case RegisterInfo:
                    _characterOf[sender] = arguments.ReadInt32();
                    _nameOf[sender] = ReadString(arguments);
                    lock (_state.Online)
                    {
                        _state.Online.Add(_characterOf[sender]);
                    }
                    Answer(sender, NotifyRegisterInfo, sender, ServerVersion);
                    break;
                case Secret:
                    arguments.ReadInt32();
                    string toName = ReadString(arguments);
                    string fromName = ReadString(arguments);
                    string text = ReadString(arguments);
                    int to = _nameOf.Where(n => n.Value == toName && n.Key != sender).Select(n => n.Key).FirstOrDefault();
                    if (to != 0)
                    {
                        Answer(to, NotifySecretMessage, sender, fromName, text);
                    }
                    Answer(sender, NotifySecretResult, to, toName, to != 0 ? Delivered : Offline);
                    break;
                case Party:
                    int invited = arguments.ReadInt32();
                    string inviter = ReadString(arguments);
                    int inviterSeq = arguments.ReadInt32();
                    if (_characterOf.ContainsKey(invited))
                    {
                        lock (_state.PartyAskers)
                        {
                            _state.PartyInvites[_characterOf[invited]] = inviterSeq;
                        }
                        Answer(invited, NotifyParty, sender, inviter, inviterSeq, arguments.ReadInt32(), arguments.ReadInt32(), arguments.ReadBoolean(),
                            ReadString(arguments), arguments.ReadInt32(), arguments.ReadInt32());
                    }
                    break;
                case CancelParty:
                case DenyParty:
                case FailedParty:
                    int answered = arguments.ReadInt32();
                    string answerer = ReadString(arguments);
                    lock (_state.PartyAskers)
                    {
                        _state.PartyInvites.Remove(_characterOf.GetValueOrDefault(rmiID == CancelParty ? answered : sender));
                    }
                    if (rmiID == FailedParty)
                    {
                        Answer(answered, rmiID + NoticeOfCall, answerer, arguments.ReadInt32());
                    }
                    else
                    {
                        Answer(answered, rmiID + NoticeOfCall, answerer);
                    }
                    break;
                case JoinChannel:
                    Answer(sender, NotifyJoinChannel, FirstChannel, Enter(sender, FirstChannel), Joined);
                    State.BossRaid raid = _state.Raid;
                    if (raid != null && raid.IsOpen)
                    {
                        Answer(sender, NotifyBossRaidStatus, raid.Seq, raid.Code, "start", string.Empty, RaidAttackPacketTime);
                    }
                    break;
                case ChangeChannel:
                    channel = arguments.ReadInt32();
                    Answer(sender, NotifyChangeChannel, channel, Enter(sender, channel), Joined);
                    break;
                case LeaveChannel:
                    LeaveGroup(sender);
                    break;
                default:
                    NotAnswered(rmiID);
                    break;
            }
        }

        public override void Left(int host)
        {
            int character;
            if (_characterOf.TryGetValue(host, out character))
            {
                _characterOf.Remove(host);
                lock (_state.Online)
                {
                    _state.Online.Remove(character);
                }
            }
            _nameOf.Remove(host);
            LeaveGroup(host);
        }

        private void LeaveGroup(int host)
        {
            int channel;
            if (_channelOf.TryGetValue(host, out channel))
            {
                _channelOf.Remove(host);
                Relay.Leave(GroupBase + channel, host);
            }
        }

        private int Enter(int host, int channel)
        {
            LeaveGroup(host);
            _channelOf[host] = channel;
            Relay.Join(GroupBase + channel, host);
            return GroupBase + channel;
        }
    }
}
