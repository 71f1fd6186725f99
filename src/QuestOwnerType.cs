/*
 * Quest ownership by user or character; User is 0, the default.
 */
using UnityEngine;

public enum QuestOwnerType
{
    User,
    Character,
}
