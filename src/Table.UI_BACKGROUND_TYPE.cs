namespace Table
{
    /// <summary>
    /// The frames of an item slot's background: an open slot, a closed one.
    /// </summary>
    public enum UI_BACKGROUND_TYPE
    {
        OPEN_ICON = 0,
        CLOSE_ICON = 1,
    }
}
