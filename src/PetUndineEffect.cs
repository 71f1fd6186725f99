using System.Collections.Generic;

/// <summary>
/// The effects of the pet Undine by name (the water shield it casts).
/// </summary>
public class PetUndineEffect
{
	protected static Dictionary<string, int> _effectPathKeys = new Dictionary<string, int>();

	/// <summary>
	/// Only called while the table is empty, since adding a key twice would throw.
	/// </summary>
	private static void SetEffects()
	{
		_effectPathKeys.Add("shield", 1340);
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
