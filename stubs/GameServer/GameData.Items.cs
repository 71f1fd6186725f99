// Stand-in for the game's servers: the item rows the item commands read beyond the bag's own.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameData
    {
        /// <summary>
        /// The item codes a new character of the class finds in its bag: its start bag group
        /// (start_bag_item_group_code, a start item group); a code named twice comes twice.
        /// </summary>
        public List<int> StartBagItems(int classCode)
        {
            int group = Int(classCode, "start_bag_item_group_code");
            return Enumerable.Range(1, 10).Select(i => Int(group, "item" + i + "_code")).Where(code => code > 0).ToList();
        }
    }
}
