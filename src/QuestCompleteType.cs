/*
 * Quest completion conditions with explicit values from 0 to 53. They cover NPC and stage goals,
 * item, skill, pet and rune actions split by grade or colour, and then mode plays.
 */
using UnityEngine;

/// <summary>
/// 퀘스트 완료 조건
/// </summary>
public enum QuestCompleteType
{
    None = 0,
    Talking_Npc = 1,
    Meeting_Npc = 2,
    Stage_Clear = 3,
    Kill_Monster = 4,
    Buff_Npc_Kill_Monster = 5,
    Chapter = 6,
    Cutom = 7,
    Buff_Kill_Monster = 8,
    Item_Buy = 9,
    /// <summary>
    /// Each _All member comes before its graded variants; for example, Item_Extract_All is 10,
    /// followed by Green at 11 through Red at 15.
    /// </summary>
    Item_Extract_All = 10,
    Item_Extract_Green = 11,
    Item_Extract_Blue = 12,
    Item_Extract_Purple = 13,
    Item_Extract_Gold = 14,
    Item_Extract_Red = 15,
    Item_Levelup = 16,
    Item_Evolve_All = 17,
    Item_Evolve_B = 18,
    Item_Evolve_A = 19,
    Item_Evolve_S = 20,
    Item_Evolve_SS = 21,
    Item_Evolve_SSS = 22,
    Item_Enchant = 23,
    Item_OptionChange = 24,
    Skill_Levelup = 25,
    Skill_Evolve_All = 26,
    Pet_Levelup = 27,
    Pet_Evolve_All = 28,
    Pet_Evolve_Green = 29,
    Pet_Evolve_Blue = 30,
    Pet_Evolve_Purple = 31,
    Pet_Evolve_Orange = 32,
    Pet_Enchant_All = 33,
    Pet_Enchant_2 = 34,
    Pet_Enchant_3 = 35,
    Pet_Enchant_4 = 36,
    Pet_Enchant_5 = 37,
    Rune_Compose_All = 38,
    Rune_Compose_D = 39,
    Rune_Compose_C = 40,
    Rune_Compose_B = 41,
    Rune_Compose_A = 42,
    Rune_Compose_S = 43,
    Rune_Compose_SS = 44,
    Rune_Compose_SSS = 45,
    /// <summary>
    /// Value 46 is unused; the Play_ entries start at 47.
    /// </summary>
    Play_InfiniteBattel = 47,
    Play_BossRelay = 48,
    Play_BossRaid = 49,
    Play_SyncPvP = 50,
    Play_AsyncPvP_1 = 51,
    Play_AsyncPvP_2 = 52,
    Play_DailyDungeon = 53,
}
