/*
 * MAX evaluates to 3, the number of balloon kinds listed before it.
 */
using UnityEngine;

namespace BubbleMent
{
    // 말풍선 타입  (2014.10.28 생성)
    public enum eBalloonType
    {
        NORMAL,
        BOSS,
        NPC,

        MAX,
    }
}
