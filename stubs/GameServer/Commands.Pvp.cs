// Stand-in for the game's servers: the asynchronous arena (160201-160203, the opponent's gear
// 161000) - the opponents are the other users' heroes, a duel takes one of the day's entries, its result moves the points and the
// rank among all heroes; the ranked arena's match server (501 join, 503 leave: the queue the arena
// server (PvpService) pairs from), the outcome of the last match (160107) and its grades' rewards (16602).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const string AsyncMode = "pvp_async";
        private const string SyncMode = "pvp_sync";
        // The opponents a list offers, and what a duel's outcome (0 win, 1 lose, 2 draw) gives.
        private const int AsyncChallengeCount = 3;
        private static readonly int[] AsyncPointByResult = { 20, -10, 0 };
        private static readonly int[] AsyncCoinByResult = { 10, 2, 5 };

        // The ranked arena's grades: table 71's rows from 710110001 on (sort type 1); a grade is
        // reached at its need_point and gives its reward_gem once.
        private const int PvpGradeBase = 710110000;

        private List<int> PvpGrades()
        {
            return Enumerable.Range(PvpGradeBase + 1, 9).TakeWhile(code => _gameData.Int(code, "sort_type") == 1).ToList();
        }

        // Each grade's flag, the first grade first: 1 once its reward is taken.
        private List<object> PvpGradeFlags(State.Character c)
        {
            return PvpGrades().Select(code => (object)(c.PvpGradeRewards.Contains(code - PvpGradeBase) ? 1 : 0)).ToList();
        }

        // The same flags by grade code, as the arena's grade list reads them.
        private Dictionary<string, object> PvpGradeAdvance(State.Character c)
        {
            return PvpGrades().ToDictionary(code => code.ToString(), code => (object)(c.PvpGradeRewards.Contains(code - PvpGradeBase) ? 1 : 0));
        }

        // 16602: a grade's reward taken: the grade whose flag the request sets and the character's
        // flags do not; one not reached by the points, or none, is refused. The gems go to the user.
        private Reply RankReward(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<System.Text.Json.JsonElement> asked = request.Array("Reward").ToList();
            int grade = Enumerable.Range(1, System.Math.Min(asked.Count, PvpGrades().Count))
                .FirstOrDefault(g => asked[g - 1].ToString() == "1" && !c.PvpGradeRewards.Contains(g));
            if (grade == 0 || c.PvpPoint < _gameData.Int(PvpGradeBase + grade, "need_point"))
            {
                return Refuse(Fail);
            }
            c.PvpGradeRewards.Add(grade);
            _state.FindUser(c.UserSeq).Gem += _gameData.Int(PvpGradeBase + grade, "reward_gem");
            Reply reply = new Reply();
            reply.Top["Reward"] = PvpGradeFlags(c);
            reply.Top["money"] = Money(c);
            return reply;
        }

        // The rankers the last season's results list.
        private const int SeasonRankerCount = 10;

        // The last season's best, by their rank then, with their points then.
        private List<object> LastSeasonRankers()
        {
            List<State.Character> ranked = _state.AllCharacters().Where(r => r.PvpLastSeason != null).OrderBy(r => r.PvpLastSeason[0]).Take(SeasonRankerCount).ToList();
            return ModeRankers(ranked, r => r.PvpLastSeason[1]);
        }

        private int AsyncRank(State.Character c)
        {
            return 1 + _state.AllCharacters().Count(o => o.AsyncPoint > c.AsyncPoint);
        }

        private Dictionary<string, object> AsyncDaily(State.Character c)
        {
            int entries;
            c.ModeEntries.TryGetValue(AsyncMode, out entries);
            return Map("ticket", entries, "ticket_limit", ModeEntryMax, "refresh_remain", 0, "settlement", 0);
        }

        // 160201: the hero's points, rank and record, the day's entries and the opponents: the
        // heroes of the other users nearest in points.
        private Reply InformAsyncPvps(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            List<State.Character> all = _state.AllCharacters();
            List<object> challenge = all.Where(o => o.UserSeq != c.UserSeq)
                .OrderBy(o => System.Math.Abs(o.AsyncPoint - c.AsyncPoint)).Take(AsyncChallengeCount)
                .Select(o => (object)Map("rank", AsyncRank(o), "character_name", o.Name, "character_code", o.ClassCode,
                    "battle_point", o.AsyncPoint, "level", o.Level, "UserSeq", o.UserSeq, "CharacterSeq", o.Seq,
                    "vip_code", VipCodeBase + VipLevel(_state.FindUser(o.UserSeq)))).ToList();
            return Data(Map("character", Map("async_pvp_league_coin", c.AsyncCoin), "daily", AsyncDaily(c),
                "participant", all.Count, "point", c.AsyncPoint, "rank", AsyncRank(c), "victory", c.AsyncVictory,
                "defeat", c.AsyncDefeat, "wpoint", c.AsyncPoint, "lists", Map("challenge", challenge)));
        }

        // 161000: an opponent's character and its worn gear, for its copy in a duel.
        private Reply InformPvpUser(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            return Data(Map("character", Map("CharacterSeq", c.Seq), "equip", _state.ItemsOf(c).Where(i => i.Wearing).Select(ItemRecord).ToList()));
        }

        // 160203: a duel against another user's hero takes one of the day's entries; none left, or
        // no such opponent, refuses it.
        private Reply JoinAsyncPvp(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Character target = _state.FindCharacter(request.Int("target_seq"));
            if (c == null || target == null || target.UserSeq == c.UserSeq)
            {
                return Refuse(NotExistCharacter);
            }
            int entries;
            c.ModeEntries.TryGetValue(AsyncMode, out entries);
            if (entries >= ModeEntryMax)
            {
                return Refuse(Fail);
            }
            c.ModeEntries[AsyncMode] = entries + 1;
            c.AsyncTarget = target.Seq;
            return Data(Map("daily", AsyncDaily(c)));
        }

        // 501: a character joins the ranked arena's queue, while it has entries left today (its
        // power, the join's Match [level, power, elo], kept); the
        // reply names the arena server (this machine's relay) that pairs the waiting characters.
        private Reply JoinPvpMatch(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            int entries;
            c.ModeEntries.TryGetValue(SyncMode, out entries);
            if (entries >= ModeEntryMax)
            {
                return Refuse(Fail);
            }
            c.Power = request.Array("Match").Select(e => e.GetInt32()).ElementAtOrDefault(1);
            lock (_state.PvpQueue)
            {
                _state.PvpQueue.Add(c.Seq);
            }
            Reply reply = new Reply();
            reply.Top["Other"] = c.Seq;
            reply.Top["Server"] = List(Settings.Host, Settings.RelayPort);
            return reply;
        }

        // 503: the character leaves the queue (the wait room was closed before a match).
        private Reply LeavePvpMatch(Request request)
        {
            lock (_state.PvpQueue)
            {
                _state.PvpQueue.Remove(request.Int("CharacterSeq"));
            }
            return new Reply();
        }

        // 160107: what the character's last judged match gave: its points (and the new total) and coins.
        private Reply PvpResult(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            return Data(Map("character", Map("point", c.PvpPoint), "point", c.PvpLastPoint, "coin", c.PvpLastCoin, "exp", 0));
        }

        // 160202: the outcome of the duel under way moves the hero's points (never below 0) and
        // record, and pays league coins; the reply holds the new totals and the changes.
        private Reply ResultAsyncPvp(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            int result = request.Int("result");
            if (c == null || c.AsyncTarget == 0 || result < 0 || result > 2)
            {
                return Refuse(Fail);
            }
            int oldPoint = c.AsyncPoint;
            int oldRank = AsyncRank(c);
            c.AsyncPoint = System.Math.Max(0, c.AsyncPoint + AsyncPointByResult[result]);
            c.AsyncVictory += result == 0 ? 1 : 0;
            c.AsyncDefeat += result == 1 ? 1 : 0;
            c.AsyncCoin += AsyncCoinByResult[result];
            c.AsyncTarget = 0;
            int rank = AsyncRank(c);
            return Data(Map("character", Map("point", c.AsyncPoint, "rank", rank), "point", c.AsyncPoint - oldPoint,
                "rank", oldRank - rank, "coin", AsyncCoinByResult[result], "exp", 0));
        }
    }
}
