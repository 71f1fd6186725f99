using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "alwayscheattime on|off": keeps the cheat time scale applied every frame, so that the auto-play
/// speed or a pause does not reset it; off returns to normal speed.
/// </summary>
public class CheatKey_AlwaysCheatTime : CheatKeyBase
{
	public CheatKey_AlwaysCheatTime() : base("alwayscheattime")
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
		if (paramList.Count < 1 || !(paramList[0] is bool))
		{
			return false;
		}
		CheatKey cheatKey = SingletonGameObjectBase<CheatKey>.Instance;
		if ((bool)paramList[0])
		{
			cheatKey._isCheatTimeScale = true;
			SingletonGameObjectBase<CheatManager>.Instance.AddUpdateCheatCommand(KeepTimeScale, false);
		}
		else
		{
			cheatKey._isCheatTimeScale = false;
			SingletonGameObjectBase<CheatManager>.Instance.RemoveUpdateCheatCommand(KeepTimeScale);
			Time.timeScale = 1f;
		}
		return true;
	}

	private void KeepTimeScale()
	{
		// A paused game (time scale 0) stays paused.
		if (Time.timeScale > 0f)
		{
			Time.timeScale = SingletonGameObjectBase<CheatKey>.Instance._timeScale;
		}
	}
}
