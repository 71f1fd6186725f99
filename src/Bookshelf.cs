/*
 * Bookshelf is a breakable stage object that routes damage into hp loss and a state machine. Awake
 * stores the crash effect key that its destroy state reads later. InitStateMachine registers a
 * global state plus idle, damaged and destroy states, then starts in idle. Mesh setup binds an
 * animation controller and caches the hit sound key that TakeDamage plays.
 */
using System;

public class Bookshelf : StageObjectBase, IShatteringObject {
  public int _CrashEffectFullPathKey { get; protected set; }

  protected override void Awake() {
    // base.Awake runs first so that this assignment lands on top of it; subclasses do the same in
    // their own Awake and so replace this key.
    base.Awake();
    //@ set crash effect path (can be overwrite by child class)
    _CrashEffectFullPathKey = 567892;                         // 567892_ef_BabelTchest_woodchest_book 
  }

  //@ Init state and set state
  public override void InitStateMachine() {
    BookshelfGlobalState globalState = new BookshelfGlobalState(this);
    _StateMachine.SetGlobalState(globalState);

    BookshelfIdleState idle = new BookshelfIdleState(this);
    _StateMachine.AddState(Constants.ObjectState.StageObjectIdle, idle);

    BookshelfDamegedState damaged = new BookshelfDamegedState(this);
    _StateMachine.AddState(Constants.ObjectState.StageObjectDamaged, damaged);

    BookshelfDestroyState distroy = new BookshelfDestroyState(this);
    _StateMachine.AddState(Constants.ObjectState.StageObjectDestroy, distroy);

    ChangeState(Constants.ObjectState.StageObjectIdle);
  }

  //@ Init Mesh Object Component (can be oeverwrite by child class)
  public override void InitMeshObjectComponent() {
    // With no mesh object, neither the damage sound key nor the animation controller is assigned
    // here.
    if (_PartsController._MeshObject == null) {
      return;
    }

    _damageSoundPathKey = GetDamageSoundPathKey();

    // Reuses a controller already on the mesh and only adds one when none is attached, so repeated
    // setup does not stack components.
    _AnimationController = _PartsController._MeshObject.transform.GetComponent<StageObjectAniController>();
    if (_AnimationController == null) {
      _AnimationController = _PartsController._MeshObject.transform.gameObject.AddComponent<StageObjectAniController>();
    }
    _AnimationController.Initialize(this, "", "Effects/Background/clash_obj/");
  }

  public static int GetDamageSoundPathKey() {
    return 454216;                        // 454216_sndStgobjcl_clash_obj_01 
  }

  // StageObject can't take normal Bifa. -> return null (Spell only)
  public override Buff TakeBuff(BuffEvent buffEvent) {
    DamageEvent damageEvent = buffEvent as DamageEvent;
    if (damageEvent != null) {
      TakeDamage(damageEvent);
    }
    // Returns null whether or not the event was damage.
    return null;
  }


  public override void TakeDamage(BuffEvent buffEvent, bool effect = true) {
    DamageEvent damageEvent = buffEvent as DamageEvent;
    if (damageEvent == null) {
      return;
    }

    // The break power is negated so hp falls; the second argument is true only for a
    // NetDamageEvent.
    AddHp(-damageEvent._ObjectBreakPower, buffEvent is NetDamageEvent);

    // sound
    PlayHitSound(_damageSoundPathKey, 1.0f);

    if (effect == true) {
      //@ Beaten by normal bullet
      BeatenEffect(damageEvent);
    }
  }

}
