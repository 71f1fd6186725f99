using System.Collections.Generic;

namespace Constants
{
    /// <summary>
    /// One hero as the character select lineup shows it: sequence, class, name, levels (indexed by
    /// LevelType), the codes of the equipped items with their forge levels, and the costumes it
    /// wears with their visibility (0 weapon, 1 helmet, 2 armor).
    /// </summary>
    public struct LobbyCharacterInfo
    {
        public int _Sequence;
        public int _HeroClassCode;
        public string _Name;
        public int[] _Levels;
        public List<int> _EquipItemList;
        public Dictionary<int, int> _ForgeLevelList;
        public Dictionary<EquipmentParts, int> _costumeLobbyList;
        public int[] _costumeVisibleList;

        /// <summary>
        /// A missing forge level map starts empty, as do the costumes; every costume starts
        /// visible.
        /// </summary>
        public LobbyCharacterInfo(int sequence, int heroClassCode, string name, int[] levels, List<int> equipItemList, Dictionary<int, int> forgeLevelList)
        {
            _Sequence = sequence;
            _HeroClassCode = heroClassCode;
            _Name = name;
            _Levels = levels;
            _EquipItemList = equipItemList ?? new List<int>();
            _ForgeLevelList = forgeLevelList ?? new Dictionary<int, int>();
            _costumeLobbyList = new Dictionary<EquipmentParts, int>();
            _costumeVisibleList = new int[] { 1, 1, 1 };
        }
    }
}
