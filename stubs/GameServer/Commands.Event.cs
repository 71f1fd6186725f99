// Stand-in for the game's servers: the events (10004). Every event row of the game data that may be
// used (table 56, use_able 1) runs today (of the daily events, the weekday's one): each comes as
// [code, start, end], the times in seconds from now as EventManager counts them (started a second
// ago, ending at the day's end, UTC). A level-up event's tiers (table 87: levelN, levelN_item - a
// shop row whose gems, gold and item are paid) are taken in order (10005 tells how many the user
// took, 10006 takes them up to a count the hero's level reaches), each once.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int AlreadyReward = 409;
        /// <summary>The daily events (560301001 Monday to 560301007 Sunday): only today's runs.</summary>
        private const int DailyEventBase = 560301001;
        private Reply InformEvents(Request request)
        {
            double untilMidnight = (DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;
            int todaysDaily = DailyEventBase + ((int)DateTime.UtcNow.DayOfWeek + 6) % 7;
            return Data(Map("events", _gameData.Codes(56).Where(code => _gameData.Int(code, "use_able") == 1)
                .Where(code => code / 1000 != DailyEventBase / 1000 || code == todaysDaily)
                .Select(code => (object)List(code, -1, (int)untilMidnight)).ToList()));
        }

        // 10005: how many of the event's rewards the user took (asked at login, before a hero is chosen).
        private Reply InformEvent(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            if (user == null)
            {
                return Refuse(NotExistCharacter);
            }
            int code = request.Int("event_code");
            lock (user)
            {
                int count;
                user.EventCounts.TryGetValue(code, out count);
                return Data(Map("event_code", code, "event_count", count));
            }
        }

        // 10006: the level-up event's tiers up to event_count, those not taken yet, each paid once (to
// the hero the user plays).
        private Reply RewardEvent(Request request)
        {
            State.User user = _state.FindUser(request.Int("UserSeq"));
            State.Character c = user == null ? null : _state.FindCharacter(user.PlayingSeq);
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            int code = request.Int("event_code");
            int wanted = request.Int("event_count");
            int module = _gameData.Codes(87).FirstOrDefault(m => _gameData.Int(m, "event") == code);
            lock (user)
            {
                int taken;
                user.EventCounts.TryGetValue(code, out taken);
                if (module == 0 || wanted <= taken || wanted > 5 || _gameData.Int(module, "level" + wanted) > c.Level)
                {
                    return Refuse(AlreadyReward);
                }
                for (int tier = taken + 1; tier <= wanted; tier++)
                {
                    int reward = _gameData.Int(module, "level" + tier + "_item");
                    user.Gem += _gameData.Int(reward, "get_gem");
                    c.Gold += _gameData.Int(reward, "get_gold");
                    if (_gameData.Int(reward, "get_item1_code") > 0)
                    {
                        _state.AddToBag(c, _gameData.Int(reward, "get_item1_code"), _gameData.Int(reward, "get_item1_count"));
                    }
                }
                user.EventCounts[code] = wanted;
                return Data(Map("event_code", code, "event_count", wanted, "money", List(user.Gem, c.Gold, c.HeroCoin, 0)));
            }
        }
    }
}
