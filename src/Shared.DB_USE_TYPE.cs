namespace Shared
{
    /// <summary>
    /// A table row's use_able flag: whether the row is in use.
    /// </summary>
    public enum DB_USE_TYPE
    {
        USE_NO = 0,
        USE_OK = 1,
    }
}
