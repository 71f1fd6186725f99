/*
 * Maps Kaius effect names to path keys and fills the table on first use. Unknown names give 0,
 * which PetKaius takes as the cue to fall back to the base lookup.
 */
using System.Collections.Generic;

public class PetKaiusEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	private static void SetEffects()
	{
		_effectPathKeys.Add("atk01", 1334);
		_effectPathKeys.Add("atk01_falling_rock", 1335);
		_effectPathKeys.Add("tempcircle", 1336);
	}

	public static int[] GetEffectPaths()
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}

		return GenericHelper.DicToArray<int>(_effectPathKeys.Values);
	}

	public static int GetEffectPathKey(string effectName)
	{
		if (_effectPathKeys.Count == 0)
		{
			SetEffects();
		}

		return _effectPathKeys.ContainsKey(effectName) ? _effectPathKeys[effectName] : 0;
	}
}
