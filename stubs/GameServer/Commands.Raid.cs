// Stand-in for the game's servers: the boss relay (160401 its ranking and the hero's record,
// 160403 a run's start, 160402 its result).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int NoModeEntryLeft = 3004;
        // The boss relay's rows: a league's score rows (table 74) follow 740000000 + league * 100000 + 10000.
        private const int RelayScoreBase = 740000000;
        private const int RelayExpPerKill = 100;
        // The VIP row of VIP level 0 (table 39).
        private const int VipLevelZeroCode = 390010000;

        // The league of a character's level (table 31's mode_bossrelay_league).
        private int RelayLeague(State.Character c)
        {
            return System.Math.Max(1, _gameData.Int(NormalLevelCodeBase + c.Level, "mode_bossrelay_league"));
        }

        // All characters by a mode's points, the best first.
        private List<State.Character> ModeRanking(System.Func<State.Character, int> point)
        {
            return _state.AllCharacters().OrderByDescending(point).ThenBy(r => r.Seq).ToList();
        }

        // The rankers of a mode's ranking as its lists give them.
        private List<object> ModeRankers(List<State.Character> ranking, System.Func<State.Character, int> point)
        {
            return ranking.Select((r, i) => (object)Map("UserSeq", r.UserSeq, "CharacterSeq", r.Seq, "character_code", r.ClassCode,
                "character_name", r.Name, "character_level_code", NormalLevelCodeBase + r.Level, "character_paragon_code", ParagonLevelCodeBase + r.ParagonLevel,
                "vip_code", VipLevelZeroCode, "point", point(r), "rank", i + 1)).ToList();
        }

        // 160401: the relay's ranking of all characters by their points, the asker's record, league,
        // today's entries and the season's days left.
        private Reply InformBossRelays(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<State.Character> ranking = ModeRanking(r => r.RelayPoint);
            List<object> total = ModeRankers(ranking, r => r.RelayPoint);
            int entries;
            c.ModeEntries.TryGetValue("relay", out entries);
            return Data(Map("lists", Map("total", total, "friend", List()), "point", c.RelayPoint, "rank", ranking.IndexOf(c) + 1,
                "participant", ranking.Count, "league", RelayLeague(c), "advancement", 0,
                "daily", Map("ticket", entries, "ticket_limit", ModeEntryMax, "refresh_remain", 0, "purchase_ticket", 0, "purchase_ticket_limit", 1, "settlement", 0),
                "current_season", Map("remain", SeasonDaysLeft)));
        }

        // 160403: a run starts on one of today's entries; with none left it is refused.
        private Reply StartBossRelay(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            int entries;
            c.ModeEntries.TryGetValue("relay", out entries);
            if (entries >= ModeEntryMax)
            {
                return Refuse(NoModeEntryLeft);
            }
            c.ModeEntries["relay"] = entries + 1;
            return Data(Map());
        }

        // 160402: a run's result: the score of the bosses killed (each kill's score row of the
        // league, summed as the HUD counts them), added to the season's points, and experience for
        // each kill.
        private Reply ResultBossRelay(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            int kills = request.Int("monster");
            int firstRow = RelayScoreBase + (10 * RelayLeague(c) + 1) * 10000 + 1;
            int point = Enumerable.Range(firstRow + 1, System.Math.Max(0, kills)).Where(row => _gameData.Int(row, "monster_value") == row - firstRow)
                .Sum(row => _gameData.Int(row, "clear_score"));
            int exp = kills * RelayExpPerKill;
            c.RelayPoint += point;
            GiveExp(c, exp);
            return Data(Map("reward", Map("receive", List()), "exp", exp, "point", point, "monster", kills));
        }
    }
}
