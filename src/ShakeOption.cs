/*
 * Shake amplitude modes and shake axes; None and Constant are both 0.
 */
using UnityEngine;

public enum ShakeAmpOption
{
    Constant,
    Decrease,
}

public enum ShakeOption
{
    None,
    UpDown,
    LeftRight,
    Randomize,
}
