// Stand-in for the game's servers: what the arenas keep of a character (the asynchronous arena's
// points, record, league coins and the opponent of the duel under way; the ranked arena's wait and
// its last match's outcome), and the ranked arena's waiting characters.
using System.Collections.Generic;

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
        }

        /// <summary>The characters waiting in the ranked arena's queue (501 puts them in, 503 takes them out).</summary>
        public readonly HashSet<int> PvpQueue = new HashSet<int>();
    }
}
