/*
 * Tooltip kinds MAIN and SUPPORT; MAX equals 2, their count.
 */
using UnityEngine;

public enum eTOOLTIP_TYPE
{
    MAIN,
    SUPPORT,

    MAX,
}
