// Stand-in for the game's servers: what a user's VIP rests on - the gems bought with real money (the
// store stand-in takes no payment, so only a test gives any), the levels whose special reward the
// user took and the day the last daily VIP reward was taken.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        public partial class User
        {
            /// <summary>The gems the user bought with real money (the VIP points).</summary>
            public int ChargedCash;
            /// <summary>The VIP levels whose special reward the user took.</summary>
            public readonly HashSet<int> VipSpecialTaken = new HashSet<int>();
            /// <summary>The day (UTC) the last daily VIP reward was taken.</summary>
            public DateTime VipDailyTakenOn;
        }
    }
}
