/// <summary>
/// Contract with one method that positions an object by a z value.
/// </summary>
public interface IUISort
{
	void SortPosition(float posZ);
}
