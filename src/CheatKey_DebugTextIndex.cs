using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "debugtextindex [on|off]": shows the table index of each text instead of the text. Without a
/// switch it toggles.
/// </summary>
public class CheatKey_DebugTextIndex : CheatKeyBase
{
	public CheatKey_DebugTextIndex() : base("debugtextindex")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		ArrayList result = new ArrayList();
		if (paramList.Count > 0)
		{
			bool isOn;
			if (!TryParseSwitch(paramList[0], out isOn))
			{
				return null;
			}
			result.Add(isOn);
		}
		return result;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		CheatKey cheatKey = SingletonGameObjectBase<CheatKey>.Instance;
		cheatKey._debugTextIndex = (paramList.Count > 0) ? (bool)paramList[0] : !cheatKey._debugTextIndex;
		return true;
	}
}
