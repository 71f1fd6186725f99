/// <summary>
/// Two lazily built effect key tables. BrokenObject001Effect and DefenseObject001Effect each create
/// a static three-entry array on their first GetEffectPaths call and return that same array
/// afterwards. Entries follow the idle, hit and broken order noted beside them, and both tables
/// share the middle key.
/// </summary>
public class BrokenObject001Effect {
  private static int[] _effectPaths = null;

  private static void SetEffects() {
    if (_effectPaths == null) {
      _effectPaths = new int[] { 
                550148,                                       // 550148_defenseobj_idle_001 
                550147,                                       // 550147_defenseobj_hit_001 
                550149,																				// 550149_defenseobj_broken_001 
      };
    }
  }
  public static int[] GetEffectPaths() {
    SetEffects();
    return _effectPaths;
  }
}

public class DefenseObject001Effect {
  private static int[] _effectPaths = null;

  private static void SetEffects() {
    if (_effectPaths == null) {
      _effectPaths = new int[] { 
                550145,                                       // 550145_defenseobj_idle_001 
                550147,                                       // 550147_defenseobj_hit_001 
                550146,																				// 550146_defenseobj_broken_001 
      };
    }
  }
  public static int[] GetEffectPaths() {
    SetEffects();
    return _effectPaths;
  }
}
