/// <summary>
/// Sound path keys of the result screens' music.
/// </summary>
public class UISoundConstants
{
    public enum UISound : uint
    {
        result_clear_v03 = 454120,
    }
}
