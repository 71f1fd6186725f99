// Stand-in for the game's ranked arena server (the relay's service on GAME_SERVER's port + 2), the
// calls of HSPVPC2S's proxy and the answers HSPVPS2C's stub reads: RegisterInfo (2001: character,
// target character or -1, max HP, service address, account, user, matching point) waits until a
// second hero registers - a random one with a random one still in the match queue (State.PvpQueue),
// a challenge with the hero it names - then puts both into a P2P group and tells each
// NotifyRegisterInfoComplete (3001: group, the match's uid - the first hero's character, who runs the
// match - and the server version); the match takes one of each hero's entries. DecreaseHP (2003: uid,
// delta) and DecreaseLife (2004: uid) keep each side's HP and lives; Judgement (2005 is FinishMatch;
// 2002: uid, end type) names the winner - more lives left, then more HP left, else a draw (0) - to
// both as NotifyJudgement (3002: end type, winner), and moves the points and records. A hero whose
// connection closes during a match loses it (end type 2, the other one the winner). The co-op party
// stage's relay shares the calls' numbers: a register (charSeq, hero score, level, class, stage) of
// a character that asked for the party server (State.PartyAskers) waits for a second hero for the
// same stage, then both are put in a group and told NotifyRegisterInfoComplete (the first one's uid);
// a character invited over the channel (State.PartyInvites) is put in a group with its inviter.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public class PvpService : RealtimeService
    {
        private const int RegisterInfo = 2001;
        private const int Judgement = 2002;
        private const int DecreaseHP = 2003;
        private const int DecreaseLife = 2004;
        private const int FinishMatch = 2005;
        private const int NotifyRegisterInfoComplete = 3001;
        private const int NotifyJudgement = 3002;
        private const int RandomTarget = -1;
        private const int GroupBase = 500;
        private const int StartLives = 3;
        private const int EndByLeave = 2;
        private const string ServerVersion = "1";
        private const string SyncMode = "pvp_sync";
        // What a match's outcome gives the winner, the loser and each side of a draw: points, coins.
        private const int WinPoint = 20;
        private const int LosePoint = -10;
        private const int WinCoin = 10;
        private const int LoseCoin = 2;
        private const int DrawCoin = 5;

        private class Fighter
        {
            public int Host;
            public int CharacterSeq;
            public int TargetSeq;
            public int Hp;
            public int Lives = StartLives;
            public Match Match;
        }

        private class Match
        {
            public int Group;
            public int Uid;
            public bool Judged;
            public readonly List<Fighter> Fighters = new List<Fighter>();
        }

        private readonly State _state;
        private readonly Dictionary<int, Fighter> _fighters = new Dictionary<int, Fighter>();
        private int _nextGroup = GroupBase;
        /// <summary>The party heroes waiting for a second one, by host: character, stage.</summary>
        private readonly Dictionary<int, int[]> _partyWaiting = new Dictionary<int, int[]>();

        public PvpService(State state)
        {
            _state = state;
        }

        public override void Call(int sender, int rmiID, BinaryReader arguments)
        {
            Fighter fighter;
            _fighters.TryGetValue(sender, out fighter);
            switch (rmiID)
            {
                case RegisterInfo:
                    int seq = arguments.ReadInt32();
                    lock (_state.PartyAskers)
                    {
                        int inviter;
                        bool invited = _state.PartyInvites.TryGetValue(seq, out inviter) && _state.PartyInvites.Remove(seq);
                        if (_state.PartyAskers.Remove(seq) || invited)
                        {
                            RegisterPartyMember(sender, seq, arguments, inviter);
                            break;
                        }
                    }
                    arguments.BaseStream.Position -= sizeof(int);
                    fighter = new Fighter { Host = sender, CharacterSeq = arguments.ReadInt32(), TargetSeq = arguments.ReadInt32(), Hp = arguments.ReadInt32() };
                    _fighters[sender] = fighter;
                    Pair(fighter);
                    break;
                case DecreaseHP:
                    if (fighter != null)
                    {
                        arguments.ReadInt32();
                        fighter.Hp += arguments.ReadInt32();
                    }
                    break;
                case DecreaseLife:
                    if (fighter != null)
                    {
                        fighter.Lives--;
                    }
                    break;
                case Judgement:
                    if (fighter != null && fighter.Match != null)
                    {
                        arguments.ReadInt32();
                        Judge(fighter.Match, arguments.ReadInt32(), Winner(fighter.Match));
                    }
                    break;
                case FinishMatch:
                    _fighters.Remove(sender);
                    break;
                default:
                    NotAnswered(rmiID);
                    break;
            }
        }

        public override void Left(int host)
        {
            _partyWaiting.Remove(host);
            Fighter fighter;
            if (!_fighters.TryGetValue(host, out fighter))
            {
                return;
            }
            _fighters.Remove(host);
            if (fighter.Match != null && !fighter.Match.Judged)
            {
                Fighter other = fighter.Match.Fighters.First(f => f != fighter);
                Judge(fighter.Match, EndByLeave, other);
            }
        }

        /// <summary>A party's hero waits for a second one for the same stage (an invited one for its inviter); with it, both are put in a group.</summary>
        private void RegisterPartyMember(int host, int seq, BinaryReader arguments, int inviter)
        {
            int power = arguments.ReadInt32();
            arguments.ReadInt32();
            arguments.ReadInt32();
            int stage = arguments.ReadInt32();
            State.Character c = _state.FindCharacter(seq);
            if (c != null)
            {
                c.Power = power;
            }
            KeyValuePair<int, int[]> other = _partyWaiting.FirstOrDefault(w => inviter != 0 ? w.Value[0] == inviter : w.Value[1] == stage);
            if (other.Value == null)
            {
                _partyWaiting[host] = new[] { seq, stage };
                return;
            }
            _partyWaiting.Remove(other.Key);
            int group = _nextGroup++;
            Relay.Join(group, other.Key);
            Relay.Join(group, host);
            Answer(other.Key, NotifyRegisterInfoComplete, group, other.Value[0], ServerVersion);
            Answer(host, NotifyRegisterInfoComplete, group, other.Value[0], ServerVersion);
        }

        /// <summary>Pairs the fighter with one waiting for it, if any, and starts their match.</summary>
        private void Pair(Fighter fighter)
        {
            Fighter other = _fighters.Values.FirstOrDefault(f => f != fighter && f.Match == null && Fits(fighter, f));
            if (other == null)
            {
                return;
            }
            Match match = new Match { Group = _nextGroup++, Uid = other.CharacterSeq };
            match.Fighters.Add(other);
            match.Fighters.Add(fighter);
            foreach (Fighter f in match.Fighters)
            {
                f.Match = match;
                State.Character c = _state.FindCharacter(f.CharacterSeq);
                if (c != null)
                {
                    int entries;
                    c.ModeEntries.TryGetValue(SyncMode, out entries);
                    c.ModeEntries[SyncMode] = entries + 1;
                }
                lock (_state.PvpQueue)
                {
                    _state.PvpQueue.Remove(f.CharacterSeq);
                }
                Relay.Join(match.Group, f.Host);
            }
            foreach (Fighter f in match.Fighters)
            {
                Answer(f.Host, NotifyRegisterInfoComplete, match.Group, match.Uid, ServerVersion);
            }
        }

        /// <summary>Two random fighters still in the queue fit; a challenge fits the hero it names (or one naming it).</summary>
        private bool Fits(Fighter a, Fighter b)
        {
            if (a.TargetSeq == RandomTarget && b.TargetSeq == RandomTarget)
            {
                lock (_state.PvpQueue)
                {
                    return _state.PvpQueue.Contains(a.CharacterSeq) && _state.PvpQueue.Contains(b.CharacterSeq);
                }
            }
            return a.TargetSeq == b.CharacterSeq || b.TargetSeq == a.CharacterSeq;
        }

        /// <summary>The side with more lives left, then more HP left; null for a draw.</summary>
        private static Fighter Winner(Match match)
        {
            Fighter a = match.Fighters[0];
            Fighter b = match.Fighters[1];
            if (a.Lives != b.Lives)
            {
                return a.Lives > b.Lives ? a : b;
            }
            if (a.Hp != b.Hp)
            {
                return a.Hp > b.Hp ? a : b;
            }
            return null;
        }

        /// <summary>Tells both sides the winner and moves the points, records and coins.</summary>
        private void Judge(Match match, int endType, Fighter winner)
        {
            if (match.Judged)
            {
                return;
            }
            match.Judged = true;
            foreach (Fighter f in match.Fighters)
            {
                State.Character c = _state.FindCharacter(f.CharacterSeq);
                if (c != null)
                {
                    bool won = f == winner;
                    bool lost = winner != null && !won;
                    c.PvpLastPoint = won ? WinPoint : lost ? System.Math.Max(LosePoint, -c.PvpPoint) : 0;
                    c.PvpLastCoin = won ? WinCoin : lost ? LoseCoin : DrawCoin;
                    c.PvpPoint += c.PvpLastPoint;
                    c.PvpCoin += c.PvpLastCoin;
                    c.PvpWins += won ? 1 : 0;
                    c.PvpLosses += lost ? 1 : 0;
                }
                if (_fighters.ContainsKey(f.Host))
                {
                    Answer(f.Host, NotifyJudgement, endType, winner == null ? 0 : winner.CharacterSeq);
                }
            }
        }
    }
}
