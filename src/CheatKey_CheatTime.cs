using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// "cheattime [scale]": runs the game at the given time scale (CheatKey's default when none is given).
/// </summary>
public class CheatKey_CheatTime : CheatKeyBase
{
	public CheatKey_CheatTime() : base("cheattime")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		ArrayList result = new ArrayList();
		if (paramList.Count > 0)
		{
			float scale;
			if (!float.TryParse(paramList[0], NumberStyles.Float, CultureInfo.InvariantCulture, out scale) || scale < 0f)
			{
				return null;
			}
			result.Add(scale);
		}
		return result;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		CheatKey cheatKey = SingletonGameObjectBase<CheatKey>.Instance;
		if (paramList.Count > 0)
		{
			cheatKey._timeScale = (float)paramList[0];
		}
		cheatKey._isCheatTimeScale = true;
		Time.timeScale = cheatKey._timeScale;
		return true;
	}
}
