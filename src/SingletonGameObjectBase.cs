using UnityEngine;

/// <summary>
/// Singleton of a component: the first read of Instance makes a game object named after T that
/// outlives level loads. A component of T added while one already lives is destroyed, so there is
/// never more than one. Subclasses put their set-up in _Awake and _Start, and free themselves
/// through Release.
/// </summary>
public abstract class SingletonGameObjectBase<T> : MonoBehaviour, ISingletonBase where T : Component
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject singletonObject = new GameObject(typeof(T).Name);
                Object.DontDestroyOnLoad(singletonObject);
                // AddComponent runs Awake, which registers the new component as the instance.
                _instance = singletonObject.AddComponent<T>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// True while no instance lives; reading this never makes one.
    /// </summary>
    public static bool IsRelease()
    {
        return _instance == null;
    }

    public static void ReleaseInstance()
    {
        if (_instance != null)
        {
            (_instance as SingletonGameObjectBase<T>).Release();
        }
    }

    protected void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Object.Destroy(this);
            return;
        }
        _instance = this as T;
        _Awake();
    }

    protected void Start()
    {
        if (_instance != this)
        {
            return;
        }
        _Start();
    }

    protected virtual void _Awake()
    {
    }

    protected virtual void _Start()
    {
    }

    /// <summary>
    /// Destroys the instance's game object; the next read of Instance makes a new one.
    /// </summary>
    public virtual void Release()
    {
        if (_instance == this)
        {
            _instance = null;
        }
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// Called only to make the instance exist.
    /// </summary>
    public void DoNothing()
    {
    }
}
