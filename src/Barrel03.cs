/// <summary>
/// After base.Awake, replaces the crash effect key with 566301 for the destroy state to spawn.
/// </summary>
public class Barrel03 : Barrel {
  protected override void Awake() {
    base.Awake();
    //@ just override
    _CrashEffectFullPathKey = 566301;                         // 566301_ef_BabelTchest_ironbarr_00 
  }
}
