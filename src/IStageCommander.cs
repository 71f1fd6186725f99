/// <summary>
/// Contract for an object with an integer UID that takes events and returns a bool for each.
/// </summary>
public interface IStageCommander
{
	int GetUID();

	bool OnMessage(object sender, BaseEvent evt);
}
