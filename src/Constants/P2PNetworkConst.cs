namespace Constants
{
    /// <summary>
    /// The ping (ms) up to which each frame of the connection mark shows: the first frame whose
    /// limit the ping stays within is shown.
    /// </summary>
    public static class P2PNetworkConst
    {
        public static readonly int[] _NetworkAnim = new int[] { 100, 300, 600 };
    }
}
