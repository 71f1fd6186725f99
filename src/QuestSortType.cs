/*
 * Five quest categories, from Tutorial at 0 through GuildTrial at 4, in order.
 */
using UnityEngine;

public enum QuestSortType
{
    Tutorial,
    Hero,
    Sub,
    Chapter,
    GuildTrial,
}
