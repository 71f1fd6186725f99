/// <summary>
/// SetSoundPaths builds, on its first call, an array of the two keys that the wood barrier damage
/// and destroy paths play, then returns that cached array on every call.
/// </summary>
public class WoodBarrier_Region006Sound {
  private static int[] _soundPaths = null;

  private static void SetSounds() {
    if (_soundPaths == null) {
      _soundPaths = new int[] { 
              454219,																							// 454219_sndStgobjcl_clash_obj_04 
              454218,																							// 454218_sndStgobjcl_clash_obj_05_vol 
        
      };
    }
  }
  public static int[] SetSoundPaths() {
    SetSounds();
    return _soundPaths;
  }
}
