/*
 * Holds one clear reward item's code, image path key, count, grade and name, with a public show
 * order that starts at zero.
 */
using UnityEngine;

namespace Drop
{
    public class ClearRewardItemInfo
    {
        public int _ImagePathKey;
        public int _ItemCode;
        public int _grade;
        public int _Count;
        public int _ShowOrder;
        public string _name;

        /// <summary>
        /// Arguments come in a different order from the fields: image path key second, then count
        /// before grade.
        /// </summary>
        public ClearRewardItemInfo(int ItemCode, int imgPathkey, int count, int grade, string name)
        {
            _ItemCode = ItemCode;
            _ImagePathKey = imgPathkey;
            _Count = count;
            _grade = grade;
            _ShowOrder = 0;
            _name = name;
        }
    }
}
