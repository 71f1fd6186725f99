/*
 * The streams Tutorial, Hero and Sub share the first three values of QuestSortType.
 */
using UnityEngine;

public enum QuestStreamType
{
    Tutorial,
    Hero,
    Sub,
}
