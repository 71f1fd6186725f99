using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes the effects that actors, skills and stage objects show: loads the effect by path key
/// (through ResourceManager, so cache tags reuse instances), wraps it in a SimpleEffect, places it
/// and plays it, and keeps it by hash code until DeleteEffect or the manager's release removes it.
/// </summary>
public class EffectManager : SingletonGameObjectBase<EffectManager>
{
    protected Dictionary<int, SimpleEffect> _effects = new Dictionary<int, SimpleEffect>();

    /// <summary>
    /// An effect at the parent's place, under the parent (or under this manager without one).
    /// eventAction runs once the effect stands and plays. Null when the effect does not load.
    /// </summary>
    public SimpleEffect CreateEffect(int pathKey, string prefabTag = null, Transform parent = null, System.Action eventAction = null)
    {
        SimpleEffect effect = LoadEffect(pathKey, prefabTag);
        if (effect == null)
        {
            return null;
        }

        Transform root = effect._RootObject.transform;
        root.parent = (parent != null) ? parent : transform;
        root.localPosition = Vector3.zero;
        root.localRotation = Quaternion.identity;

        return PlayEffect(effect, eventAction);
    }

    /// <summary>
    /// An effect at a world position, under this manager.
    /// </summary>
    public SimpleEffect CreateEffect(int pathKey, string prefabTag, Vector3 position, System.Action eventAction = null)
    {
        SimpleEffect effect = LoadEffect(pathKey, prefabTag);
        if (effect == null)
        {
            return null;
        }

        Transform root = effect._RootObject.transform;
        root.parent = transform;
        root.position = position;
        root.rotation = Quaternion.identity;

        return PlayEffect(effect, eventAction);
    }

    private SimpleEffect LoadEffect(int pathKey, string prefabTag)
    {
        GameObject effectObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, prefabTag, true) as GameObject;
        if (effectObject == null)
        {
            return null;
        }

        SimpleEffect effect = effectObject.GetComponent<SimpleEffect>();
        if (effect == null)
        {
            effect = effectObject.AddComponent<SimpleEffect>();
        }
        effect.Init(effectObject, pathKey);
        return effect;
    }

    private SimpleEffect PlayEffect(SimpleEffect effect, System.Action eventAction)
    {
        _effects[effect.GetHashCode()] = effect;
        effect.Play();
        if (eventAction != null)
        {
            eventAction();
        }
        return effect;
    }

    private bool IsExistEffect(int effectHashCode)
    {
        SimpleEffect effect;
        if (!_effects.TryGetValue(effectHashCode, out effect))
        {
            return false;
        }
        if (effect == null)
        {
            _effects.Remove(effectHashCode);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Removes the effect after time seconds (a cached one goes back to the cache).
    /// </summary>
    public void DeleteEffect(int effectHashCode, float time = 0f)
    {
        if (IsExistEffect(effectHashCode))
        {
            _effects[effectHashCode].SelfDestroy(time);
        }
        _effects.Remove(effectHashCode);
    }

    public override void Release()
    {
        foreach (SimpleEffect effect in _effects.Values)
        {
            if (effect != null)
            {
                effect.SelfDestroy(0f);
            }
        }
        _effects.Clear();

        base.Release();
    }
}
