/// <summary>
/// Contract with a single ActiveLinkedSkill method and no inputs.
/// </summary>
public interface IHasLinkedSkill
{
	void ActiveLinkedSkill();
}
