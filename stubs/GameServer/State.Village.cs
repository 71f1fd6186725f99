// Stand-in for the game's servers: what the village's buildings read of a character (the entry
// tickets of the modes the dungeon and the colosseum show).
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The entries made today in each mode (relay, pvp_sync, pvp_async, infinity), by mode name.</summary>
            public readonly Dictionary<string, int> ModeEntries = new Dictionary<string, int>();
        }
    }
}
