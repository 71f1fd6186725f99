// Stand-in for the game's servers: the boss raid the server keeps (see Commands.BossRaid.cs) - one
// raid, opened from the raid row at the server's start, with its boss's HP, each character's damage,
// revives and taken rewards, and each hero's last season.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public class BossRaid
        {
            public int Seq;
            /// <summary>The raid's row (table 76).</summary>
            public int Code;
            public DateTime Open;
            public DateTime Close;
            public long MaxHp;
            public long Hp;
            public string Finisher = string.Empty;
            /// <summary>Each character's damage to the boss.</summary>
            public readonly Dictionary<int, long> Damage = new Dictionary<int, long>();
            /// <summary>Each character's revives used: free, with gems, VIP.</summary>
            public readonly Dictionary<int, int[]> Revivals = new Dictionary<int, int[]>();
            public readonly HashSet<int> Rewarded = new HashSet<int>();

            /// <summary>True while the boss lives and the raid's time runs.</summary>
            public bool IsOpen
            {
                get { return Hp > 0 && DateTime.Now < Close; }
            }
        }

        /// <summary>The boss raid; null when the game data holds no raid row.</summary>
        public BossRaid Raid;

        public partial class Character
        {
            /// <summary>The raid's last season: rank, damage and the reward's gems; null with none.</summary>
            public long[] RaidLastSeason;
            public bool RaidLastSeasonRewarded;
        }

        /// <summary>
        /// Ends the raid's season (with the ranked arena's, ///endseason): each hero who hit the boss
        /// keeps its rank and damage as the last season, with the season's gems by rank (paid when
        /// asked, 16904); the season's damage, revives and rewards start again.
        /// </summary>
        public void EndRaidSeason()
        {
            if (Raid == null)
            {
                return;
            }
            List<KeyValuePair<int, long>> ranking = Raid.Damage.Where(d => d.Value > 0).OrderByDescending(d => d.Value).ThenBy(d => d.Key).ToList();
            for (int i = 0; i < ranking.Count; i++)
            {
                Character r = FindCharacter(ranking[i].Key);
                if (r != null)
                {
                    r.RaidLastSeason = new long[] { i + 1, ranking[i].Value, SeasonRewardGems[Math.Min(i, SeasonRewardGems.Length - 1)] };
                    r.RaidLastSeasonRewarded = false;
                }
            }
            Raid.Damage.Clear();
            Raid.Revivals.Clear();
            Raid.Rewarded.Clear();
        }
    }
}
