using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "addstamina amount": the server refills stamina and CheatKeyProtocol.ReceiveAddStamina applies it.
/// </summary>
public class CheatKey_AddStamina : CheatKeyBase
{
	public CheatKey_AddStamina() : base("addstamina")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		ArrayList result = new ArrayList();
		return TryParseInts(paramList, 1, result) ? result : null;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		if (paramList.Count < 1)
		{
			return false;
		}
		RequestServerCheat(MakeCheatString(paramList));
		return true;
	}
}
