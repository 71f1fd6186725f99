namespace Constants
{
    /// <summary>
    /// The animations of a defence object, by index; Max is their count.
    /// </summary>
    public enum DefenceObjectAniState
    {
        Idle = 0,
        Max,
    }
}
