/// <summary>
/// Builds its one-key effect array on the first GetEffectPaths call, then returns that same cached
/// array on every later call.
/// </summary>
public class BarrelEffect {
  private static int[] _effectPaths = null;

  private static void SetEffects() {
    if (_effectPaths == null) {
      _effectPaths = new int[] { 
        566300,                                     // 566300_ef_BabelTchest_Wooddes_001 
      };
    }
  }
  public static int[] GetEffectPaths() {
    SetEffects();
    return _effectPaths;
  }
}
