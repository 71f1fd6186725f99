using UnityEngine;

namespace Constants
{
    public enum ComparisonType
    {
        /// <summary>
        /// Equal_Low repeats Low's meaning (&lt;=) with a different value.
        /// </summary>
        Low = 0,    // 이하 : <=
        Equal,      // 동일 : ==
        High,       // 이상 : >=

        Unequal,    // 같지 않다 : !=
        Equal_High,    // 이상 : > =
        Equal_Low    // 이하 : <=
    }
}
