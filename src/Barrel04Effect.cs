/// <summary>
/// Builds its one-key effect array on the first GetEffectPaths call, then returns that same cached
/// array on every later call.
/// </summary>
public class Barrel04Effect {
  private static int[] _effectPaths = null;

  private static void SetEffects() {
    if (_effectPaths == null) {
      _effectPaths = new int[] { 
        567891,                                     // 567891_ef_BabelTchest_ironbarr_testa 
      };
    }
  }
  public static int[] GetEffectPaths() {
    SetEffects();
    return _effectPaths;
  }
}
