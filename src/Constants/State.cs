namespace Constants
{
    /// <summary>
    /// An on/off state as the tables and rewards hold it.
    /// </summary>
    public enum State
    {
        Disable = 0,
        Enable = 1,
    }
}
