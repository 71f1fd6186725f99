// Stand-in for EZ GUI's UIManager: the one object that routes pointers to controls. It keeps which
// control each pointer is on (a simulated tap holds pointer 0 on its control while it runs) and the
// default font material; it draws nothing. As in EZ GUI, there is one only where a scene or prefab
// holds one: instance is null until a UIManager component exists.
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    private static UIManager _instance;
    private readonly Dictionary<int, IUIObject> _pointerTargets = new Dictionary<int, IUIObject>();
    private Material _defaultFontMaterial;

    public static UIManager instance
    {
        get { return Exists() ? _instance : null; }
    }

    private void Awake()
    {
        _instance = this;
    }

    public static bool Exists()
    {
        if (_instance == null)
        {
            _instance = Object.FindObjectOfType(typeof(UIManager)) as UIManager;
        }
        return _instance != null;
    }

    public Material defaultFontMaterial
    {
        get
        {
            if (_defaultFontMaterial == null)
            {
                _defaultFontMaterial = new Material(Shader.Find("Sprite/Font"));
            }
            return _defaultFontMaterial;
        }
    }

    /// <summary>
    /// Leaves only the given pointer on its control, so no other pointer also acts on one.
    /// </summary>
    public void DetargetAllExcept(int pointerId)
    {
        foreach (int id in new List<int>(_pointerTargets.Keys))
        {
            if (id != pointerId)
            {
                _pointerTargets.Remove(id);
            }
        }
    }

    public bool DidAnyPointerHitUI()
    {
        return _pointerTargets.Count > 0;
    }

    public bool DidPointerHitUI(int pointerId)
    {
        return _pointerTargets.ContainsKey(pointerId);
    }

    internal void PointerDown(int pointerId, IUIObject target)
    {
        _pointerTargets[pointerId] = target;
    }

    internal void PointerUp(int pointerId)
    {
        _pointerTargets.Remove(pointerId);
    }
}
