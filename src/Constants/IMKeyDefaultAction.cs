namespace Constants
{
    /// <summary>
    /// Action codes of the input buttons that are no skill.
    /// </summary>
    public static class IMKeyDefaultAction
    {
        /// <summary>
        /// The attack button: the default attack, whose repeat continues the combo.
        /// </summary>
        public const int punch = 1;
    }
}
