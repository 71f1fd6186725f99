/*
 * Tears down a dying actor once its disappear effect ends: ActorInit records the actor and starts
 * the inherited fade, then SelfDestroy unregisters and destroys the actor before destroying this
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActorDestroy : DisappearObject
{
    protected Actor _owner;

    public void ActorInit(Actor owner, float time, List<Renderer> changeReneders = null)
    {
        _owner = owner;
        Init(time, changeReneders);
    }

    public override void SelfDestroy()
    {
        if( _owner != null )
        {
            SingletonGameObjectBase<ObjectManager>.Instance.RemoveDieObject(_owner._UniqueCode);
            SingletonBase<ShadowManager>.Instance.RemoveShadow(gameObject);                        // Object가 DisappearObject로 Disppear하는 경우 그림자도 삭제...

            var shake = _owner.GetComponentInChildren<ShakeSupporter>();
            if (shake != null)
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(shake, 0.0f);

            _owner._PartsController.DestroyMeshObject();
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_owner.gameObject, 0.0f);
            // Clearing the owner means a repeated SelfDestroy skips the actor teardown and only
            // destroys this component again.
            _owner = null;
        }

        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this, 0.0f);
    }
}
