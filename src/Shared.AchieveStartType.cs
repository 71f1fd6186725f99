namespace Shared
{
    /// <summary>
    /// The achieve table's start column: when the client reports an achievement's progress.
    /// </summary>
    public enum AchieveStartType
    {
        /// <summary>
        /// Sent once, when the achievements are set up.
        /// </summary>
        SendOnce = 1,
        /// <summary>
        /// Sent on a special occasion only.
        /// </summary>
        SpecialSend = 2,
    }
}
