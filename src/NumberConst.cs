/// <summary>
/// Numbers the code names.
/// </summary>
public static class NumberConst
{
    public const int ZERO = 0;
}
