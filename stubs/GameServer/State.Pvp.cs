// Stand-in for the game's servers: what the arenas keep of a character (the asynchronous arena's
// points, record, league coins and the opponent of the duel under way; the ranked arena's wait and
// its last match's outcome, its grade rewards and its last season), the ranked arena's waiting
// characters, and the season's end.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            public int AsyncPoint = 1000;
            public int AsyncVictory;
            public int AsyncDefeat;
            public int AsyncCoin;
            /// <summary>The character whose copy the duel under way is fought against; 0 for none.</summary>
            public int AsyncTarget;
            /// <summary>The ranked arena's coins, and what its last judged match gave (points, coins), 160107 answers.</summary>
            public int PvpCoin;
            public int PvpLastPoint;
            public int PvpLastCoin;
            /// <summary>The ranked arena's grades (1 the first) whose reward is taken.</summary>
            public readonly HashSet<int> PvpGradeRewards = new HashSet<int>();
            /// <summary>The ended season's rank, points and gems (null for none), and whether the arena has shown them.</summary>
            public int[] PvpLastSeason;
            public bool PvpLastSeasonShown;
            /// <summary>The hero score (power) the character's device last told (the ranked arena's join, the party's register).</summary>
            public int Power;
        }

        /// <summary>The ranked arena's points a season starts with.</summary>
        public const int PvpStartPoint = 1000;

        /// <summary>A season's gems by rank: the first, the second, the others.</summary>
        private static readonly int[] SeasonRewardGems = { 100, 50, 20 };

        /// <summary>
        /// The ranked arena's season ends (the cheat page's "endseason"): each character keeps its
        /// rank and points as its last season's and gets the season's gems by post; the points, the
        /// record and the grade rewards start again.
        /// </summary>
        public void EndPvpSeason()
        {
            List<Character> ranking = AllCharacters().OrderByDescending(r => r.PvpPoint).ThenBy(r => r.Seq).ToList();
            for (int i = 0; i < ranking.Count; i++)
            {
                Character r = ranking[i];
                r.PvpLastSeason = new[] { i + 1, r.PvpPoint, SeasonRewardGems[System.Math.Min(i, SeasonRewardGems.Length - 1)] };
                r.PvpLastSeasonShown = false;
                GiveSeasonReward(r, r.PvpLastSeason[2]);
                r.PvpPoint = PvpStartPoint;
                r.PvpWins = 0;
                r.PvpLosses = 0;
                r.PvpGradeRewards.Clear();
            }
        }

        /// <summary>The gems a post carries (the client's post kind FreeCash_Gem), and a season reward post's text.</summary>
        public const int GiftGem = 2;
        public const int SeasonRewardPostMentCode = 920262301;

        /// <summary>Puts the ranked arena's season reward, its gems, into the character's postbox.</summary>
        public void GiveSeasonReward(Character to, int gems)
        {
            PostGift(to, SeasonRewardPostMentCode, GiftGem, gems);
        }

        /// <summary>The characters waiting in the ranked arena's queue (501 puts them in, 503 takes them out).</summary>
        public readonly HashSet<int> PvpQueue = new HashSet<int>();
    }
}
