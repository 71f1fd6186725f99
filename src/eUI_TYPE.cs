/*
 * UI kinds numbered in order, from NONE at 0 through EQUIP_CRAFT at 8.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public enum eUI_TYPE : int
{
    NONE,

    BAG,
    STORAGE,
    VIP,
    PET_INFO,
    OTHER_PLAYER,
    CHAT_ITEM,
    EQUIP_ALCHEMY,
    EQUIP_CRAFT,
}
