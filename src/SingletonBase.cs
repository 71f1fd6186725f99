/// <summary>
/// Singleton of a plain class: the instance is made on the first read of Instance and dropped by
/// ReleaseInstance, so the next read makes a fresh one.
/// </summary>
public class SingletonBase<T> where T : class, new()
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new T();
            }
            return _instance;
        }
    }

    public static void ReleaseInstance()
    {
        _instance = null;
    }
}
