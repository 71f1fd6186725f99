/// <summary>
/// Connection states: NotConnet 0, Connect 1, Inspect 2.
/// </summary>
public enum ConnectState
{
	NotConnet,
	Connect,
	Inspect
}
