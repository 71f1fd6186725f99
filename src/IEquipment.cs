/// <summary>
/// Contract with a single parameterless Equip method.
/// </summary>
public interface IEquipment
{
	void Equip();
}
