using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "allcreaterune": the server creates every rune for the hero. The reply comes back as a rune buy,
/// so RuneProtocol is switched to CheatBuy before the request goes out.
/// </summary>
public class CheatKey_AllCreateRune : CheatKeyBase
{
	public CheatKey_AllCreateRune() : base("allcreaterune")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		ArrayList result = new ArrayList();
		return TryParseInts(paramList, 0, result) ? result : null;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		if (paramList.Count < 0)
		{
			return false;
		}
		ProtocolManager.Instance.runeProtocol.SetBuySwitch(RuneProtocol.RuneEquipOrUnEquipOrBuyType.CheatBuy);
		RequestServerCheat(MakeCheatString(paramList));
		return true;
	}
}
