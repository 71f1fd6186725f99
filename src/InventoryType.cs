/// <summary>
/// Inventory types: TempRooting sits at int.MinValue and VillageStorage at 0.
/// </summary>
public enum InventoryType
{
	TempRooting = int.MinValue,
	VillageStorage = 0
}
