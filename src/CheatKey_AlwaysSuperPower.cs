using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "alwayssuperpower on|off": FieldPlayManager reads the switch (parameter 0) and keeps the last
/// "superpower" cheat applied to each hero while it is on.
/// </summary>
public class CheatKey_AlwaysSuperPower : CheatKeyBase
{
	public CheatKey_AlwaysSuperPower() : base("alwayssuperpower")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		bool isOn;
		if (paramList.Count < 1 || !TryParseSwitch(paramList[0], out isOn))
		{
			return null;
		}
		ArrayList result = new ArrayList();
		result.Add(isOn);
		return result;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		return paramList.Count > 0 && paramList[0] is bool;
	}
}
