using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "stageclear stageCode": the server marks one stage cleared for the hero.
/// </summary>
public class CheatKey_StageClear : CheatKeyBase
{
	public CheatKey_StageClear() : base("stageclear")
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
