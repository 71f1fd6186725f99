// Stand-in for the game's servers: the rest of the friend commands - accepting (30020) or refusing
// (30021) an invitation, deleting a friend (30022), giving stamina to every friend (30015) and the
// friends online (30009), another player's characters and worn gear (161100), and the cheat page
// (999999).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // The friendship between the two characters, in either direction; null when none stands.
        private State.Friendship FriendshipOf(int one, int other)
        {
            return _state.Friendships.FirstOrDefault(f => (f.FromSeq == one && f.ToSeq == other) || (f.FromSeq == other && f.ToSeq == one));
        }

        // 30020: the hero accepts the target's invitation; the reply is the new friend's record.
        private Reply CreateFriend(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            lock (_state.Friendships)
            {
                State.Friendship invitation = _state.Friendships.FirstOrDefault(f => f.FromSeq == target && f.ToSeq == hero && !f.Accepted);
                if (invitation == null)
                {
                    return Refuse(Fail);
                }
                invitation.Accepted = true;
            }
            return Data(FriendRecord(_state.FindCharacter(target), 1));
        }

        // 30021: the hero refuses the target's invitation; the reply names the target.
        private Reply RefuseFriend(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            lock (_state.Friendships)
            {
                return _state.Friendships.RemoveAll(f => f.FromSeq == target && f.ToSeq == hero && !f.Accepted) > 0 ? Data(target) : Refuse(Fail);
            }
        }

        // 30022: the friendship with the target ends, on both sides.
        private Reply DeleteFriend(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            lock (_state.Friendships)
            {
                State.Friendship friendship = FriendshipOf(hero, target);
                if (friendship == null || !friendship.Accepted)
                {
                    return Refuse(Fail);
                }
                _state.Friendships.Remove(friendship);
                _state.DroppedFriendships.Add(new State.Friendship { FromSeq = hero, ToSeq = target });
            }
            return Data(target);
        }

        // 30015: each friend of the hero not given stamina by it today gets a stamina post (target
        // -1: every friend), and rests until the next day; none left is ALREADY_SEND_STAMINA.
        private Reply GiveFriendStamina(Request request)
        {
            int hero = request.Int("CharacterSeq");
            int target = request.Int("target_seq");
            List<int> friends;
            lock (_state.Friendships)
            {
                List<State.Friendship> mine = _state.Friendships.Where(f => f.Accepted && (f.FromSeq == hero || f.ToSeq == hero))
                    .Where(f => target == -1 || f.FromSeq == target || f.ToSeq == target).ToList();
                if (mine.Count == 0)
                {
                    return Refuse(Fail);
                }
                mine = mine.Where(f => !f.StaminaGiven.TryGetValue(hero, out System.DateTime day) || day < System.DateTime.UtcNow.Date).ToList();
                mine.ForEach(f => f.StaminaGiven[hero] = System.DateTime.UtcNow.Date);
                friends = mine.Select(f => f.FromSeq == hero ? f.ToSeq : f.FromSeq).ToList();
            }
            if (friends.Count == 0)
            {
                return Refuse(AlreadySendStamina);
            }
            foreach (int friend in friends)
            {
                _state.GiveStamina(_state.FindCharacter(friend));
            }
            return Data(Map());
        }

        // 30009: the friends of the user's characters that are online, as FriendInfo's array form
        // (user, character, picture, name, class, levels, friend counts, VIP, score, login, online,
        // rest time).
        private Reply OnlineFriends(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            HashSet<int> mine = new HashSet<int>(user == null ? new int[0] : user.Characters.Select(c => c.Seq));
            List<int> friends;
            lock (_state.Friendships)
            {
                friends = _state.Friendships.Where(f => f.Accepted && (mine.Contains(f.FromSeq) || mine.Contains(f.ToSeq)))
                    .Select(f => mine.Contains(f.FromSeq) ? f.ToSeq : f.FromSeq).ToList();
            }
            List<object> online;
            lock (_state.Online)
            {
                online = friends.Where(_state.Online.Contains).Select(_state.FindCharacter).Select(c => (object)List(
                    c.UserSeq, c.Seq, string.Empty, c.Name, c.ClassCode, c.Level, c.ParagonLevel, 50, 0, 0, 0, "0000-00-00 00:00:00", 1, 0)).ToList();
            }
            Reply reply = Data(Map());
            reply.Top["friend"] = online;
            return reply;
        }

        // 161100: the characters of the user whose character is asked for, each with its worn
        // gear, that character as the user's represented one and the user's VIP.
        private Reply OtherPlayerList(Request request)
        {
            State.Character asked = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = asked == null ? null : _state.FindUser(asked.UserSeq);
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<object> characters = user.Characters.Select(c =>
            {
                Dictionary<string, object> character = LobbyRecord(c);
                character["character_gs"] = 0;
                return (object)Map("character", character, "equip", _state.ItemsOf(c).Where(i => i.Wearing).Select(ItemRecord).ToList());
            }).ToList();
            return Data(Map("user", Map("represent_character", asked.Seq, "vip_code", VipCodeBase + VipLevel(user)), "characters", characters));
        }

        // The cheat replies' commands, as CheatKeyProtocol tells them apart.
        private const int CheatStamina = 990000;
        private const int CheatProperty = 990001;
        private const int CheatItem = 990002;
        private const int CheatExp = 990003;
        private const int CheatPet = 990009;
        private const int CheatRune = 120002;

        // 999999: the cheat page carries out the typed cheat ("name arguments") on the hero: stamina,
        // a currency (UIConstants.Property: 1 hero coins, 2 gems, 3 gold), an item, a pet, a quest's
        // completion, experience, one stage's or every stage's clear, one rune or one of every rune row
        // (table 35; answered as a rune buy, 120002, its runes under added/runes), the ranked arena's
        // season's and the boss raid's season's end (endseason). The reply's command names
        // the cheat; a cheat the page does not know gets a bare success and a console line.
        private Reply Cheat(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            string[] words = request.Str("cheat").Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int[] numbers = words.Skip(1).Select(w => { int n; return int.TryParse(w, out n) ? n : 0; }).ToArray();
            int first = numbers.Length > 0 ? numbers[0] : 0;
            int second = numbers.Length > 1 ? numbers[1] : 0;
            Reply reply;
            switch (words.Length > 0 ? words[0] : string.Empty)
            {
                case "addstamina":
                    c.Stamina += first;
                    reply = Data(Map("stamina", c.Stamina));
                    reply.Top["Command"] = CheatStamina;
                    return reply;
                case "changemoney":
                    State.User user = _state.FindUser(c.UserSeq);
                    Dictionary<string, object> money = first == 1 ? Map("hero_coin", c.HeroCoin = second)
                        : first == 2 ? Map("cash", user.Gem = second) : first == 3 ? Map("gold", c.Gold = second) : null;
                    if (money == null)
                    {
                        return Refuse(Fail);
                    }
                    reply = Data(money);
                    reply.Top["Command"] = CheatProperty;
                    return reply;
                case "additem":
                    if (_gameData.Int(first, "inven_type") == 0 || second <= 0)
                    {
                        return Refuse(Fail);
                    }
                    reply = Data(ItemChanges(new[] { _state.AddToBag(c, first, second) }, new State.Item[0]));
                    reply.Top["Command"] = CheatItem;
                    return reply;
                case "addexp":
                    GiveExp(c, first);
                    reply = Data(Map("exp", first));
                    reply.Top["Command"] = CheatExp;
                    return reply;
                case "petgacha":
                    reply = Data(Map("equips", PetRecord(_state.AddPet(c, first))));
                    reply.Top["Command"] = CheatPet;
                    return reply;
                case "createrune":
                case "allcreaterune":
                    List<int> runes = words[0] == "createrune" ? new List<int> { first } : _gameData.Codes(35);
                    if (runes.Any(code => _gameData.Int(code, "code") != code))
                    {
                        return Refuse(Fail);
                    }
                    reply = Data(Map("added", Map("runes", runes.Select(code => (object)RuneRecord(c, _state.AddRune(c, code))).ToList())));
                    reply.Top["Command"] = CheatRune;
                    return reply;
                case "clearquest":
                    State.Quest quest = c.Quests.FirstOrDefault(q => q.Code == first);
                    if (quest == null)
                    {
                        return Refuse(QuestNotFound);
                    }
                    lock (c.Quests)
                    {
                        for (int i = 0; i < 3; i++)
                        {
                            quest.Progress[i] = _gameData.Int(first, "complete_value_" + (i + 1));
                        }
                    }
                    return Data(Map());
                case "stageclear":
                case "stageallclear":
                    IEnumerable<int> stages = words[0] == "stageclear" ? new[] { first } : _gameData.Codes(61);
                    foreach (int stage in stages.Where(s => _gameData.Int(s, "code") == s && !c.ClearedStages.ContainsKey(s)))
                    {
                        c.ClearedStages[stage] = new int[3];
                    }
                    return Data(Map());
                case "endseason":
                    _state.EndPvpSeason();
                    _state.EndRaidSeason();
                    return Data(Map());
                default:
                    System.Console.WriteLine("[server] cheat page: \"" + request.Str("cheat") + "\" has no stand-in answer; answered with success and no data");
                    return Data(Map());
            }
        }
    }
}
