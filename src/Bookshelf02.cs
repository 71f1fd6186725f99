/// <summary>
/// Re-declares IShatteringObject and, after base.Awake, reassigns the same crash effect key
/// Bookshelf sets.
/// </summary>
public class Bookshelf02 : Bookshelf, IShatteringObject {
  protected override void Awake() {
    base.Awake();
    //@ just override
    _CrashEffectFullPathKey = 567892;                         // 567892_ef_BabelTchest_woodchest_book 
  }
}
