/// <summary>
/// The effect keys that every pet shares (beside each pet's own, as PetKaiusEffect lists them),
/// loaded with the pet assets before a fight. The pets in the game show no shared effect, so the
/// list is empty. The returned array is the same instance on every call.
/// </summary>
public class PetCommonEffect
{
    private static int[] _effectPaths = null;

    private static void SetEffects()
    {
        if (_effectPaths == null)
        {
            _effectPaths = new int[0];
        }
    }

    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}
