// Stand-in for the game's servers: what the item commands keep beyond the bag - an equipment
// item's growth (experience, enchant, options) and a character's fairy powder.
using System.Linq;

namespace GameServer
{
    public partial class State
    {
        public partial class Character
        {
            /// <summary>Fairy powder and luxury fairy powder, the materials that decomposing gives.</summary>
            public int Powder;
            public int LuxuryPowder;
        }

        public partial class Item
        {
            public int Exp;
            /// <summary>The enchant row of the item's level of enchant; 0 while not enchanted.</summary>
            public int EnchantCode;
            public int[] Options = new int[3];
            public int OptionChangeCount;
            public string Serial { get { return Seq.ToString(); } }
        }

        /// <summary>The character's item of the number (item_idx); null when it holds none.</summary>
        public Item FindItem(Character character, int idx)
        {
            lock (character.Items)
            {
                return character.Items.FirstOrDefault(i => i.Idx == idx);
            }
        }

        /// <summary>Takes the amount from the item; true when none is left and the item is gone.</summary>
        public bool TakeItem(Character character, Item item, int amount)
        {
            lock (character.Items)
            {
                item.Amount -= amount;
                if (item.Amount > 0)
                {
                    return false;
                }
                character.Items.Remove(item);
                return true;
            }
        }
    }
}
