// Stand-in for the game's servers: the small in-memory state their answers come from (accounts,
// the server list, users and their characters). No game rules beyond what makes the client run.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class State
    {
        public class ServerEntry
        {
            public uint Id;
            public string Name;
            public bool IsNew;
            public bool IsRecommend;
        }

        public class User
        {
            public int Seq;
            public string Uid;
            public int Gem;
            /// <summary>Whether the user takes duel and party invitations (1) or not (0).</summary>
            public int PvpEnable = 1;
            public int PartyEnable = 1;
            public readonly List<Character> Characters = new List<Character>();
        }

        public class Character
        {
            public int Seq;
            public int UserSeq;
            public string Name;
            public int ClassCode;
            public int Level = 1;
            public int Gold;
            public int Stamina;
            public readonly List<int> EquipItems = new List<int>();
            /// <summary>Daily mission progress by table code.</summary>
            public readonly Dictionary<int, int> Daily = new Dictionary<int, int>();
            public readonly List<Post> Posts = new List<Post>();
        }

        /// <summary>A post waiting in a character's postbox: what it carries, and until when (Unix seconds).</summary>
        public class Post
        {
            public int Seq;
            public int ListType;
            public int Code;
            public int MentCode;
            public int GiftType;
            public int GiftCode;
            public int GiftCount;
            public long LimitTime;
        }

        /// <summary>An invitation from one character to another; accepted, they are friends.</summary>
        public class Friendship
        {
            public int FromSeq;
            public int ToSeq;
            public bool Accepted;
        }

        // The post every new character finds: gold, to be taken within a week.
        public const int WelcomePostCode = 850000001;
        public const int WelcomePostMentCode = 920262101;
        public const int GiftGold = 1;
        public const int WelcomeGold = 500;

        private readonly object _lock = new object();
        private readonly Dictionary<string, User> _usersByUid = new Dictionary<string, User>();
        private readonly Dictionary<int, User> _users = new Dictionary<int, User>();
        private int _nextCharacterSeq = 1000;
        private int _nextPostSeq = 0;

        public readonly List<Friendship> Friendships = new List<Friendship>();

        public readonly List<ServerEntry> Servers = new List<ServerEntry>
        {
            new ServerEntry { Id = 1, Name = "Local", IsNew = true, IsRecommend = true },
        };

        /// <summary>The user signed in under this uid (the SDK's UIN); made on first sign-in.</summary>
        public User UserFor(string uid)
        {
            lock (_lock)
            {
                User user;
                if (!_usersByUid.TryGetValue(uid, out user))
                {
                    user = new User { Seq = 100 + _users.Count, Uid = uid, Gem = 100 };
                    _usersByUid[uid] = user;
                    _users[user.Seq] = user;
                }
                return user;
            }
        }

        public User FindUser(int seq)
        {
            lock (_lock)
            {
                User user;
                return _users.TryGetValue(seq, out user) ? user : null;
            }
        }

        public Character AddCharacter(User user, int classCode, string name, IEnumerable<int> equipItems)
        {
            lock (_lock)
            {
                Character character = new Character
                {
                    Seq = ++_nextCharacterSeq, UserSeq = user.Seq, Name = name, ClassCode = classCode, Gold = 1000, Stamina = 50,
                };
                character.EquipItems.AddRange(equipItems);
                character.Posts.Add(new Post
                {
                    Seq = ++_nextPostSeq, Code = WelcomePostCode, MentCode = WelcomePostMentCode, GiftType = GiftGold, GiftCount = WelcomeGold,
                    LimitTime = System.DateTimeOffset.UtcNow.AddDays(7).ToUnixTimeSeconds(),
                });
                user.Characters.Add(character);
                return character;
            }
        }

        public bool RemoveCharacter(User user, int seq)
        {
            lock (_lock)
            {
                return user.Characters.RemoveAll(c => c.Seq == seq) > 0;
            }
        }

        public Character FindCharacter(int seq)
        {
            lock (_lock)
            {
                return _users.Values.SelectMany(u => u.Characters).FirstOrDefault(c => c.Seq == seq);
            }
        }

        public Character FindCharacterByName(string name)
        {
            lock (_lock)
            {
                return _users.Values.SelectMany(u => u.Characters).FirstOrDefault(c => c.Name == name);
            }
        }
    }
}
