using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "clearquest questCode": the server completes the quest for the hero.
/// </summary>
public class CheatKey_ClearQuest : CheatKeyBase
{
	public CheatKey_ClearQuest() : base("clearquest")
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
