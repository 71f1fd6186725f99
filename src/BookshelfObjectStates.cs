/*
 * States that drive a Bookshelf: an empty global state, an idle state with no behavior of its own,
 * a damaged state and a destroy state. The damaged state plays the clash animation once and falls
 * back to idle when it stops. The destroy state hides the object, spawns the bookshelf's crash
 * effect and registers the object as dying. Each frame after that it counts down the effect's
 * longest particle lifetime, then removes and destroys the object once the effect is missing,
 * finished or timed out.
 */
using UnityEngine;
using Constants;

public class BookshelfStateBase : StageObjectStateBase {
  protected Bookshelf _bookshelf;

  public BookshelfStateBase(StageObjectBase owner) : base(owner) {
    // The as cast leaves _bookshelf null for an owner that is not a Bookshelf; the destroy state
    // reads it for the crash effect key.
    _bookshelf = owner as Bookshelf;
  }
}

public class BookshelfGlobalState : StageObjectGlobalStateBase {
  public BookshelfGlobalState(StageObjectBase owner) : base(owner) {
  }

  public override void Update() {
  }
}
//------------------------------------------------------------------------------
// Idle : Stand(loop)
//------------------------------------------------------------------------------
public class BookshelfIdleState : BookshelfStateBase {
  public BookshelfIdleState(StageObjectBase owner) : base(owner) {
  }
}

//------------------------------------------------------------------------------
// Damege
//------------------------------------------------------------------------------
public class BookshelfDamegedState : BookshelfStateBase {
  public BookshelfDamegedState(StageObjectBase owner) : base(owner) {
  }

  public override void Enter() {
    //@ ani
    _owner._AnimationController.Play("clash_obj_ani", WrapMode.Once);
    //@ sound
    PlayObjectSound(454216);                    // 454216_sndStgobjcl_clash_obj_01 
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
public class BookshelfDestroyState : BookshelfStateBase {
  protected SimpleEffect _destroyEffect;
  protected float _lifeTime;

  public BookshelfDestroyState(StageObjectBase owner) : base(owner) {
    _bookshelf = owner as Bookshelf;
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
    int effectFullPathKey = _bookshelf._CrashEffectFullPathKey;
    _destroyEffect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(effectFullPathKey, "AssetBundleCacheAutoDelete", _owner.transform);
    // _lifeTime becomes the largest startLifetime among the effect's particle systems; e.g. 0.5
    // and 1.2 give 1.2. It starts at 0, so with no effect or no particles it stays 0.
    ParticleSystem[] particles = _destroyEffect != null ? _destroyEffect.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[0];
    for (int i = 0; i < particles.Length; ++i) {
      if (_lifeTime < particles[i].startLifetime) {
        _lifeTime = particles[i].startLifetime;
      }
    }

    //@ sound
    PlayObjectSound(454215);                    // 454215_sndStgobjcl_clash_obj_02_vol 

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
