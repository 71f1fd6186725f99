namespace BuildingConstants
{
    /// <summary>
    /// 건물 배치 방향.
    /// </summary>
    public enum BuildingDirection
    {
        /// <summary>
        /// Right is 0 and Down is 1. None is 2, not 0, so the default value means Right.
        /// </summary>
        Right = 0,  // 오른쪽
        Down,       // 아래
        None,
    }

    /// 유일건물코드 (UniqueBuildingCode)
    /// 건물 및 시전 관련 유일 코드입니다.
    public enum UniqueBuildingCode
    {
        /// <summary>
        /// 200100001 	포탈 (Portal)
        /// </summary>
        Portal = 200100001,
        /// <summary>
        /// 200100002 	저장고 (Storage)
        /// </summary>
        Storage = 200100002,
        /// <summary>
        /// 200100003 	용병 (Mercenary)
        /// </summary>
        Mercenary = 200100003,
        /// <summary>
        /// 200100004 	주점(Pub)
        /// </summary>
        Pub = 200100004,
        /// <summary>
        /// 200100005 	우편소(Post Office)
        /// </summary>
        PostOffice = 200100005,
        /// <summary>
        /// 200100006 	보석상(JewalryShop)
        /// </summary>
        JewalryShop = 200100006,
        /// <summary>
        /// 200100007 	대장간(Blacksmith)
        /// </summary>
        Blacksmith = 200100007,
        /// <summary>
        /// 200100008 	시장(Blackmarket)
        /// </summary>
        Blackmarket = 200100008,
        /// <summary>
        /// 200100009 	경매장(AucionHouse)
        /// </summary>
        AucionHouse = 200100009,
        /// <summary>
        /// 200100010 	성당(Chirch)
        /// </summary>
        Chirch = 200100010,
        /// <summary>
        /// Codes 200100012 to 200100014 have no member. Colosseum jumps to 200100015.
        /// </summary>
        PetShop = 200100011,
        Colosseum = 200100015
    }
}/// end of namespace BuildingConstants
