/// <summary>
/// Common base for the async PvP states: a State over UnityEngine.Object with no members of its
/// own.
/// </summary>
public class AsyncPvpState : State<UnityEngine.Object>
{

}
