// Stand-in for the game's servers: the achievements a new hero starts with (see GameData.cs).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameData
    {
        /// <summary>
        /// The achievements (table 52 past the daily missions: codes 521..., 522..., 523...) that
        /// start when a hero starts (start 1).
        /// </summary>
        public List<int> FirstAchieves()
        {
            return _rows.Keys.Where(code => code / 1000000 >= 521 && code / 1000000 <= 523 && Int(code, "start") == 1).OrderBy(code => code).ToList();
        }

        /// <summary>The daily missions of finishing the others (DailyFirstComplete, 520050...).</summary>
        public List<int> DailyCompletes()
        {
            return _rows.Keys.Where(code => code / 1000 == 520050).ToList();
        }
    }
}
