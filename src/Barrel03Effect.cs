/// <summary>
/// Builds its one-key effect array on the first GetEffectPaths call, then returns that same cached
/// array on every later call.
/// </summary>
public class Barrel03Effect {
  private static int[] _effectPaths = null;

  private static void SetEffects() {
    if (_effectPaths == null) {
      _effectPaths = new int[] { 
        566301,                                     // 566301_ef_BabelTchest_ironbarr_00 
      };
    }
  }
  public static int[] GetEffectPaths() {
    SetEffects();
    return _effectPaths;
  }
}
