namespace Constants
{
    /// <summary>
    /// Tags a loaded instance is given: the cached ones go back to OBTARIX.Assets' cache when
    /// destroyed, the others are destroyed.
    /// </summary>
    public static class ResourceLoadType
    {
        public const string AssetBundleCacheAutoDelete = "AssetBundleCacheAutoDelete";
        public const string AssetBundleNoCache = "AssetBundleNoCache";
    }
}
