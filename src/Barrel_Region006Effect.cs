/// <summary>
/// Builds its one-key effect array on the first GetEffectPaths call, then returns that same cached
/// array on every later call.
/// </summary>
public class Barrel_Region006Effect {
  private static int[] _effectPaths = null;

  private static void SetEffects() {
    if (_effectPaths == null) {
      _effectPaths = new int[] { 
        1300,																				// 1300_ef_dragon_demoBarrel_destroy 
      };
    }
  }
  public static int[] GetEffectPaths() {
    SetEffects();
    return _effectPaths;
  }
}
