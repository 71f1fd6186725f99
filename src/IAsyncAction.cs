/// <summary>
/// Contract pairing a readable AsyncActionState with a HandleUpdate method for callers to invoke.
/// </summary>
public interface IAsyncAction
{
	AsyncActionState CurrentActionState { get; }

	void HandleUpdate();
}
