// Stand-in for the game's servers: the codes of a table (the rune pages' slot rows, table 34).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameData
    {
        /// <summary>The codes of the rows of the table (a code's first two digits).</summary>
        public List<int> Codes(int table)
        {
            return _rows.Keys.Where(code => code / 10000000 == table).ToList();
        }
    }
}
