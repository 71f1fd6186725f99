/*
 * Orders items by inventory type ascending, then by grade descending, and defines plain holders
 * for passive and active option data.
 */
using System.Collections.Generic;

namespace Constants
{
    public class GetItemSort : IComparer<ItemBase>
    {
        public int Compare(ItemBase x, ItemBase y)
        {
            // The type is looked up from the item code and compared as an int, so lower enum
            // values sort first.
            int xType = (int)InventoryInfo.GetTypeByIndex(x._ItemTableInfo._ItemCode);
            int yType = (int)InventoryInfo.GetTypeByIndex(y._ItemTableInfo._ItemCode);

            if( xType < yType ) return -1;
            if (xType == yType)
            {
                int xGrade = x._ItemTableInfo.GradeInt;
                int yGrade = y._ItemTableInfo.GradeInt;
        
                if (yGrade < xGrade) return -1; // 이전 아이템 grade 가 더 높으면 -1
                if (xGrade == yGrade) return 0;
        
                // Same type with a lower x grade lands here; for example, x grade 3 and y grade 5
                // return 1, so the grade-5 item comes first.
                return 1;
            }
            // Reached only when x's type value is greater than y's, so x sorts after y.
            return 1;
        }
    }

    public class PassiveOptionInfo
    {
        public bool                         _count_lack = false;
        public bool                         _disable_option = false; // 강제로 옵션을 제거 하기 위해
        public int                          _option_code;
        public EquipItemOption.eBUFF_VALUE_TYPE _buffValueType;
        public float                        _def_value;
        public float                        _total_value;
        public BuffCode                     _type;
    }

    public class ActiveOptionInfo
    {
        public bool         _count_lack = false;

        public int          _option_code;
        public BuffCode     _type;
    }
}
