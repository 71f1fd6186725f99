// Stand-in for the game's servers: the rows of the game data the client reads too (data/tables)
// that the servers' answers rest on (every table there is read) - the items (table 10), the start equipment sets (table 30, whose
// codes are the class codes) with their start item groups (table 26), the quests (table 50), the
// achievements (table 52), the shop's items (table 25: their prices and what they give) and the
// stages (table 61) with their replay rewards (table 57).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace GameServer
{
    public partial class GameData
    {
        private readonly Dictionary<int, XElement> _rows = new Dictionary<int, XElement>();

        public GameData(string dataPath)
        {
            string dir = dataPath == null ? null : Path.Combine(dataPath, "tables");
            if (dir == null || !Directory.Exists(dir))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(dir, "*.xml").OrderBy(f => f, System.StringComparer.Ordinal))
            {
                foreach (XElement row in XDocument.Load(file).Root.Elements().Where(e => e.Element("code") != null))
                {
                    _rows[(int)row.Element("code")] = row;
                }
            }
        }

        /// <summary>The values of the rows' columns whose names match, e.g. the picture and sound keys.</summary>
        public IEnumerable<string> ColumnValues(Regex column)
        {
            return _rows.Values.SelectMany(row => row.Elements()).Where(e => column.IsMatch(e.Name.LocalName)).Select(e => e.Value.Trim());
        }

        /// <summary>The item codes a character of this class starts with; none for a class with no set.</summary>
        public List<int> StartItems(int classCode)
        {
            int group = Int(classCode, "start_item_group_code");
            return Enumerable.Range(1, 10).Select(i => Int(group, "item" + i + "_code")).Where(code => code > 0).ToList();
        }

        /// <summary>
        /// The quests a character of the level can be given of the sort (manage) type - 0 the
        /// tutorials (quest sort type 0), 1 the others: those within its level that no other quest
        /// leads to (a quest named as a next quest comes only when the one before it is done).
        /// </summary>
        public List<int> StartQuests(int manageType, int level)
        {
            List<XElement> quests = _rows.Where(r => r.Key / 10000000 == 50).Select(r => r.Value).ToList();
            HashSet<int> followUps = new HashSet<int>(quests.SelectMany(q => Enumerable.Range(1, 4)
                .Select(i => q.Element("next_quest_" + i) == null ? 0 : (int)q.Element("next_quest_" + i))));
            return quests
                .Where(q => ((int)q.Element("sort_type") == 0) == (manageType == 0) && (int)q.Element("need_Lv") <= level)
                .Select(q => (int)q.Element("code"))
                .Where(code => !followUps.Contains(code))
                .OrderBy(code => code)
                .ToList();
        }

        /// <summary>A number of a row; 0 for a row or column the data does not hold.</summary>
        public int Int(int code, string column)
        {
            XElement row;
            return _rows.TryGetValue(code, out row) && row.Element(column) != null ? (int)(double)row.Element(column) : 0;
        }

        /// <summary>The progress that completes an achievement; 1 for one the data does not hold.</summary>
        public int CompleteValue(int achieveCode)
        {
            XElement row;
            return _rows.TryGetValue(achieveCode, out row) && row.Element("complete_value") != null ? (int)row.Element("complete_value") : 1;
        }
    }
}
