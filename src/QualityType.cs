/// <summary>
/// Two quality levels: Low is 0, the default, and High is 1.
/// </summary>
public enum QualityType
{
    Low,
    High,
}
