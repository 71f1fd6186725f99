/// <summary>
/// Lazily builds the two keys that the barrel damage and destroy states play, caching them so every
/// GetSoundPaths call returns one shared array.
/// </summary>
public class BarrelSound {
  private static int[] _soundPaths = null;

  private static void SetSounds() {
    if (_soundPaths == null) {
      _soundPaths = new int[] { 
        454216,                                     // 454216_sndStgobjcl_clash_obj_01 
        454215,                                     // 454215_sndStgobjcl_clash_obj_02_vol 
      };
    }
  }
  public static int[] GetSoundPaths() {
    SetSounds();
    return _soundPaths;
  }
}
