// Stand-in for the game's servers: the boss raid. The raid opens at the server's start from the raid
// row (table 76: its boss's "hp", "play_time" in seconds) and stays open while its boss lives and its
// time runs; 16104 (the raid, its ranking by damage and the asker's record), 16114 (the raid), 16854
// (an attack: the damage the client sends comes off the boss's HP), 16504 (a run's result), 16954
// (a revive: with gems, they are paid), 16604 (the reward of a finished raid, once), 16904 (the last
// season, its reward once) and 20008 (the square's statues: the arena's three best).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Commands
    {
        private const int RaidCategory = 76;
        private const int InvalidRaidSeq = 293;
        private const int AlreadyRaidRewarded = 416;
        private const int CantProcessThat = 600;
        // Seconds between the client's attack reports.
        private const int RaidAttackPacketTime = 3;
        private const string RaidTimeFormat = "yyyy-MM-dd HH:mm:ss";
        private const int RaidSuccess = 1;
        private const int RaidFail = 0;
        private const int RaidRevive = -1;
        private const int RevivalByGem = 1;

        /// <summary>Opens the raid of the first raid row, from now on for its play time.</summary>
        private void OpenBossRaid()
        {
            int code = _gameData.Codes(RaidCategory).FirstOrDefault();
            if (code == 0)
            {
                return;
            }
            long hp = _gameData.Int(code, "hp");
            _state.Raid = new State.BossRaid { Seq = 1, Code = code, Open = DateTime.Now, Close = DateTime.Now.AddSeconds(_gameData.Int(code, "play_time")), MaxHp = hp, Hp = hp };
        }

        // The five-digit mode replies carry their values beside the command, not in a data field.
        private static Reply Fields(Dictionary<string, object> values)
        {
            Reply reply = new Reply();
            foreach (KeyValuePair<string, object> pair in values)
            {
                reply.Top[pair.Key] = pair.Value;
            }
            return reply;
        }

        private static double HpPercent(State.BossRaid raid)
        {
            return raid.MaxHp > 0 ? (double)raid.Hp / raid.MaxHp : 0;
        }

        // The raid as the village and the raid screen read it: seq, row, open and close time, HP
        // left (0..1), ended (1) or not, and the seconds to its open and to its close.
        private static List<object> MobInfo(State.BossRaid raid)
        {
            return List(raid.Seq, raid.Code, raid.Open.ToString(RaidTimeFormat), raid.Close.ToString(RaidTimeFormat), HpPercent(raid),
                raid.IsOpen ? 0 : 1, (int)(raid.Open - DateTime.Now).TotalSeconds, (int)(raid.Close - DateTime.Now).TotalSeconds);
        }

        // The characters who hit the boss, the most damage first.
        private List<State.Character> RaidRanking(State.BossRaid raid)
        {
            return raid.Damage.Where(d => d.Value > 0).OrderByDescending(d => d.Value).ThenBy(d => d.Key)
                .Select(d => _state.FindCharacter(d.Key)).Where(r => r != null).ToList();
        }

        private static long RaidDamage(State.BossRaid raid, State.Character c)
        {
            long damage;
            raid.Damage.TryGetValue(c.Seq, out damage);
            return damage;
        }

        private static int[] Revivals(State.BossRaid raid, State.Character c)
        {
            int[] used;
            if (!raid.Revivals.TryGetValue(c.Seq, out used))
            {
                used = raid.Revivals[c.Seq] = new int[3];
            }
            return used;
        }

        // The asker's rank, damage and the participants.
        private List<object> RaidRank(State.BossRaid raid, State.Character c)
        {
            List<State.Character> ranking = RaidRanking(raid);
            return List(ranking.IndexOf(c) + 1, RaidDamage(raid, c).ToString(), ranking.Count);
        }

        // 16104: the raid, the ranking of its damage, the asker's rank and revives, whether it can be
        // entered, and a finished raid's reward not yet taken.
        private Reply InformRaids(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.BossRaid raid = _state.Raid;
            if (c == null || raid == null)
            {
                return c == null ? Refuse(NotExistCharacter) : Fields(Map("RemainDay", SeasonDaysLeft));
            }
            List<object> rankers = RaidRanking(raid).Select((r, i) => (object)List(r.UserSeq, r.Seq, r.ClassCode, r.Name,
                NormalLevelCodeBase + r.Level, ParagonLevelCodeBase + r.ParagonLevel, 0, RaidDamage(raid, r).ToString(), i + 1)).ToList();
            bool rewardDue = !raid.IsOpen && RaidDamage(raid, c) > 0 && !raid.Rewarded.Contains(c.Seq);
            return Fields(Map("RemainDay", SeasonDaysLeft, "Page", List(1, 1), "Ranker", rankers, "MobInfo", MobInfo(raid),
                "AttackPacketTime", RaidAttackPacketTime, "RewardSeqNotYet", rewardDue ? raid.Seq : 0, "RewardState", c.RaidLastSeason != null && !c.RaidLastSeasonRewarded ? 1 : 0,
                "ListType", request.Int("ListType"), "Rank", RaidRank(raid, c), "RevivalCount", Revivals(raid, c).Cast<object>().ToList(),
                "IngameState", raid.IsOpen ? 1 : 0));
        }

        // 16114: the raid and the asker's rank.
        private Reply InformRaid(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.BossRaid raid = _state.Raid;
            if (c == null || raid == null)
            {
                return c == null ? Refuse(NotExistCharacter) : Fields(Map("RemainDay", SeasonDaysLeft));
            }
            return Fields(Map("RemainDay", SeasonDaysLeft, "ListType", 1, "Rank", RaidRank(raid, c), "MobInfo", MobInfo(raid),
                "AttackPacketTime", RaidAttackPacketTime));
        }

        // The hero and the raid (RaidSeq) a raid request names: a refusal when the hero is unknown or
        // the raid is not the server's (or, where it must be open, is over); null otherwise.
        private Reply RefuseRaidRequest(Request request, bool mustBeOpen, out State.Character c, out State.BossRaid raid)
        {
            c = _state.FindCharacter(request.Int("CharacterSeq"));
            raid = _state.Raid;
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            if (raid == null || raid.Seq != request.Int("RaidSeq") || mustBeOpen && !raid.IsOpen)
            {
                return Refuse(InvalidRaidSeq);
            }
            return null;
        }

        // 16854: the damage the hero dealt since its last report comes off the boss; the last blow
        // finishes the raid. A raid that is over (or another) refuses.
        private Reply AttackRaid(Request request)
        {
            State.Character c;
            State.BossRaid raid;
            Reply refused = RefuseRaidRequest(request, true, out c, out raid);
            if (refused != null)
            {
                return refused;
            }
            long damage = Math.Min(Math.Max(0, request.Int("UserDamage")), raid.Hp);
            raid.Damage[c.Seq] = RaidDamage(raid, c) + damage;
            raid.Hp -= damage;
            if (raid.Hp == 0)
            {
                raid.Finisher = c.Name;
            }
            return Fields(Map("AttackPacketTime", RaidAttackPacketTime, "TotalDamage", RaidDamage(raid, c).ToString(),
                "MobInfo", List(raid.Seq, raid.Code, HpPercent(raid), raid.Hp == 0 ? 1 : 0, (int)(raid.Close - DateTime.Now).TotalSeconds)));
        }

        // 16504: a run's end: a killed boss is a success, a raid over otherwise a failure, and a
        // fallen hero in an open raid may revive; with the hero's damage, all damage and its rank.
        private Reply ResultRaid(Request request)
        {
            State.Character c;
            State.BossRaid raid;
            Reply refused = RefuseRaidRequest(request, false, out c, out raid);
            if (refused != null)
            {
                return refused;
            }
            int result = raid.Hp == 0 ? RaidSuccess : !raid.IsOpen ? RaidFail : request.Int("IsDead") == 1 ? RaidRevive : RaidFail;
            List<State.Character> ranking = RaidRanking(raid);
            return Fields(Map("RaidSeq", raid.Seq, "IsFinisher", raid.Finisher == c.Name ? 1 : 0, "Result", result,
                "UserDamage", RaidDamage(raid, c).ToString(), "TotalDamage", raid.Damage.Values.Sum().ToString(),
                "UserRank", ranking.IndexOf(c) + 1, "TotalRank", ranking.Count));
        }

        // 16954: a revive in the open raid, counted by its kind; one with gems pays them.
        private Reply RevivalRaid(Request request)
        {
            State.Character c;
            State.BossRaid raid;
            Reply refused = RefuseRaidRequest(request, true, out c, out raid);
            if (refused != null)
            {
                return refused;
            }
            int kind = request.Int("RevivalState");
            State.User user = _state.FindUser(c.UserSeq);
            int gem = kind == RevivalByGem ? request.Array("money").Select(m => m.GetInt32()).FirstOrDefault() : 0;
            if (gem > user.Gem)
            {
                return Refuse(NotEnoughCash);
            }
            user.Gem -= gem;
            Revivals(raid, c)[Math.Min(Math.Max(kind, 0), 2)]++;
            return Fields(Map("AttackPacketTime", RaidAttackPacketTime, "RevivalCount", Revivals(raid, c).Cast<object>().ToList(),
                "RevivalState", kind, "money", Money(c)));
        }

        // 16604: the reward of a finished raid the hero hit, once: the rank's reward (the raid row's
        // reward for the first place, else its reward for taking part) and, for a killed boss, the
        // kill's reward; the items go into the bag.
        private Reply RewardRaid(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.BossRaid raid = _state.Raid;
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            if (raid == null || raid.Seq != request.Int("RaidSeq") || raid.IsOpen || RaidDamage(raid, c) == 0)
            {
                return Refuse(CantProcessThat);
            }
            if (!raid.Rewarded.Add(c.Seq))
            {
                return Refuse(AlreadyRaidRewarded);
            }
            int rank = RaidRanking(raid).IndexOf(c) + 1;
            List<object> rewards = List(List(0, rank.ToString(), 0, RaidRewardItems(c, raid.Code, rank == 1 ? "rank1" : "join")));
            if (raid.Hp == 0)
            {
                rewards.Add(List(3, "0", 0, RaidRewardItems(c, raid.Code, "kill")));
            }
            return Fields(Map("Raid", List(raid.Seq, raid.Hp == 0 ? "success" : "fail", raid.Open.ToString(RaidTimeFormat)), "Reward", rewards));
        }

        // 16904: the raid's last season: the hero's rank, damage and the season's reward (its gems
        // go to the postbox), and the season's rankers; given once, a second ask is refused.
        private Reply LastSeasonRaid(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            if (c.RaidLastSeason == null || c.RaidLastSeasonRewarded)
            {
                return Refuse(AlreadyRaidRewarded);
            }
            c.RaidLastSeasonRewarded = true;
            _state.GiveSeasonReward(c, (int)c.RaidLastSeason[2]);
            List<object> rankers = _state.AllCharacters().Where(r => r.RaidLastSeason != null).OrderBy(r => r.RaidLastSeason[0])
                .Select(r => (object)List(r.UserSeq, r.Seq, r.ClassCode, r.Name, NormalLevelCodeBase + r.Level, ParagonLevelCodeBase + r.ParagonLevel, 0,
                    r.RaidLastSeason[1].ToString(), r.RaidLastSeason[0])).ToList();
            return Fields(Map("Rank", c.RaidLastSeason[0], "Score", c.RaidLastSeason[1].ToString(),
                "RewardMoney", List(c.RaidLastSeason[2], 0, 0, 0), "RewardItem", List(), "Ranking", rankers));
        }

        // A reward of the raid row ("<name>_item_code", "<name>_item_count"), put in the bag.
        private List<object> RaidRewardItems(State.Character c, int raidCode, string name)
        {
            int code = _gameData.Int(raidCode, name + "_item_code");
            int count = _gameData.Int(raidCode, name + "_item_count");
            if (code == 0 || count == 0)
            {
                return List();
            }
            _state.AddToBag(c, code, count);
            return List(List(code, count));
        }

        // 20008: the square's statues, the ranked arena's three best.
        private Reply InformStatue(Request request)
        {
            return Data(Map("statue", _state.AllCharacters().OrderByDescending(r => r.PvpPoint).ThenBy(r => r.Seq).Take(3)
                .Select(r => (object)List(r.UserSeq, r.Seq, r.ClassCode, r.Name, NormalLevelCodeBase + r.Level)).ToList()));
        }
    }
}
