// Stand-in for the game's servers: what the arenas keep of a character (the asynchronous arena's
// points, record, league coins and the opponent of the duel under way).
namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            public int AsyncPoint = 1000;
            public int AsyncVictory;
            public int AsyncDefeat;
            public int AsyncCoin;
            /// <summary>The character whose copy the duel under way is fought against; 0 for none.</summary>
            public int AsyncTarget;
        }
    }
}
