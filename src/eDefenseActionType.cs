/*
 * Defense action states; MAX equals 3, the number of states before it.
 */
using UnityEngine;

public enum eDefenseActionType
{
    IDLE,
    COMPLETE,
    DESTROY,

    MAX,
}
