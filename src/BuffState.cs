/// <summary>
/// The base a buff event info is made from: Start makes a buff from nothing before it.
/// </summary>
public enum BuffState
{
    Start = 0,
}
