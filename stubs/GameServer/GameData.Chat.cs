// Stand-in for the game's servers: the rows of a table, for the cheat page (every stage's clear).
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameData
    {
        /// <summary>The codes of the table's rows (a code's first two digits name its table).</summary>
        public List<int> Codes(int table)
        {
            return _rows.Keys.Where(code => code / 10000000 == table).OrderBy(code => code).ToList();
        }
    }
}
