// Stand-in for the game's servers: VIP (10002, 10003, 20013, 20014). The user's level is the highest
// VIP row (table 39, 390010000 + level) whose accumulate_gem the bought gems reach, up to the row
// flagged vip_max. The VIP replies carry vip_code, total_charge_cash, vip_reward (1: the day's reward
// is taken) and indemnity, a character a level from level 1: '0' not reached, '1' its special reward
// may be taken, '2' taken. The daily reward (20013) is the user's own level's reward_box, once a day;
// a special reward (20014: the client's indemnity with one level's '1' turned '2') is that level's
// unique_reward_box, its items and gems, once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int VipCodeBase = 390010000;
        private const int VipLevels = 15;
        private const int WrongVip = 800;

        private int VipLevel(State.User user)
        {
            int level = 0;
            for (int next = 1; next < VipLevels && _gameData.Int(VipCodeBase + next, "vip_value") == next; next++)
            {
                if (user.ChargedCash < _gameData.Int(VipCodeBase + next, "accumulate_gem"))
                {
                    break;
                }
                level = next;
                if (_gameData.Int(VipCodeBase + next, "vip_max") == 1)
                {
                    break;
                }
            }
            return level;
        }

        private string Indemnity(State.User user)
        {
            int level = VipLevel(user);
            return new string(Enumerable.Range(1, VipLevels).Select(l => user.VipSpecialTaken.Contains(l) ? '2' : l <= level ? '1' : '0').ToArray());
        }

        /// <summary>Adds the user's VIP fields to a reply's data (login and the VIP replies).</summary>
        private Dictionary<string, object> WithVip(State.User user, Dictionary<string, object> data)
        {
            data["vip_code"] = VipCodeBase + VipLevel(user);
            data["total_charge_cash"] = user.ChargedCash;
            data["vip_reward"] = user.VipDailyTakenOn == DateTime.UtcNow.Date ? 1 : 0;
            data["indemnity"] = Indemnity(user);
            return data;
        }

        // 10002, 10003: the user's VIP; a level the client asks for is the server's to count.
        private Reply InformVip(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (user)
            {
                return Data(WithVip(user, Map()));
            }
        }

        // 20013: the day's reward of the level the client names ("Vip"), which must be the user's.
        private Reply TakeVipDailyReward(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = c == null ? null : _state.FindUser(c.UserSeq);
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (user)
            {
                int level = VipLevel(user);
                if (level == 0 || request.Int("Vip") != level)
                {
                    return Refuse(WrongVip);
                }
                if (user.VipDailyTakenOn == DateTime.UtcNow.Date)
                {
                    return Refuse(AlreadyReward);
                }
                user.VipDailyTakenOn = DateTime.UtcNow.Date;
                return Data(WithVip(user, GiveVipBox(user, c, _gameData.Int(VipCodeBase + level, "reward_box"))));
            }
        }

        // 20014: the special reward of the one level the client's indemnity marks taken anew.
        private Reply TakeVipSpecialReward(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.User user = c == null ? null : _state.FindUser(c.UserSeq);
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            lock (user)
            {
                string asked = request.Str("Indemnity");
                string held = Indemnity(user);
                List<int> levels = Enumerable.Range(1, Math.Min(asked.Length, held.Length)).Where(l => asked[l - 1] == '2' && held[l - 1] != '2').ToList();
                if (levels.Count != 1 || held[levels[0] - 1] != '1')
                {
                    return Refuse(levels.Count == 0 ? AlreadyReward : WrongVip);
                }
                user.VipSpecialTaken.Add(levels[0]);
                return Data(WithVip(user, GiveVipBox(user, c, _gameData.Int(VipCodeBase + levels[0], "unique_reward_box"))));
            }
        }

        /// <summary>Pays a VIP reward box (table 26: gem, item1 to item4 with their counts) to the character.</summary>
        private Dictionary<string, object> GiveVipBox(State.User user, State.Character c, int box)
        {
            user.Gem += _gameData.Int(box, "gem");
            List<State.Item> changed = Enumerable.Range(1, 4).Where(i => _gameData.Int(box, "item" + i) > 0)
                .Select(i => _state.AddToBag(c, _gameData.Int(box, "item" + i), _gameData.Int(box, "item" + i + "_count"))).ToList();
            Dictionary<string, object> data = ItemChanges(changed, new State.Item[0]);
            data["money"] = List(user.Gem, c.Gold, c.HeroCoin, 0);
            return data;
        }
    }
}
