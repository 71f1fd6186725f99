namespace BuildingConstants
{
    /// <summary>
    /// The table data of one building code that the village shows.
    /// </summary>
    public class BuildingTableInfo
    {
        private int _code;

        public BuildingTableInfo(int code)
        {
            _code = code;
        }

        /// <summary>
        /// The building's name as the quick-move list shows it: the name text of its code.
        /// </summary>
        public string BuildingQuickName
        {
            get { return LocalizationUtil.FindName(_code); }
        }
    }
}
