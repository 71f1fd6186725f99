/*
 * Registers the "_fps" cheat. Parsing yields an on/off switch or nothing, DoCheat adds or removes
 * UpdateFps on CheatManager, and UpdateFps averages frames over half-second windows into the debug
 * text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// "_fps [on|off]": shows the frame rate in CheatManager's debug text. Without a switch it toggles.
/// </summary>
public class CheatKey_ShowFps : CheatKeyBase
{
	/// <summary>
	/// The rate is averaged over this many seconds.
	/// </summary>
	private const float _measureTime = 0.5f;

	private float _elapsedTime;

	private int _frameCount;

	private float _fps;

	private bool _isShowing;

	public CheatKey_ShowFps() : base("_fps")
	{
	}

	/// <summary>
	/// An unreadable switch makes the result null. No argument gives an empty list, which DoCheat
	/// turns into a toggle.
	/// </summary>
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
		bool isOn = (paramList.Count > 0) ? (bool)paramList[0] : !_isShowing;
		_isShowing = isOn;
		if (isOn)
		{
			// Turning on resets the window, so the first reading does not mix in frames from an
			// earlier run.
			_elapsedTime = 0f;
			_frameCount = 0;
			SingletonGameObjectBase<CheatManager>.Instance.AddUpdateCheatCommand(UpdateFps, false);
		}
		else
		{
			SingletonGameObjectBase<CheatManager>.Instance.RemoveUpdateCheatCommand(UpdateFps);
		}
		return true;
	}

	private void UpdateFps()
	{
		_elapsedTime += Time.unscaledDeltaTime;
		_frameCount++;
		if (_elapsedTime >= _measureTime)
		{
			// For example, 30 frames over 0.5 s gives 60.0. Unscaled time keeps timeScale changes
			// out of the rate, and the shown _fps stays 0 until the first window closes.
			_fps = _frameCount / _elapsedTime;
			_elapsedTime = 0f;
			_frameCount = 0;
		}
		SingletonGameObjectBase<CheatManager>.Instance.AddDebugString("FPS : " + _fps.ToString("F1"));
	}
}
