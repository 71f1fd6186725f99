/// <summary>
/// Contract for pooled prefab objects: a resource setup method and a pool update hook.
/// </summary>
public interface IPrefabPoolObject
{
	void InitializeResoucre();

	void UpdateInPrefabPool();
}
