// Stand-in for the game's servers: a character's boss relay record (see Commands.Raid.cs).
namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The boss relay's points of the season (the sum of its runs' scores).</summary>
            public int RelayPoint;
        }
    }
}
