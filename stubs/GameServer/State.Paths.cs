// Stand-in for the game's servers: the state the stage clear's pay keeps (see State.cs).
namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The character's experience, and the stage entry whose clear was paid last.</summary>
            public int Exp;
            public int PaidEntry;
        }
    }
}
