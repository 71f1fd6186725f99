using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "petgacha petCode": the server grants the pet and CheatKeyProtocol.ReceivePetGacha adds it to the hero.
/// </summary>
public class CheatKey_PetGacha : CheatKeyBase
{
	public CheatKey_PetGacha() : base("petgacha")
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
