namespace Constants
{
    /// <summary>
    /// Path keys of the effects every boss may show, after the actors' common effects.
    /// </summary>
    public enum BossCommonEffectPath
    {
        BossFuryWinEffect = CommonActorEffectPath.BaseKey + 100,
    }
}
