// Stand-in for the game's servers: the state a stage's drops and revives keep, and the user's
// tutorials (see State.cs).
using System.Collections.Generic;
using System.Linq;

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

        public partial class User
        {
            /// <summary>The tutorial quests (sort type 0) the user holds, whichever hero plays them, and the codes of those played.</summary>
            public readonly List<Quest> Tutorials = new List<Quest>();
            public readonly HashSet<int> TutorialsDone = new HashSet<int>();
        }

        public List<User> Users
        {
            get
            {
                lock (_lock)
                {
                    return _users.Values.ToList();
                }
            }
        }

        /// <summary>Gives the user the tutorial quest at step 1, under a new sequence.</summary>
        public Quest GiveTutorial(User user, int code)
        {
            lock (_lock)
            {
                Quest quest = new Quest { Seq = ++_nextQuestSeq, Code = code, Step = 1 };
                user.Tutorials.Add(quest);
                return quest;
            }
        }
    }
}
