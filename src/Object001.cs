/*
 * Two defense objects share the same setup. Awake loads each one's effect key table and fills the
 * animation key slots. Mesh setup starts the idle animation looping along with its idle effect.
 * Spawning sets the hp bar height from the scale and creates the bar once. DefenseObject001 also
 * registers a special-action state and switches to it when a stage or zone is cleared.
 */
using UnityEngine;

public class BrokenObject001 : DefenseObjectBase {
  protected override void Awake() {
    base.Awake();

    int i = 0;
    // The array order feeds the per-state effect lookups, such as the idle effect created in mesh
    // setup.
    _EffectPathKey = BrokenObject001Effect.GetEffectPaths();

    if (_AnimaionPathKey != null) {
      string[] animKeys = {
        "defenseobj_idle_001",
        "",
        "defenseobj_broken_001",
      };
      i = 0;
      // Copies one name per animation state up to Max; the middle slot gets an empty string, so
      // that state has no animation name.
      for (; i < (int)Constants.DefenceObjectAniState.Max; ++i) {
        _AnimaionPathKey[i] = animKeys[i];
      }
    }
  }

  public override void InitMeshObjectComponent() {
    base.InitMeshObjectComponent();

    _AnimationController.Initialize(this, "", "Background/prop/defenseobj_001");
    _AnimationController.Play(GetAnimationKey((int)Constants.DefenceObjectAniState.Idle), WrapMode.Loop);

    CreateSimpleEffect((int)Constants.DefenceObjectAniState.Idle, this.transform);
  }

  protected override void _Spawn() {
    base._Spawn();
    {
      // Height scales linearly with _Scale; e.g. a scale of 2 gives 0.036, and the hp bar sits
      // that far above the object.
      _Height = 0.018f * _Scale;

      // Creates the bar only when none exists, so a later spawn keeps the existing one.
      if (_UIHpbar == null) {
        _UIHpbar = UICtnHpBarDefenseObject.Create(this, new Vector3(0, _Height, 0), _Scale);
      }
    }
  }
}

public class DefenseObject001 : DefenseObjectBase {
  protected override void Awake() {
    base.Awake();

    int i = 0;
    _EffectPathKey = DefenseObject001Effect.GetEffectPaths();

    if (_AnimaionPathKey != null) {
      string[] animKeys = {
        "defenseobj_idle_001",
        "",
        "defenseobj_broken_001",
      };
      // Copies one name per animation state up to Max; the middle slot gets an empty string, so
      // that state has no animation name.
      i = 0;
      for (; i < (int)Constants.DefenceObjectAniState.Max; ++i) {
        _AnimaionPathKey[i] = animKeys[i];
      }
    }
  }

  //@ Init state and set state
  public override void InitStateMachine() {
    // Keeps the base states and adds one extra, so StageEventAction has a special-action state to
    // switch to.
    base.InitStateMachine();

    DefenseObjectSpecialAction stageClear = new DefenseObjectSpecialAction(this);
    _StateMachine.AddState(Constants.ObjectState.StageObjectSpecialAction, stageClear);
  }

  public override void InitMeshObjectComponent() {
    base.InitMeshObjectComponent();

    _AnimationController.Initialize(this, "", "Background/prop/defenseobj_001");
    _AnimationController.Play(GetAnimationKey((int)Constants.DefenceObjectAniState.Idle), WrapMode.Loop);

    //idle simple animation
    CreateSimpleEffect((int)Constants.DefenceObjectAniState.Idle, this.transform);
  }

  protected override void _Spawn() {
    base._Spawn();
    {
      // Height scales linearly with _Scale; e.g. a scale of 2 gives 0.036, and the hp bar sits
      // that far above the object.
      _Height = 0.018f * _Scale;

      if (_UIHpbar == null) {
        _UIHpbar = UICtnHpBarDefenseObject.Create(this, new Vector3(0, _Height, 0), _Scale);
      }
    }
  }

  public override void StageEventAction(Constants.StageEventState type) {
    // Any other stage event leaves the current state unchanged.
    if (type == Constants.StageEventState.StageClear || type == Constants.StageEventState.ZoneClear) {
      ChangeState(Constants.ObjectState.StageObjectSpecialAction);
    }
  }
}
