// Stand-in for the game's servers: a character's boss relay and infinity tower records (see Commands.Raid.cs).
namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The boss relay's points of the season (the sum of its runs' scores).</summary>
            public int RelayPoint;
            /// <summary>The infinity tower's best score of the season.</summary>
            public int InfinityPoint;
        }
    }
}
