using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the views of scroll-list slots that went off screen, by key (the slot's type name), so
/// that the next slot of the kind takes one instead of loading a new prefab. Pooled views wait
/// inactive under the manager's object and go with it when the scene releases the pool.
/// </summary>
public class PrefabPoolManager : SingletonGameObjectBase<PrefabPoolManager>
{
    private Dictionary<string, Stack<Component>> _pool = new Dictionary<string, Stack<Component>>();

    public void AddPrefab(string key, Component prefab)
    {
        if (prefab == null)
        {
            return;
        }

        Stack<Component> stack;
        if (!_pool.TryGetValue(key, out stack))
        {
            stack = new Stack<Component>();
            _pool.Add(key, stack);
        }

        prefab.gameObject.SetActive(false);
        prefab.transform.parent = transform;
        stack.Push(prefab);
    }

    /// <summary>
    /// A pooled view of the key, taken out of the pool; null when none waits.
    /// </summary>
    public Component GetResource(string key)
    {
        Stack<Component> stack;
        if (!_pool.TryGetValue(key, out stack))
        {
            return null;
        }

        while (stack.Count > 0)
        {
            Component prefab = stack.Pop();
            if (prefab != null)
            {
                prefab.transform.parent = null;
                return prefab;
            }
        }
        return null;
    }
}
