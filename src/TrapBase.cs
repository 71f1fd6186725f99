/// <summary>
/// Base of the traps placed in stages: NPC-like objects that hurt whoever steps in, do not take
/// part in threat (no position tracking) and whose hits are never critical.
/// </summary>
public class TrapBase : NpcRootBase
{
}
