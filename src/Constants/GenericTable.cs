using System;

namespace Constants
{
    /// <summary>
    /// Typed column reads of the data table, the column named by a member of the column enum T
    /// (SkillColum, QuestColum, AchieveColum ...).
    /// </summary>
    public class GenericTable<T> where T : struct
    {
        public static bool HasCode(int code)
        {
            return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code);
        }

        public static object GetValue(int code, T column)
        {
            return SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, column.ToString());
        }

        /// <summary>
        /// The column converted to U; a missing value gives U's default.
        /// </summary>
        public static U GetTable<U>(int code, T column)
        {
            object value = GetValue(code, column);
            if (value == null || value is DBNull)
                return default(U);
            return (U)Convert.ChangeType(value, typeof(U));
        }
    }
}
