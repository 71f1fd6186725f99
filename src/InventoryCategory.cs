/// <summary>
/// Inventory categories; Max is 4, the same value as Consumable, and CharacterEquip follows at 5.
/// </summary>
public enum InventoryCategory
{
	None,
	Equip,
	Piece,
	Normal,
	Consumable,
	Max = 4,
	CharacterEquip
}
