/*
 * Keeps stage-result item lists in an array indexed by eListType, emptying them on Reset.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Constants
{
    public class StageResultData
    {
        /// <summary>
        /// Slots start null; nothing here allocates the lists.
        /// </summary>
        public List<ItemBase>[]       _ItemList   = new List<ItemBase>[ (int)eListType.MAX ];


        public enum eListType : int
        {
            SUCCESS_GET = 0,
            FAIL_GET,
            MAX
        };


        public StageResultData()
        {
        }

        public void Reset()
        {
            for( int i = 0; i < (int)eListType.MAX; i ++ )
            {
                // Null slots are skipped; lists are emptied, not replaced.
                if(_ItemList != null && _ItemList[i] != null)
                    _ItemList[ i ].Clear();
            }
        }
    }
}
