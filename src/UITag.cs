namespace Constants
{
    /// <summary>
    /// Tags of UI objects; the UI files only alias it.
    /// </summary>
    public enum UITag
    {
    }
}
