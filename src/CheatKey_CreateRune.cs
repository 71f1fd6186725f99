using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "createrune runeCode": the server creates the rune for the hero. The reply comes back as a rune buy,
/// so RuneProtocol is switched to CheatBuy before the request goes out.
/// </summary>
public class CheatKey_CreateRune : CheatKeyBase
{
	public CheatKey_CreateRune() : base("createrune")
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
		ProtocolManager.Instance.runeProtocol.SetBuySwitch(RuneProtocol.RuneEquipOrUnEquipOrBuyType.CheatBuy);
		RequestServerCheat(MakeCheatString(paramList));
		return true;
	}
}
