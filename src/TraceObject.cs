/*
 * Keeps this object at a target's position plus a fixed offset on every frame once SetOffset has
 * run, and can destroy it through the resource manager after an optional lifetime.
 */
using UnityEngine;

public class TraceObject : MonoBehaviour
{
    protected Transform _target;
    protected Vector3 _offset;
    protected float? _lifeTime;
    protected bool _isSetOffset = false;
    public void SetOffset(Transform target, Vector3 offset, float? lifeTime = null)
    {
        _target = target;
        _offset = offset;
        // A null lifetime keeps any lifetime set earlier instead of clearing it.
        if (lifeTime != null)
        {
            _lifeTime = lifeTime;
        }
        _isSetOffset = true;
    }

	// Update is called once per frame
    protected void Update () {
        if (_target == null || _isSetOffset == false)
            return;

        gameObject.transform.position = _target.transform.position + _offset;
        // A lifetime of zero or less is never counted down, so the object then follows the target
        // indefinitely; a lifetime of 2 removes it after about two seconds.
        if (_lifeTime != null && _lifeTime.Value > 0f)
        {
            _lifeTime = _lifeTime.Value - Time.deltaTime;
            if (_lifeTime.Value <= 0f)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this);
            }
        }
    }
}
