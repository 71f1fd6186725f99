using System;
using UnityEngine;

namespace Constants
{
    /// <summary>
    /// Typed column reads of the data table, the column named by a member of the column enum T
    /// (SkillColum, QuestColum, AchieveColum ...) or by its name.
    /// </summary>
    public class GenericTable<T> where T : struct
    {
        /// <summary>
        /// True when the table holds code; otherwise logs message (when given).
        /// </summary>
        public static bool HasCode(int code, string message = null)
        {
            bool has = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(code);
            if (!has && message != null)
                Debug.LogWarning(message);
            return has;
        }

        public static U GetTable<U>(int code, T column)
        {
            return GetTable<U>(code, column.ToString());
        }

        /// <summary>
        /// The column converted to U (an enum from its number); a missing value gives U's default.
        /// </summary>
        public static U GetTable<U>(int code, string column)
        {
            object value = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, column);
            if (value == null || value is DBNull)
                return default(U);
            if (typeof(U).IsEnum)
                return (U)Enum.ToObject(typeof(U), Convert.ToInt32(value));
            return (U)Convert.ChangeType(value, typeof(U));
        }

        public U GetValue<U>(int code, T column)
        {
            return GetTable<U>(code, column);
        }
    }
}
