// Stand-in for the game's servers: the commands the village's buildings send on entering (the
// dungeon's and the colosseum's mode tickets, the colosseum's ranked arena).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        // The modes with entry tickets, and the entries each allows a day.
        private static readonly string[] TicketModes = { "infinity", "relay", "pvp_async", "pvp_sync" };
        private const int ModeEntryMax = 5;
        // The days left of the ranked arena's season.
        private const int SeasonDaysLeft = 7;

        // 162000: the tickets of the modes asked for (all of them when none is named): the
        // entries made today, the day's limit, no settlement running.
        private Reply InformModeTicket(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<string> asked = request.Array("mode").Select(m => m.ToString()).ToList();
            Dictionary<string, object> tickets = Map();
            foreach (string mode in TicketModes.Where(m => asked.Count == 0 || asked.Contains(m)))
            {
                int entries;
                c.ModeEntries.TryGetValue(mode, out entries);
                tickets[mode] = Map("ticket", entries, "ticket_limit", ModeEntryMax, "refresh_remain", 0,
                    "purchase_ticket", 0, "purchase_ticket_limit", 1, "settlement", 0);
            }
            return Data(tickets);
        }

        // 160101: the ranked arena as the colosseum opens it: today's entries, the ranking of all
        // characters by their point (the asker's rank among them) and of the asker and its friends,
        // its record, its grades' rewards taken, the season, the arena server (this machine's relay),
        // and the ended season's rank, points, gems and best, once.
        private Reply InformPvp(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<State.Character> ranking = _state.AllCharacters().OrderByDescending(r => r.PvpPoint).ThenBy(r => r.Seq).ToList();
            List<object> total = ranking.Select((r, i) => (object)Map("UserSeq", r.UserSeq, "CharacterSeq", r.Seq, "character_code", r.ClassCode,
                "character_name", r.Name, "character_level_code", NormalLevelCodeBase + r.Level, "character_paragon_code", ParagonLevelCodeBase + r.ParagonLevel,
                "vip_code", 0, "point", r.PvpPoint, "rank", i + 1)).ToList();
            HashSet<int> circle;
            lock (_state.Friendships)
            {
                circle = new HashSet<int>(_state.Friendships.Where(f => f.Accepted && (f.FromSeq == c.Seq || f.ToSeq == c.Seq)).SelectMany(f => new[] { f.FromSeq, f.ToSeq }));
            }
            circle.Add(c.Seq);
            int entries;
            c.ModeEntries.TryGetValue("pvp_sync", out entries);
            Dictionary<string, object> data = Map(
                "daily", Map("ticket", entries, "ticket_limit", ModeEntryMax, "settlement", 0),
                "lists", Map("total", total, "friend", total.Where((r, i) => circle.Contains(ranking[i].Seq)).ToList()),
                "character", Map("point", c.PvpPoint),
                "rank", ranking.IndexOf(c) + 1,
                "victory", c.PvpWins, "defeat", c.PvpLosses, "season_play", c.PvpWins + c.PvpLosses, "ing_victory", 0,
                "mpoint", c.PvpPoint, "advance", PvpGradeAdvance(c), "Reward", PvpGradeFlags(c), "participant", ranking.Count,
                "current_season", Map("remain", SeasonDaysLeft), "advancement", 0,
                "channel", Map("ip", Settings.Host, "port", Settings.RelayPort));
            if (c.PvpLastSeason != null && !c.PvpLastSeasonShown)
            {
                data["last_season"] = Map("rank", c.PvpLastSeason[0], "point", c.PvpLastSeason[1],
                    "reward", Map("cash", List(Map("count", c.PvpLastSeason[2]))), "ranker", LastSeasonRankers());
                c.PvpLastSeasonShown = true;
            }
            return Data(data);
        }
    }
}
