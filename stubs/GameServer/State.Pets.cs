// Stand-in for the game's servers: each character's pets - code, experience, enchant grade (a pet
// of grade 0 is not summoned yet), pieces and the equip slot (from 1; 0 for none).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public class Pet
        {
            public int Seq;
            public int Code;
            public int Exp;
            public int Enchant = 1;
            public int Piece;
            public int Slot;
        }

        public partial class Character
        {
            public readonly List<Pet> Pets = new List<Pet>();
        }

        /// <summary>Gives the character a summoned pet of the code, under a new sequence.</summary>
        public Pet AddPet(Character character, int code)
        {
            lock (character.Pets)
            {
                Pet pet = new Pet { Seq = character.Pets.Count == 0 ? 1 : character.Pets.Max(p => p.Seq) + 1, Code = code };
                character.Pets.Add(pet);
                return pet;
            }
        }

        /// <summary>Takes count of the character's bag items of the code; false (and nothing taken) when it has fewer.</summary>
        public bool TakeFromBag(Character character, int code, int count)
        {
            lock (character.Items)
            {
                Item stack = character.Items.FirstOrDefault(i => i.Code == code && !i.Wearing);
                if (stack == null || stack.Amount < count)
                {
                    return false;
                }
                stack.Amount -= count;
                return true;
            }
        }

        public int BagCount(Character character, int code)
        {
            lock (character.Items)
            {
                return character.Items.Where(i => i.Code == code && !i.Wearing).Sum(i => i.Amount);
            }
        }
    }
}
