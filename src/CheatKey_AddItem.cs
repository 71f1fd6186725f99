using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "additem itemCode amount": the server adds the item and CheatKeyProtocol.ReceiveAddItem updates the inventory.
/// </summary>
public class CheatKey_AddItem : CheatKeyBase
{
	public CheatKey_AddItem() : base("additem")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		ArrayList result = new ArrayList();
		return TryParseInts(paramList, 2, result) ? result : null;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		if (paramList.Count < 2)
		{
			return false;
		}
		RequestServerCheat(MakeCheatString(paramList));
		return true;
	}
}
