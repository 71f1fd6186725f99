/// <summary>
/// Lazily builds a one-entry sound key array and returns that same array on every call.
/// </summary>
public class PetKaiusSound
{
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[] { 453300 };
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}
}
