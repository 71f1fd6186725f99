using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "changemoney propertyType amount": the server sets a currency and CheatKeyProtocol.ReceiveAddProperty applies it.
/// </summary>
public class CheatKey_ChangeMoney : CheatKeyBase
{
	public CheatKey_ChangeMoney() : base("changemoney")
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
