// Stand-in for the game's servers: each character's skills - the code of each skill line's form
// that it has learned, the practice level, and the skill bar slot it is put in (0 for none).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public class Skill
        {
            public int Seq;
            public int Code;
            public int Level = 1;
            public int Slot;
        }

        public partial class Character
        {
            public readonly List<Skill> Skills = new List<Skill>();
        }

        /// <summary>Gives the character the skill of the code at level 1, under a new sequence.</summary>
        public Skill AddSkill(Character character, int code)
        {
            lock (character.Skills)
            {
                Skill skill = new Skill { Seq = character.Skills.Count == 0 ? 1 : character.Skills.Max(s => s.Seq) + 1, Code = code };
                character.Skills.Add(skill);
                return skill;
            }
        }

        /// <summary>The character's skill of the code; null for one it has not learned.</summary>
        public Skill FindSkill(Character character, int code)
        {
            lock (character.Skills)
            {
                return character.Skills.FirstOrDefault(s => s.Code == code);
            }
        }
    }
}
