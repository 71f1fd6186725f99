// Stand-in for the game's servers: the boss raid the server keeps (see Commands.BossRaid.cs) - one
// raid, opened from the raid row at the server's start, with its boss's HP, each character's damage,
// revives and taken rewards.
using System;
using System.Collections.Generic;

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
    }
}
