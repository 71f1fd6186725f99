
/// <summary>
/// Async PvP state with no behaviour beyond the AsyncPvpState base.
/// </summary>
public class AsyncPvpNextRoundSetupState : AsyncPvpState
{
}
