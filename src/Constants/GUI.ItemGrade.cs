namespace Constants.GUI
{
    /// <summary>
    /// Item grades as the views colour them: GRAY for an item without grade (Constants.ItemGrade's
    /// NONE), then the same grades in the same order.
    /// </summary>
    public enum ItemGrade
    {
        GRAY = (int)Constants.ItemGrade.NONE,
        GREEN,
        BLUE,
        PURPLE,
        GOLD,
        RED,
    }
}
