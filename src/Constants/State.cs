namespace Constants
{
    /// <summary>
    /// A reward's state as the VIP reward string holds it, one digit a level.
    /// </summary>
    public enum State
    {
        Disable = 0,
        Enable = 1,
    }
}
