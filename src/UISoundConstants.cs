/// <summary>
/// Sound keys the result screens play by name.
/// </summary>
public static class UISoundConstants
{
    public enum UISound
    {
        /// <summary>
        /// The clear music, the key the stage clear plays (StageController).
        /// </summary>
        result_clear_v03 = 454112
    }
}
