/*
 * Skill info columns run from 0 to 6; Count equals 7, the number of columns.
 */
using UnityEngine;
using Newtonsoft.Json;

public enum SkillInfoColum
{
    Level,
    Evolve,
    Damage,
    Mana,
    Cooltime,
    SpeicalEffect,
    PassiveEffect,

    Count,
}
