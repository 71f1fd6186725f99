// Stand-in for the game's servers: the state a revive keeps (see State.cs).
namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The revives made in the stage entry ReviveEntry.</summary>
            public int Revives;
            public int ReviveEntry;
        }
    }
}
