/// <summary>
/// After base.Awake, replaces the crash effect key with 567891 for the destroy state to spawn.
/// </summary>
public class Barrel04 : Barrel {
  protected override void Awake() {
    base.Awake();
    //@ just override
    _CrashEffectFullPathKey = 567891;                         // 567891_ef_BabelTchest_ironbarr_testa 
  }
}
