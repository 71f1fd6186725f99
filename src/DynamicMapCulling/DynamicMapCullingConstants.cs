namespace DynamicMapCulling
{
    //적용 타입
    public enum CullingType
    {
        /// <summary>
        /// Both is 0, the default. It is not Prop | Monster, which would be 3.
        /// </summary>
        Prop = 1, Monster = 2, Both = 0
    }

    /// <summary>
    /// First is 0, the default.
    /// </summary>
    public enum MapType
    {
        /// <summary>
        /// 최초 마을
        /// </summary>
        First,
        /// <summary>
        /// 나머지 마을 
        /// </summary>
        Other
    }
}
