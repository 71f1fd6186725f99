using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "stageallclear": the server marks every stage cleared for the hero.
/// </summary>
public class CheatKey_StageAllClear : CheatKeyBase
{
	public CheatKey_StageAllClear() : base("stageallclear")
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
		RequestServerCheat(MakeCheatString(paramList));
		return true;
	}
}
