namespace Constants
{
    /// <summary>
    /// Reads the parts of a nine-digit table code: the table category (first two digits), the
    /// second category (next three) and the number (last four), e.g. 102010001 is table 10,
    /// category2 201, number 1 - as DataTable.GetCodes and ModeBossRelayManager split them.
    /// </summary>
    public static class Constans
    {
        /// <summary>
        /// First digit of an equipment category2: the kind of weapon or armor, after the class.
        /// </summary>
        public enum EqupCategory2_01
        {
            HeavyArmor = 1,
            Bow = 2,
            Clothing = 3,
        }

        public static CodeTableCategory GetCategory(int code)
        {
            return (CodeTableCategory)(code / 10000000);
        }

        public static int GetCategory2(int code)
        {
            return (code / 10000) % 1000;
        }

        public static int GetCode(int category, int category2, int number)
        {
            return category * 10000000 + category2 * 10000 + number;
        }
    }
}
