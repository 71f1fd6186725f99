namespace UIConstants
{
    /// <summary>
    /// Drawing depth of a screen created by depth rather than by layer: a larger value is drawn in
    /// front (results over the HUD, system popups over everything).
    /// </summary>
    public enum DepthType
    {
        DEPTH_6_RESULT = 6,
        DEPTH_11_SYSTEM = 11
    }
}
