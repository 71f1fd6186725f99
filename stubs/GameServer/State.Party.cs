// Stand-in for the game's servers: the co-op party stage's matching - the characters that asked for
// the party server (110002), whose register on the relay (2001) is a party's, not a match's, and the
// characters invited to a party over the channel (2006), with their inviters.
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        /// <summary>Characters that asked for the party server and have not yet been put in a party; guarded by locking it.</summary>
        public readonly HashSet<int> PartyAskers = new HashSet<int>();

        /// <summary>Invited character -> inviting character, until the invited one registers on the party server or answers no; guarded by locking PartyAskers.</summary>
        public readonly Dictionary<int, int> PartyInvites = new Dictionary<int, int>();
    }
}
