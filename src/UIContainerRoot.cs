using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

/// <summary>
/// Root of every UI view script: finds the prefab's children by name, wires EZ GUI input
/// delegates, plays UI sounds and click actions, and keeps the sprites and particles it loaded
/// so that they can be released again.
/// </summary>
public abstract class UIContainerRoot : MonoBehaviour
{
    #region member variable

    /// <summary>
    /// Path keys of the prefabs that callers name through this enum (ResourcePathManager keys).
    /// </summary>
    public enum ePrefab
    {
        UIBtnEventHSAchieve = 4018,
        UIBtnEquipCraft = 4320,
        UIBtnEquipCraftResource = 4321,
        UIBtnEnvironmentSettingTwoBtn = 351015,
        UIBtnEquipEvolve = 351017,
        UIBtnFieldMission = 351018,
    }

    /// <summary>
    /// Scale a button shrinks to when it is tapped, before it springs back.
    /// </summary>
    private static readonly Vector3 _clickScale = new Vector3(0.9f, 0.9f, 1.0f);
    private const float _clickActionTime = 0.1f;

    public string _name;
    public bool _isOpened = false;
    public List<Tweener> _hotweenList = new List<Tweener>();

    /// <summary>
    /// Sprites whose texture this container loaded by path key, released by TryUnloadPathKey.
    /// </summary>
    public Dictionary<SimpleSprite, int> _UnloadPathKeySimpleSprite = new Dictionary<SimpleSprite, int>();
    /// <summary>
    /// Particles this container created by path key, destroyed by TryUnloadPathKey.
    /// </summary>
    public Dictionary<UIParticleController, int> _UnloadPathKeyParticle = new Dictionary<UIParticleController, int>();

    private Dictionary<Transform, Vector3> _clickOriginScales = new Dictionary<Transform, Vector3>();

    #endregion

    #region member property

    public virtual bool IsVisible
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            gameObject.SetActive(value);
        }
    }

    public float HalfScreenWidth
    {
        get
        {
            return Screen.width * 0.5f;
        }
    }

    #endregion

    #region virtual

    /// <summary>
    /// Called when a pooled view is handed out again, so that it starts from its prefab state.
    /// </summary>
    public virtual void InitializeResoucre()
    {
    }

    public virtual void Open()
    {
        _isOpened = true;
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        _isOpened = false;
        gameObject.SetActive(false);
    }

    public virtual void Refresh()
    {
    }

    public virtual void DestroyContainer()
    {
        TryUnloadPathKey();
        KillHotwen();
        Destroy(gameObject);
    }

    #endregion

    #region child lookup & creation

    /// <summary>
    /// Finds the child at path under parent and returns its T component; logs and returns null
    /// when the child or the component is missing.
    /// </summary>
    public static T FindChildComponent<T>(Transform parent, string path) where T : Component
    {
        if (parent == null)
        {
            Debug.LogError("FindChildComponent: parent is null (" + path + ")");
            return null;
        }

        Transform child = parent.Find(path);
        if (child == null)
        {
            Debug.LogError("FindChildComponent: " + parent.name + "/" + path + " not found");
            return null;
        }

        if (typeof(T) == typeof(Transform))
        {
            return child as T;
        }

        T component = child.GetComponent<T>();
        if (component == null)
        {
            Debug.LogError("FindChildComponent: " + parent.name + "/" + path + " has no " + typeof(T).Name);
        }
        return component;
    }

    public static T AddInputDelegate<T>(Transform parent, string path, EZInputDelegate inputDelegate) where T : Component
    {
        T control = FindChildComponent<T>(parent, path);
        UIControlBase uiObject = control as UIControlBase;
        if (uiObject != null)
        {
            uiObject.AddInputDelegate(inputDelegate);
        }
        return control;
    }

    public static T SetInputDelegate<T>(Transform parent, string path, EZInputDelegate inputDelegate) where T : Component
    {
        T control = FindChildComponent<T>(parent, path);
        UIControlBase uiObject = control as UIControlBase;
        if (uiObject != null)
        {
            uiObject.SetInputDelegate(inputDelegate);
        }
        return control;
    }

    /// <summary>
    /// Loads the prefab of pathKey, hangs it under parent at position and names it.
    /// </summary>
    public static GameObject CreateChild(Transform parent, int pathKey, string childName, Vector3 position)
    {
        // A key held in a bundle loads its bundle first, as UIContainerBase.Create does for a screen.
        SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadUIAssetBundle(pathKey);
        GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, true) as GameObject;
        if (go == null)
        {
            return null;
        }

        go.name = childName;
        AddChild(parent, go.transform, position);
        return go;
    }

    public static T CreateChild<T>(Transform parent, int pathKey, string childName, Vector3 position) where T : Component
    {
        GameObject go = CreateChild(parent, pathKey, childName, position);
        if (go == null)
        {
            return null;
        }

        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }

        UIContainerRoot root = component as UIContainerRoot;
        if (root != null)
        {
            root._name = childName;
        }
        return component;
    }

    public static void AddChild(Transform parent, Transform child, Vector3 position)
    {
        if (child == null)
        {
            return;
        }

        child.parent = parent;
        child.localPosition = position;
        child.localScale = Vector3.one;
        child.localRotation = Quaternion.identity;
    }

    #endregion

    #region sprites

    /// <summary>
    /// Loads the texture of pathKey (its bundle first) into sprite at width x height and remembers
    /// the key so that TryUnloadPathKey releases it. complete gets whether a texture was loaded; a
    /// key of 0 or below is no picture.
    /// </summary>
    public void ChangeSimpleSprite(SimpleSprite sprite, int pathKey, float width, float height, bool isKeepAspect = false, Action<bool> complete = null, bool isAsync = false)
    {
        if (sprite != null && pathKey > 0)
        {
            SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadUIAssetBundle(pathKey, () => ApplySimpleSprite(sprite, pathKey, width, height, complete));
        }
        else
        {
            ApplySimpleSprite(sprite, pathKey, width, height, complete);
        }
    }

    private void ApplySimpleSprite(SimpleSprite sprite, int pathKey, float width, float height, Action<bool> complete)
    {
        if (sprite == null)
        {
            if (complete != null)
            {
                complete(false);
            }
            return;
        }

        if (_UnloadPathKeySimpleSprite.ContainsKey(sprite))
        {
            ClearSimpleSprite(sprite);
        }

        // Key 0 is a row with no picture.
        Texture texture = pathKey > 0 ? SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, false) as Texture : null;
        bool isValid = texture != null;
        if (isValid)
        {
            SetSpriteTexture(sprite, texture, width, height);
            _UnloadPathKeySimpleSprite.Add(sprite, pathKey);
        }

        if (complete != null)
        {
            complete(isValid);
        }
    }

    public void ClearSimpleSprite(SimpleSprite sprite)
    {
        if (sprite == null)
        {
            return;
        }

        _UnloadPathKeySimpleSprite.Remove(sprite);
        if (sprite.renderer != null && sprite.renderer.material != null)
        {
            sprite.renderer.material.mainTexture = null;
        }
    }

    public static void SetSpriteTexture(SimpleSprite sprite, Texture texture, float width, float height)
    {
        if (sprite == null)
        {
            return;
        }

        if (sprite.renderer != null && sprite.renderer.material != null)
        {
            sprite.renderer.material.mainTexture = texture;
        }
        sprite.SetSize(width, height);
    }

    /// <summary>
    /// Releases every sprite texture and particle that this container loaded by path key.
    /// </summary>
    public void TryUnloadPathKey()
    {
        List<SimpleSprite> sprites = new List<SimpleSprite>(_UnloadPathKeySimpleSprite.Keys);
        for (int i = 0; i < sprites.Count; i++)
        {
            ClearSimpleSprite(sprites[i]);
        }
        _UnloadPathKeySimpleSprite.Clear();

        foreach (UIParticleController particle in _UnloadPathKeyParticle.Keys)
        {
            if (particle != null)
            {
                Destroy(particle.gameObject);
            }
        }
        _UnloadPathKeyParticle.Clear();
    }

    #endregion

    #region sound & actions

    public static OBTARIX.Audio PlayUISound(UIConstants.UISound sound, float volume = 1.0f, bool isRepeat = false)
    {
        return SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play((int)sound, volume, isRepeat);
    }

    /// <summary>
    /// Shrinks the tapped target for a moment and springs it back; complete runs when it is back.
    /// </summary>
    public static void PlayClickAction(Transform target, TweenDelegate.TweenCallback complete = null)
    {
        if (target == null)
        {
            PlayClickAction(null, Vector3.one, Vector3.one, complete);
            return;
        }
        PlayClickAction(target, Vector3.Scale(target.localScale, _clickScale), target.localScale, complete);
    }

    /// <summary>
    /// Sets the target to clickScale and springs it back to the scale it has.
    /// </summary>
    public static void PlayClickAction(Transform target, Vector3 clickScale, TweenDelegate.TweenCallback complete = null)
    {
        PlayClickAction(target, clickScale, target != null ? target.localScale : Vector3.one, complete);
    }

    /// <summary>
    /// Sets the target to clickScale and springs it to originScale.
    /// </summary>
    public static void PlayClickAction(Transform target, Vector3 clickScale, Vector3 originScale, TweenDelegate.TweenCallback complete = null)
    {
        if (target == null)
        {
            if (complete != null)
            {
                complete();
            }
            return;
        }

        target.localScale = clickScale;
        HOTween.To(target, _clickActionTime, new TweenParms()
            .Prop("localScale", originScale)
            .OnComplete(delegate()
            {
                if (complete != null)
                {
                    complete();
                }
            }));
    }

    /// <summary>
    /// Keeps the selected target pulsing until StopClickAction.
    /// </summary>
    public void PlaySelectAction(Transform target)
    {
        if (target == null)
        {
            return;
        }

        StopClickAction(target);
        _clickOriginScales[target] = target.localScale;
        Tweener tweener = HOTween.To(target, _clickActionTime * 5f, new TweenParms()
            .Prop("localScale", Vector3.Scale(target.localScale, _clickScale))
            .Loops(-1, LoopType.Yoyo));
        _hotweenList.Add(tweener);
    }

    public void StopClickAction(Transform target)
    {
        if (target == null)
        {
            return;
        }

        HOTween.Kill(target);
        Vector3 originScale;
        if (_clickOriginScales.TryGetValue(target, out originScale))
        {
            target.localScale = originScale;
            _clickOriginScales.Remove(target);
        }
    }

    public void SetAnchorPosition(UIConstants.Anchor anchor)
    {
        SetAnchorPosition(transform, anchor);
    }

    /// <summary>
    /// Moves target to the screen edge or centre that anchor names, in UI coordinates (origin at
    /// the screen centre, one unit per pixel).
    /// </summary>
    public static void SetAnchorPosition(Transform target, UIConstants.Anchor anchor)
    {
        SetAnchorPosition(target, anchor, null);
    }

    /// <summary>
    /// As above, on the screen of camera (its pixel size); null means the whole screen.
    /// </summary>
    public static void SetAnchorPosition(Transform target, UIConstants.Anchor anchor, Camera camera)
    {
        if (target == null)
        {
            return;
        }

        float halfWidth = (camera != null ? camera.pixelWidth : SingletonGameObjectBase<ClientInfo>.Instance._ScreenWidth) * 0.5f;
        float halfHeight = (camera != null ? camera.pixelHeight : SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight) * 0.5f;
        float x = 0f;
        float y = 0f;
        switch (anchor)
        {
            case UIConstants.Anchor.Upper_Left: x = -halfWidth; y = halfHeight; break;
            case UIConstants.Anchor.Upper_Center: y = halfHeight; break;
            case UIConstants.Anchor.Upper_Right: x = halfWidth; y = halfHeight; break;
            case UIConstants.Anchor.Middle_Left: x = -halfWidth; break;
            case UIConstants.Anchor.Middle_Center: break;
            case UIConstants.Anchor.Middle_Right: x = halfWidth; break;
            case UIConstants.Anchor.Lower_Left: x = -halfWidth; y = -halfHeight; break;
            case UIConstants.Anchor.Lower_Center: y = -halfHeight; break;
            case UIConstants.Anchor.Lower_Right: x = halfWidth; y = -halfHeight; break;
            default: return;
        }

        target.position = new Vector3(x, y, target.position.z);
    }

    public void KillHotwen()
    {
        for (int i = 0; i < _hotweenList.Count; i++)
        {
            if (_hotweenList[i] != null)
            {
                HOTween.Kill(_hotweenList[i]);
            }
        }
        _hotweenList.Clear();
    }

    #endregion
}
