/*
 * Direction flags as powers of two, starting with None at 1.
 */
using UnityEngine;

public enum ProgressDirection
{
    None = 1,
    LeftToRight = 2,
    RightToLeft = 4,
    FowardToBack = 8,
    BackToFoward = 16,
    UpToDown = 32,
    DownToUp = 64,
}
