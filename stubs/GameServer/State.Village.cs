// Stand-in for the game's servers: what the village's buildings read of a character (the entry
// tickets of the modes the dungeon and the colosseum show, the ranked arena's record).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The entries made today in each mode (relay, pvp_sync, pvp_async, infinity), by mode name.</summary>
            public readonly Dictionary<string, int> ModeEntries = new Dictionary<string, int>();
            /// <summary>The ranked arena's point of the season, and its wins and losses.</summary>
            public int PvpPoint = PvpStartPoint;
            public int PvpWins;
            public int PvpLosses;
        }

        /// <summary>Every user's characters: the ranked arena's participants.</summary>
        public List<Character> AllCharacters()
        {
            lock (_lock)
            {
                return _users.Values.SelectMany(u => u.Characters).ToList();
            }
        }
    }
}
