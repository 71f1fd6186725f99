/// <summary>
/// After base.Awake, replaces the crash effect key with 1300 for the destroy state to spawn.
/// </summary>
public class Barrel_Region006 : Barrel {
  protected override void Awake() {
    base.Awake();
    //@ just override
    _CrashEffectFullPathKey = 1300;																	// 1300_ef_dragon_demoBarrel_destroy 
  }
}
