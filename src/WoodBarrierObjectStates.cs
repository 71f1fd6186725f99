/*
 * States that drive a WoodBarrier: an empty global state, an idle state with no behavior of its
 * own, a damaged state and a destroy state. The damaged state plays the clash animation once with
 * key 454219 and falls back to idle when it stops. The destroy state hides the object, spawns the
 * barrier's crash effect, plays 454218 and registers the object as dying. Each frame after that it
 * counts down the longest particle lifetime, then removes and destroys the object once the effect
 * is missing, finished or timed out.
 */
using UnityEngine;
using Constants;

public class WoodBarrierStateBase : StageObjectStateBase {
  protected WoodBarrier _woodBarrier;

  public WoodBarrierStateBase(StageObjectBase owner) : base(owner) {
    // The as cast leaves _woodBarrier null for an owner that is not a WoodBarrier; the destroy
    // state reads it for the crash effect key.
    _woodBarrier = owner as WoodBarrier;
  }
}

public class WoodBarrierGlobalState : StageObjectGlobalStateBase {
  public WoodBarrierGlobalState(StageObjectBase owner) : base(owner) {
  }

  public override void Update() {
  }
}
//------------------------------------------------------------------------------
// Idle : Stand(loop)
//------------------------------------------------------------------------------
public class WoodBarrierIdleState : WoodBarrierStateBase {
  public WoodBarrierIdleState(StageObjectBase owner) : base(owner) {
  }
}

//------------------------------------------------------------------------------
// Damege
//------------------------------------------------------------------------------
public class WoodBarrierDamegedState : WoodBarrierStateBase {
  public WoodBarrierDamegedState(StageObjectBase owner) : base(owner) {
  }

  public override void Enter() {
    //@ ani
    _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once);
    //@ sound
    PlayObjectSound(454219);                    // 454219_sndStgobjcl_clash_obj_04 
  }

  public override void Update() {
    // Polled every frame: as soon as the one-shot animation stops playing, control returns to
    // idle.
    if (_owner._AnimationController._IsPlaying == false) {
      _owner.ChangeState(ObjectState.StageObjectIdle);
    }
  }

  public override void Leave() {
  }
}

//------------------------------------------------------------------------------
// Destroy
//------------------------------------------------------------------------------
public class WoodBarrierDestroyState : WoodBarrierStateBase {
  protected SimpleEffect _destroyEffect;
  protected float _lifeTime;

  public WoodBarrierDestroyState(StageObjectBase owner) : base(owner) {
  }

  public override void Enter() {
    if (_owner._PartsController != null) {
      ShakeSupporter.ShakeStop(_owner._PartsController._MeshObject);
    }

    _owner.Drop();
    // Skipped when the parts controller is null.
    if (_owner._PartsController != null) {
      _owner._PartsController.SetVisible(false);
    }

    //@ effect
    _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_woodBarrier._CrashEffectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform);
    // _lifeTime becomes the largest startLifetime among the effect's particle systems; e.g. 0.5
    // and 1.2 give 1.2. It starts at 0, so with no effect or no particles it stays 0.
    ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
    for (int i = 0; i < particles.Length; ++i) {
      if (_lifeTime < particles[i].startLifetime) {
        _lifeTime = particles[i].startLifetime;
      }
    }

    //@ sound
    PlayObjectSound(454218);                    // 454218_sndStgobjcl_clash_obj_05_vol 

    // Marks the object as dying now; Update undoes the registration with RemoveDieObject when it
    // destroys the game object.
    SingletonGameObjectBase<ObjectManager>.Instance.DieObject(_owner._UniqueCode);
  }

  public override void Update() {
    // Counts down the lifetime from Enter; 1.2 seconds at 60 frames per second reaches zero after
    // about 72 frames.
    _lifeTime -= Time.deltaTime;
    // Without an effect there is nothing to wait for, so removal happens on the first frame.
    if (_destroyEffect == null) {
      SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
    } else if (_destroyEffect._ParticleController.IsAlive == false || _lifeTime <= 0) {
      SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
      SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject);
    }

  }

  public override void Leave() {
  }
}
