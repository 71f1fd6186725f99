using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes effects from their path keys (kept in the asset cache of the tag given), plays them on an
/// object or at a place, and deletes them by the hash code their makers keep.
/// </summary>
public class EffectManager : SingletonGameObjectBase<EffectManager>
{
    private Dictionary<int, SimpleEffect> _effects = new Dictionary<int, SimpleEffect>();

    private SimpleEffect Make(int pathKey, string tag)
    {
        GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, tag, true) as GameObject;
        if (go == null)
        {
            return null;
        }

        SimpleEffect effect = go.GetComponent<SimpleEffect>();
        if (effect == null)
        {
            effect = go.AddComponent<SimpleEffect>();
        }
        effect.Init(go, pathKey);
        _effects[effect.GetHashCode()] = effect;
        return effect;
    }

    /// <summary>
    /// Plays the effect on the parent (at its origin, or at the local position given).
    /// </summary>
    public SimpleEffect CreateEffect(int pathKey, string tag, Transform parent, Vector3? localPosition = null)
    {
        SimpleEffect effect = Make(pathKey, tag);
        if (effect == null)
        {
            return null;
        }

        effect.transform.parent = parent;
        effect.transform.localPosition = localPosition.HasValue ? localPosition.Value : Vector3.zero;
        effect.transform.localRotation = Quaternion.identity;
        effect.Play();
        return effect;
    }

    /// <summary>
    /// Plays the effect at the place, on its own.
    /// </summary>
    public SimpleEffect CreateEffect(int pathKey, string tag, Vector3 position)
    {
        SimpleEffect effect = Make(pathKey, tag);
        if (effect == null)
        {
            return null;
        }

        effect.transform.parent = transform;
        effect.transform.position = position;
        effect.Play();
        return effect;
    }

    /// <summary>
    /// Deletes the effect of the hash code after the delay.
    /// </summary>
    public void DeleteEffect(int hashCode, float delay = 0f)
    {
        SimpleEffect effect;
        if (!_effects.TryGetValue(hashCode, out effect))
        {
            return;
        }
        _effects.Remove(hashCode);
        if (effect != null)
        {
            effect.SelfDestroy(delay);
        }
    }
}
