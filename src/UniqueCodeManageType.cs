/*
 * Two management kinds: Self is 0 and StageController is 1.
 */
using UnityEngine;

public enum UniqueCodeManageType
{
    Self,
    StageController,
}
