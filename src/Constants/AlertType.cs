namespace Constants
{
    public enum AlertShowType : int
    {
        /// <summary>
        /// Show is 0 and is the default.
        /// </summary>
        Show,
        Hide,
    }

    public enum AlertType : int
    {
        //-해당 타입 UI는 NGUI UI Sort Type을 따름
        None = -10,
        /// <summary>
        /// All (-1) and None (-10) are negative, so they stay clear of the code range.
        /// </summary>
        All = -1,

        /// <summary>
        /// The following members count up from 240110001. For example, RunePageUnlock is 240110023.
        /// Inserting a member in the middle shifts every code after it.
        /// </summary>
        VIPDailyReward = 240110001,             //VIP 데일리 보상
        VIPSpecialReward,                       //VIP 특별 보상
        NewPetBuyable,                          //신규 캐배 구매 가능
        PetLevelupAble,                         //캐배 레벨업 가능
        ItemEvolutionAble,                      //아이템 진화 가능
        LackPotion,                             //포션 부족
        NewSkillLearnAble,                      //신규 스킬 배움 가능
        SkillLevelupAble,                       //스킬 레벨업 가능
        ClearArchievement,                      //업적 달성
        FriendInvite,                           //친구 초대
        NewPost,                                //신규 우편
        FreeGachaBox,                           //무료 가챠 서비스 가능
        OpenColosseum,                          //콜로세움 오픈
        RemainModeInfinityCount,                //모드(무한의탑) 남은 획수
        ItemAlchemyAble,                        //아이템 연금 가능
        ClearDailyMission,                      //일일 미션 달성
        BossRelay,                              //보스 릴레이
        PetEvolution,                           //펫 진화 가능
        SkillEvolution,                         //스킬 진화 가능
        AsyncPVP,                               //AsyncPVP
        DailyDungeon,                           //일일 던전
        RuneComposite,                          //룬 합성
        RuneSlotUnlock,                         //룬 슬롯 해금
        RunePageUnlock,                         //룬 페이지 배정
    }
}
