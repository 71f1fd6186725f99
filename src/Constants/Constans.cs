namespace Constants
{
    /// <summary>
    /// Reads the parts of a nine-digit table code: the table category (first two digits), the
    /// second category (next four) and the number (last three), e.g. 102010001 is table 10,
    /// category2 2010, number 1.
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
            return (code / 1000) % 10000;
        }

        public static int GetCode(int category, int category2, int number)
        {
            return category * 10000000 + category2 * 1000 + number;
        }
    }
}
