namespace Constants
{
    /// <summary>
    /// The area (chapter) rows of the data table: how many stages an area has, its icons, the
    /// character levels it is made for, and its three mission reward boxes (how many cleared
    /// missions open each, and the items in it). A hard area's code is its normal area's code plus
    /// 100000.
    /// </summary>
    public static class AreaTable
    {
        /// <summary>
        /// What a read gives when the area or the column is not in the table.
        /// </summary>
        public const int NotFoundData = -1;

        private static int Read(int areaCode, string column)
        {
            OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
            object value = areaCode > 0 && table.HasData(areaCode, column) ? table.GetData(areaCode, column) : null;
            return value == null || value is System.DBNull ? NotFoundData : System.Convert.ToInt32(value);
        }

        public static int GetStageCount(int areaCode)
        {
            return Read(areaCode, "stage_count");
        }

        public static int GetIconPathKey(int areaCode)
        {
            return Read(areaCode, "icon_img_key");
        }

        public static int GetItconLockPathKey(int areaCode)
        {
            return Read(areaCode, "icon_lock_img_key");
        }

        public static int GetCharacterLevelMin(int areaCode)
        {
            return Read(areaCode, "character_level_min");
        }

        public static int GetCharacterLevelMax(int areaCode)
        {
            return Read(areaCode, "character_level_max");
        }

        /// <summary>
        /// How many of the area's missions must be cleared to open the box (1 to 3).
        /// </summary>
        public static int GetMissionRewardBoxCount(int areaCode, int box)
        {
            return Read(areaCode, "reward" + box + "_mission_count");
        }

        /// <summary>
        /// The item of the box (1 to 3) at the place (1 up).
        /// </summary>
        public static int GetRewardItemCode(int areaCode, int box, int item)
        {
            return Read(areaCode, "reward" + box + "_item" + item + "_code");
        }

        public static int GetRewardItemCount(int areaCode, int box, int item)
        {
            return Read(areaCode, "reward" + box + "_item" + item + "_count");
        }
    }
}
