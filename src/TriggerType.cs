/// <summary>
/// Trigger kinds numbered from 0 in order; Trigger_Count is 13, the number of members before it.
/// </summary>
public enum TriggerType : int
{
    Trigger_None,

    Trigger_TargetDungeon,
    Trigger_TargetDungeonClear,

    Trigger_InVillage,

    Trigger_NpcInteraction,

    Trigger_UiOpen,

    Trigger_InSquare,

    Trigger_InInfinityMode,

    Trigger_InPvpMode,

    Trigger_InBossRaid,

    Trigger_InBossRelay,

    Trigger_GetItem,

    Trigger_GetSkill,

    Trigger_Count,
}
