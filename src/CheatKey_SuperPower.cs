using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "superpower [on|off]": gives the hero a million attack, defence, HP and MP, or takes it away.
/// FieldPlayManager runs it again with the same parameters while "alwayssuperpower" is on.
/// </summary>
public class CheatKey_SuperPower : CheatKeyBase
{
	private const int _superPowerValue = 1000000;

	public CheatKey_SuperPower() : base("superpower")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		ArrayList result = new ArrayList();
		bool isOn = true;
		if (paramList.Count > 0 && !TryParseSwitch(paramList[0], out isOn))
		{
			return null;
		}
		result.Add(isOn);
		return result;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		bool isOn = (paramList.Count > 0) ? (bool)paramList[0] : true;
		int value = isOn ? _superPowerValue : 0;
		if (!CheatKey_SetStat.ApplyStat(value, value, value, value))
		{
			return false;
		}
		SingletonGameObjectBase<CheatKey>.Instance._isSuperPower = isOn;
		return true;
	}
}
