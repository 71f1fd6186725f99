// Stand-in for the game's servers: the state a stage's drops and revives keep (see State.cs).
using System.Collections.Generic;

namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The revives made in the stage entry ReviveEntry.</summary>
            public int Revives;
            public int ReviveEntry;
            /// <summary>The drops the stage entry planned ([item code, count]), given at its clear.</summary>
            public readonly List<int[]> Drops = new List<int[]>();
        }
    }
}
