/// <summary>
/// Singleton of a plain class: the instance is made on the first read of Instance, through the
/// class's own parameterless constructor even when that one is private, and dropped by
/// ReleaseInstance, so the next read makes a fresh one.
/// </summary>
public class SingletonBase<T> where T : class
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (T)System.Activator.CreateInstance(typeof(T), true);
            }
            return _instance;
        }
    }

    public static void ReleaseInstance()
    {
        _instance = null;
    }

    /// <summary>
    /// Called only to make the instance exist.
    /// </summary>
    public void DoNothing()
    {
    }
}
