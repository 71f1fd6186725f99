/// <summary>
/// A table row's enable flag.
/// </summary>
public enum EnableType
{
    Disable = 0,
    Enable = 1,
}
