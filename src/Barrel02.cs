/// <summary>
/// Reassigns, after base.Awake, the same crash effect key Barrel already sets.
/// </summary>
public class Barrel02 : Barrel {
  protected override void Awake() {
    base.Awake();
    //@ just override
    _CrashEffectFullPathKey = 566300;                         // 566300_ef_BabelTchest_Wooddes_001 
  }
}
