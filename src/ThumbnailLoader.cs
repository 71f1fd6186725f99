using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads the event and shop thumbnails that the tables name by URL and keeps each texture by
/// its path, so that a path is fetched once. The callback of LoadThumbnail runs when the load has
/// ended, whether or not it brought a texture; callers then ask IsExistThumbnail.
/// </summary>
public class ThumbnailLoader : SingletonGameObjectBase<ThumbnailLoader>
{
    private Dictionary<string, Texture2D> _thumbnails = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Callbacks waiting for a path whose download is running.
    /// </summary>
    private Dictionary<string, List<System.Action>> _loadingCallbacks = new Dictionary<string, List<System.Action>>();

    public void LoadThumbnail(string path, System.Action callback)
    {
        if (string.IsNullOrEmpty(path) || IsExistThumbnail(path))
        {
            if (callback != null)
            {
                callback();
            }
            return;
        }

        List<System.Action> callbacks;
        if (_loadingCallbacks.TryGetValue(path, out callbacks))
        {
            callbacks.Add(callback);
            return;
        }

        callbacks = new List<System.Action>();
        callbacks.Add(callback);
        _loadingCallbacks.Add(path, callbacks);
        StartCoroutine(Download(path));
    }

    private IEnumerator Download(string path)
    {
        WWW www = new WWW(path);
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            _thumbnails[path] = www.texture;
        }
        else
        {
            Debug.LogError("thumbnail load failed : " + path + " " + www.error);
        }
        www.Dispose();

        List<System.Action> callbacks = _loadingCallbacks[path];
        _loadingCallbacks.Remove(path);
        for (int i = 0; i < callbacks.Count; i++)
        {
            if (callbacks[i] != null)
            {
                callbacks[i]();
            }
        }
    }

    public bool IsExistThumbnail(string path)
    {
        return !string.IsNullOrEmpty(path) && _thumbnails.ContainsKey(path) && _thumbnails[path] != null;
    }

    /// <summary>
    /// The texture of the path, or null when it was not loaded.
    /// </summary>
    public Texture2D GetThumbnail(string path)
    {
        Texture2D texture;
        if (string.IsNullOrEmpty(path) || !_thumbnails.TryGetValue(path, out texture))
        {
            return null;
        }
        return texture;
    }
}
