/*
 * Quest UI visibility flag; UnVisible is 0 and so is the default.
 */
using UnityEngine;

public enum QuestShowUI
{
    UnVisible,
    Visible,
}
