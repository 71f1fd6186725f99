// Stand-in for the game's servers: what a summon may give - the equipment items (table 10 rows worn
// on a part, of the hero's class or of none), the runes (table 35) and the pets (table 47).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameData
    {
        public List<int> EquipPool(int classCode)
        {
            return Codes(10).Where(code => Int(code, "equip_parts") > 0 && (Int(code, "need_class") == 0 || Int(code, "need_class") == classCode)).ToList();
        }

    }
}
