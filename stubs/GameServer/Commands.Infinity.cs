// Stand-in for the game's servers: the infinity tower (160301 its ranking and the hero's record,
// 160303 a run's start, 160302 its result).
using System.Collections.Generic;

namespace GameServer
{
    public partial class Commands
    {
        // The tower's rounds (table 72): round N is the row 720110001 + N.
        private const int InfinityRoundBase = 720110001;

        // 160301: the tower's ranking of all characters by their best score, the asker's record,
        // today's entries, the round a run starts at and the season's days left.
        private Reply InformInfinites(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<State.Character> ranking = ModeRanking(r => r.InfinityPoint);
            int entries;
            c.ModeEntries.TryGetValue("infinity", out entries);
            return Data(Map("lists", Map("total", ModeRankers(ranking, r => r.InfinityPoint), "friend", List()), "point", c.InfinityPoint,
                "rank", ranking.IndexOf(c) + 1, "participant", ranking.Count, "start_round", 1,
                "daily", Map("ticket", entries, "ticket_limit", ModeEntryMax, "refresh_remain", 0, "purchase_ticket", 0, "purchase_ticket_limit", 1, "settlement", 0),
                "current_season", Map("remain", SeasonDaysLeft)));
        }

        // 160303: a run starts on one of today's entries; with none left it is refused.
        private Reply StartInfinite(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            int entries;
            c.ModeEntries.TryGetValue("infinity", out entries);
            if (entries >= ModeEntryMax)
            {
                return Refuse(NoModeEntryLeft);
            }
            c.ModeEntries["infinity"] = entries + 1;
            return Data(Map());
        }

        // 160302: a run's result for the rounds cleared: the score of each (its round and clear
        // scores; the best run is the season's), its hero coins, and the last one's experience.
        private Reply ResultInfinite(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            int point = 0;
            int coin = 0;
            int exp = 0;
            for (int round = 1; round <= request.Int("round") && _gameData.Int(InfinityRoundBase + round, "round") == round; round++)
            {
                point += _gameData.Int(InfinityRoundBase + round, "round_score") + _gameData.Int(InfinityRoundBase + round, "clear_score");
                coin += _gameData.Int(InfinityRoundBase + round, "reward_herocoin");
                exp = _gameData.Int(InfinityRoundBase + round, "reward_exp");
            }
            c.InfinityPoint = System.Math.Max(c.InfinityPoint, point);
            c.HeroCoin += coin;
            GiveExp(c, exp);
            return Data(Map("point", point, "coin", coin, "exp", exp, "monster", request.Int("monster")));
        }
    }
}
