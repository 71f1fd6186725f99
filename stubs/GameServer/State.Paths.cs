// Stand-in for the game's servers: the state the stage clear's pay and the chapters keep (see State.cs).
namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>The character's experience, and the stage entry whose clear was paid last.</summary>
            public int Exp;
            /// <summary>The paragon level and experience (hard stages give it); level 0 until the first.</summary>
            public int ParagonLevel;
            public int ParagonExp;
            public int PaidEntry;
            /// <summary>The quests whose reward was taken.</summary>
            public readonly System.Collections.Generic.HashSet<int> QuestsDone = new System.Collections.Generic.HashSet<int>();
            /// <summary>The clears made of each stage.</summary>
            public readonly System.Collections.Generic.Dictionary<int, int> StageClears = new System.Collections.Generic.Dictionary<int, int>();
            /// <summary>The chapters (areas) whose intro was watched, and those ended (every stage cleared).</summary>
            public readonly System.Collections.Generic.HashSet<int> WatchedAreas = new System.Collections.Generic.HashSet<int>();
            public readonly System.Collections.Generic.HashSet<int> EndedAreas = new System.Collections.Generic.HashSet<int>();
        }
    }
}
