/*
 * Priority levels with None at 0, Low at 1 and High at 2, so a larger value means higher priority.
 */
using UnityEngine;

public enum ePriority
{
    None = 0,
    Low = 1,
    High = 2,
}
