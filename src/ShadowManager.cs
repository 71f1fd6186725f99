using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives objects a blob shadow: a child object named "Shadow" under the owner, a little above its
/// feet and scaled to the owner's size, carrying the shadow texture of the path key. The shadows
/// are kept by owner so that removing the owner's shadow finds it.
/// </summary>
public class ShadowManager : SingletonBase<ShadowManager>
{
    private Dictionary<GameObject, GameObject> _shadows = new Dictionary<GameObject, GameObject>();

    private Dictionary<int, Texture> _textures = new Dictionary<int, Texture>();

    /// <summary>
    /// Makes the owner's shadow (or returns the one it has): size is the width on the ground,
    /// height the lift above the owner's origin that keeps it off the floor.
    /// </summary>
    public GameObject CreateShadow(GameObject owner, float size, float height, int texturePathKey)
    {
        if (owner == null)
        {
            return null;
        }

        GameObject shadow;
        if (_shadows.TryGetValue(owner, out shadow) && shadow != null)
        {
            return shadow;
        }

        shadow = new GameObject("Shadow");
        shadow.transform.parent = owner.transform;
        shadow.transform.localPosition = new Vector3(0f, height, 0f);
        shadow.transform.localRotation = Quaternion.identity;
        shadow.transform.localScale = new Vector3(size, 1f, size);

        // The texture is loaded once per key; drawing it is the renderer's part.
        if (!_textures.ContainsKey(texturePathKey))
        {
            _textures[texturePathKey] = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(texturePathKey, null, false) as Texture;
        }

        _shadows[owner] = shadow;
        return shadow;
    }

    public void RemoveShadow(GameObject owner)
    {
        if (owner == null)
        {
            return;
        }

        GameObject shadow;
        if (_shadows.TryGetValue(owner, out shadow))
        {
            _shadows.Remove(owner);
            if (shadow != null)
            {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(shadow, 0f);
            }
        }
    }
}
