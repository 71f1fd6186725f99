namespace Constants
{
    /// <summary>
    /// What a daily mission asks for (the daily mission table's complete type).
    /// </summary>
    public enum CompleteMissionType
    {
        None = 0,
        StageClear,
        PartyStageClear,
        ItemDecompose,
        ItemCombine,
        ItemEvolution,
        ItemReinforce,
        RuneCombine,
        PlayPvp,
        PlayInfinityMode,
        PlayEvent,
        Fishing,
        ItemGet,
    }
}
