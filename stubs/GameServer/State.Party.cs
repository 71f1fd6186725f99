// Stand-in for the game's servers: the co-op party stage's random matching - the characters that
// asked for the party server (110002), whose register on the relay (2001) is a party's, not a match's.
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        /// <summary>Characters that asked for the party server and have not yet been put in a party; guarded by locking it.</summary>
        public readonly HashSet<int> PartyAskers = new HashSet<int>();
    }
}
