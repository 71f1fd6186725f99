/*
 * Three quest dialogue kinds: Normal is 0, Give is 1 and Reward is 2.
 */
using UnityEngine;

public enum QuestDialogueType
{
    Normal,
    Give,
    Reward,
}
