// Stand-in for the game's servers: what the cash shop's summons rest on - a character's free draws
// (when the last was taken and how many today, by shop code), its equipment and summon mileage;
// the draw itself (Draw, which a test may seed); when its stamina
// point being refilled started counting.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        /// <summary>The free draws of one shop code: the last one's time (Unix seconds) and the day's count.</summary>
        public class FreeDraw
        {
            public long UseTime;
            public int DailyCount;
        }

        /// <summary>Picks what a summon gives.</summary>
        public Random Draw = new Random();

        public partial class User
        {
            /// <summary>Real-money buys refused for want of a payment.</summary>
            public int PurchaseRefusals;
            /// <summary>The user's answers to the store review prompt (1 went to the store).</summary>
            public int ShopState;
            /// <summary>The character the user plays now (the one the start's 20004 asked for).</summary>
            public int PlayingSeq;
            /// <summary>The rewards of each event (by code) the user took.</summary>
            public readonly Dictionary<int, int> EventCounts = new Dictionary<int, int>();
        }

        public partial class Character
        {
            public readonly Dictionary<int, FreeDraw> FreeDraws = new Dictionary<int, FreeDraw>();
            public int EquipMileage;
            public int SumonMileage;
            /// <summary>When the stamina point being refilled started counting (Unix seconds).</summary>
            public long StaminaCountedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
