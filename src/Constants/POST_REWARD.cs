namespace Constants
{
    /// <summary>
    /// What a mail reward gives.
    /// </summary>
    public enum POST_REWARD
    {
        GEM = 0,
        GOLD,
        ITEM,
    }
}
