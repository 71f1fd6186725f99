/// <summary>
/// After base.Awake, replaces the crash effect key with 1307 for the destroy state to spawn.
/// </summary>
public class WoodBarrier_Region006 : WoodBarrier {
  protected override void Awake() {
    base.Awake();
    //@ just override
    _CrashEffectFullPathKey = 1307;																																				// 1307_ef_dragon_demoWooddes 
  }
}
