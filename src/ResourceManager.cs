using UnityEngine;

/// <summary>
/// Loads resources by path key - from Resources when ResourcePathManager lists the key, else from
/// its loaded asset bundle - instantiates prefabs, keeps tagged instances in OBTARIX.Assets' cache
/// for reuse, and loads levels.
/// </summary>
public class ResourceManager : SingletonGameObjectBase<ResourceManager>
{
    private const string _cacheAutoDeleteTag = "AssetBundleCacheAutoDelete";
    private const string _cacheNoDeleteTag = "AssetBundleCacheNoDelete";
    private const string _untaggedTag = "Untagged";

    /// <summary>
    /// Cube map of the toon shader that hero and monster materials take; null until set.
    /// </summary>
    public Texture _ToonCubeMap;

    private static bool IsCacheTag(string tag)
    {
        return tag == _cacheAutoDeleteTag || tag == _cacheNoDeleteTag;
    }

    /// <summary>
    /// Returns the resource of the key. A prefab is instantiated when isInstantiate is set; a
    /// tagged instance carries the tag and the key as its name, and with a cache tag an instance
    /// waiting in the cache is handed out again instead of a new one. Null when nothing loads.
    /// </summary>
    public Object LoadResource(int pathKey, string tag = null, bool isInstantiate = true)
    {
        if (isInstantiate && IsCacheTag(tag))
        {
            GameObject cached = TakeCachedGameObject(pathKey);
            if (cached != null)
            {
                return cached;
            }
        }

        Object original = null;
        string path = SingletonGameObjectBase<ResourcePathManager>.Instance.Transition(pathKey);
        if (path != null)
        {
            original = Resources.Load(path);
        }
        else
        {
            OBTARIX.AssetBundleData data = SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.GetAssetBundle(pathKey);
            if (data != null)
            {
                original = data._ob;
            }
        }

        if (original == null)
        {
            Debug.LogError("LoadResource failed : " + pathKey);
            return null;
        }

        GameObject prefab = original as GameObject;
        if (prefab == null || isInstantiate == false)
        {
            return original;
        }

        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (tag != null)
        {
            go.tag = tag;
            go.name = pathKey.ToString();
        }
        return go;
    }

    private GameObject TakeCachedGameObject(int pathKey)
    {
        var cache = SingletonGameObjectBase<OBTARIX.Assets>.Instance._cacheGameObjects;
        if (!cache.Contains(pathKey))
        {
            return null;
        }

        var list = cache[pathKey];
        for (int i = list.Count - 1; i >= 0; i--)
        {
            var info = (OBTARIX.Assets.GameObjectInfo)list[i];
            if (info._GameObject != null && info._GameObject.activeSelf == false)
            {
                cache.Delete(pathKey, info);
                info._GameObject.SetActive(true);
                return info._GameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// Destroys the object after delay seconds. An instance tagged for the cache goes back to
    /// OBTARIX.Assets' cache instead, when the cache takes it.
    /// </summary>
    public void DestroyObject(Object obj, float delay = 0f)
    {
        if (obj == null)
        {
            return;
        }

        GameObject go = obj as GameObject;
        if (go != null && IsCacheTag(go.tag))
        {
            // A delayed object is always taken; it enters the cache when the delay runs out.
            if (delay > 0f)
            {
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.CachingGameObject(go, delay);
                return;
            }
            if (SingletonGameObjectBase<OBTARIX.Assets>.Instance.CachingGameObject(go, 0f))
            {
                return;
            }
        }

        Object.Destroy(obj, delay);
    }

    /// <summary>
    /// Takes the cache tags off the object and all its children, so that they are destroyed with
    /// it instead of being cached.
    /// </summary>
    public void ClearTag(Transform root)
    {
        if (root == null)
        {
            return;
        }

        root.gameObject.tag = _untaggedTag;
        for (int i = 0; i < root.childCount; i++)
        {
            ClearTag(root.GetChild(i));
        }
    }

    public AsyncOperation LoadLevelAsync(string levelName)
    {
        return Application.LoadLevelAsync(levelName);
    }

    public void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
