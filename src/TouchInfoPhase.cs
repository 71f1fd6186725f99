/// <summary>
/// Touch phases from Begin at 0 to Swipe_Excute at 6, in order.
/// </summary>
public enum TouchInfoPhase
{
    Begin,
    Press,
    Move,
    Release,
    Tap,
    Swipe,
    Swipe_Excute,
}
