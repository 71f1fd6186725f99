// Stand-in for the game's servers: the small in-memory state their answers come from (accounts,
// the server list, users and their characters). No game rules beyond what makes the client run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public class ServerEntry
        {
            public uint Id;
            public string Name;
            public bool IsNew;
            public bool IsRecommend;
        }

        public partial class User
        {
            public int Seq;
            public string Uid;
            public int Gem;
            /// <summary>Whether the user takes duel and party invitations (1) or not (0).</summary>
            public int PvpEnable = 1;
            public int PartyEnable = 1;
            /// <summary>The character slots the user has open; more are bought (10008).</summary>
            public int Slots = 2;
            public readonly List<Character> Characters = new List<Character>();
        }

        public class Quest
        {
            public int Seq;
            public int Code;
            public int ManageType;
            /// <summary>1 offered, 2 and on accepted, 100 complete (RenewalQuest's steps).</summary>
            public int Step;
            public readonly int[] Progress = new int[3];
        }

        public partial class Character
        {
            public int Seq;
            public int UserSeq;
            public string Name;
            public int ClassCode;
            public int Level = 1;
            public int Gold;
            public int HeroCoin;
            public int Stamina;
            /// <summary>The items the character holds, in the bag or worn.</summary>
            public readonly List<Item> Items = new List<Item>();
            /// <summary>Items held in the bag (not worn).</summary>
            public List<Item> Bag
            {
                get
                {
                    lock (Items)
                    {
                        return Items.Where(i => !i.Wearing).ToList();
                    }
                }
            }
            /// <summary>Daily mission progress by table code.</summary>
            public readonly Dictionary<int, int> Daily = new Dictionary<int, int>();
            /// <summary>Daily missions whose reward was taken.</summary>
            public readonly HashSet<int> DailyRewarded = new HashSet<int>();
            /// <summary>Achievement progress by table code.</summary>
            public readonly Dictionary<int, int> Achieves = new Dictionary<int, int>();
            /// <summary>Achievements whose reward was taken.</summary>
            public readonly HashSet<int> AchieveRewarded = new HashSet<int>();
            public readonly List<Quest> Quests = new List<Quest>();
            public readonly List<Post> Posts = new List<Post>();
            /// <summary>The stage the character entered last, and how many stage entries it made.</summary>
            public int EnteredStage;
            public int StageEnterCount;
            /// <summary>The stages cleared, with the stage missions met ([stage_achieve1..3], 1 met).</summary>
            public readonly Dictionary<int, int[]> ClearedStages = new Dictionary<int, int[]>();
            /// <summary>The character's instant clear (sweep) tickets, the ticket buys made today, and the sweeps made today by stage.</summary>
            public int SkipTickets;
            public int SkipTicketBuys;
            public readonly Dictionary<int, int> StageSweeps = new Dictionary<int, int>();
        }

        public partial class Item
        {
            /// <summary>The item's number among the character's items (item_idx); its sequence and serial derive from it.</summary>
            public int Idx;
            public int Seq;
            public int Code;
            public int Amount = 1;
            public int Level = 1;
            public bool Wearing;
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
            /// <summary>The day (UTC) each of the two last gave the other stamina, by the giver's seq.</summary>
            public readonly Dictionary<int, System.DateTime> StaminaGiven = new Dictionary<int, System.DateTime>();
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
        private int _nextQuestSeq;
        private int _nextPostSeq = 0;

        public readonly List<Friendship> Friendships = new List<Friendship>();
        /// <summary>Ended friendships the deleted side has not been told of yet (FromSeq deleted ToSeq).</summary>
        public readonly List<Friendship> DroppedFriendships = new List<Friendship>();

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
                    user = new User { Seq = 100 + _users.Count, Uid = uid, Gem = 100, Withdrawn = WithdrawnInSettings(uid) };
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
                foreach (int code in equipItems)
                {
                    AddItem(character, code, true);
                }
                PostGift(character, WelcomePostMentCode, GiftGold, WelcomeGold);
                user.Characters.Add(character);
                return character;
            }
        }

        /// <summary>Gives the character an item of the code, worn or in the bag.</summary>
        public Item AddItem(Character character, int code, bool wearing)
        {
            lock (character.Items)
            {
                int idx = character.Items.Count == 0 ? 1 : character.Items.Max(i => i.Idx) + 1;
                Item item = new Item { Idx = idx, Seq = character.Seq * 100 + idx, Code = code, Wearing = wearing };
                character.Items.Add(item);
                return item;
            }
        }

        /// <summary>The character's items as they stand now.</summary>
        public List<Item> ItemsOf(Character character)
        {
            lock (character.Items)
            {
                return character.Items.ToList();
            }
        }

        /// <summary>
        /// Wears the character's item of the number; the item worn on the same part (partOf gives an
        /// item code's part) goes to the bag and comes back in takenOff. Null when no item has the number.
        /// </summary>
        public Item Wear(Character character, int idx, Func<int, int> partOf, out Item takenOff)
        {
            lock (character.Items)
            {
                takenOff = null;
                Item item = character.Items.FirstOrDefault(i => i.Idx == idx);
                if (item == null)
                {
                    return null;
                }
                takenOff = character.Items.FirstOrDefault(i => i.Wearing && i != item && partOf(i.Code) == partOf(item.Code));
                if (takenOff != null)
                {
                    takenOff.Wearing = false;
                }
                item.Wearing = true;
                return item;
            }
        }

        /// <summary>Adds the amount to the character's bag stack of the code, made when there is none.</summary>
        public Item AddToBag(Character character, int code, int amount)
        {
            lock (character.Items)
            {
                Item stack = character.Items.FirstOrDefault(i => !i.Wearing && i.Code == code);
                if (stack == null)
                {
                    stack = AddItem(character, code, false);
                    stack.Amount = 0;
                }
                stack.Amount += amount;
                return stack;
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

        /// <summary>Gives the character the quest at step 1 (offered), under a new sequence.</summary>
        public Quest GiveQuest(Character character, int code, int manageType)
        {
            lock (_lock)
            {
                Quest quest = new Quest { Seq = ++_nextQuestSeq, Code = code, ManageType = manageType, Step = 1 };
                character.Quests.Add(quest);
                return quest;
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
