namespace UIConstants
{
    /// <summary>
    /// Drawing depth by level: TOP is drawn over everything, at the system popups' depth.
    /// </summary>
    public enum UI_DEPTH_LEVEL
    {
        TOP = (int)DepthType.DEPTH_11_SYSTEM
    }
}
