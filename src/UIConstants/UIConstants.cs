namespace UIConstants
{
    /// <summary>
    /// Members rise with stacking order, and None=0 is the default. Comparing or adding to the
    /// values relies on this order.
    /// </summary>
    public enum UILayer
    {
        None,
        World,  // 3D virtual world (hero, monster, map...)
        HUD,    // Hud layer like as Hp bar, Mp bar, Skill button... etc
        Win1,   // UI Popup Level 1: Non Block
        Win2,   // UI Popup Level 1: Block
        Win3,
        Win4,
        Win5,
        Win6,
        Win7,
        Win8,
        Win9,
        Win10,
    }

    /// <summary>
    /// None=0 is the default. Currency values follow listing order, so new kinds belong at the end.
    /// </summary>
    public enum Property { None, HeroCoin, Gem, Gold, Stamina, Gs, Powder, SoulStone, PremiumPowder, StageInstant, AsyncLeagueCoin, SyncCoin }
    /// <summary>
    /// Unlike the other enums, None comes last here (value 9), so default(Anchor) is Upper_Left.
    /// </summary>
    public enum Anchor { Upper_Left, Upper_Center, Upper_Right, Middle_Left, Middle_Center, Middle_Right, Lower_Left, Lower_Center, Lower_Right, None };

    /// <summary>
    /// None=0 is also default(TitleUI).
    /// </summary>
    public enum TitleUI
    {
        None,
        UICommonMode,                               // 모드 선택 팝업 및 Record
        UIGuildManagement,                          // 길드원 관리 UI
        UIChangeGuildInfo,                          // 길드 정보 변경 UI

        /// <summary>
        /// Only the first four members take implicit values 0 to 3. Every other member carries an
        /// explicit id, so listing order does not affect their values.
        /// </summary>
        UIPub = 920205001,                          // 주점 UI
        UIEmployeeInfo = 920205101,                 // 주점 고용한 동료 정보
        UIPostBox = 920262001,                      // 우편함 UI
        UIFriendManagement = 920221001,             // 주민 관리 UI
        UIDecoShop = 920204102,                     // 야시장 UI
        UIPuppetInfo = 920501101,                   // 시그마의 철도 객차 Puppet UI
        UIAchieve = 920227001,                      // 업적달성 UI
        UIQuest = 920229001,                        // 퀘스트 UI
        UIEquipEvolve = 920246001,                  // 진화
        UIEquipLevelUp = 920252001,
        UIPartyWaitRoom = 920228201,
        UIOtherPlayerCharactersInfo = 920268001,    // 타캐릭터 정보 UI
        UISkillRune = 920201002,                    // 스킬룬 팝업 : 던전입장전 스킬세팅.
        UISkillMain = 920250001,                    // 스킬 UI
        UICashShop = 920254001,                     // 캐시상점
        UIRuneCompose = 920266005,                  // 스킬룬 합성
        UIAreaSelect = 920202001,
        UICharacterState = 920248001,
        UIRuneInven = 920266001,                    // 스킬룬 인벤토리
        UIRuneCreateShop = 920266901,
        UIItemOptionChange = 920245001,
        UIStagePrepare = 920202201,
        UIWorldmap = 920202002,
        UIPetInfo = 920259101,
        UIVip = 920264001,                          // VIP 상점
        UIInfinity = 920234001,                     // 다이빙
        UIPvp = 920236001,                          // 결투
        UIBossRelay = 920235001,
        UIModePvpWaitRoom = 920236101,
        UIFriend = 920215001,                       // 친구요청 UI
        UIEquipDecompose = 920209002,
        UIEquipAlchemy = 920209101,
        UIDailyMission = 920227201,                 // 일일 달성현황 UI
        UITodayShop = 920242001,                    // 특선 상품 UI
        UIFoundingGuild = 920275001,                // 길드 창설
        UIGuild = 920275301,                        // 길드
        UIBossRaid = 920278001,                     // 영웅의 전당 보스 레이드
        UIRaidList = 920278601,                     // 영웅의 전당 보스 레이드 리스트
        UIEquipCraft=920278701,                     // 제작
        UIEquipExtract = 920278801,                 // 아이템 추출
        UICostume = 920281001,                      // 의상 변경 UI
        UITrainingAssignment = 920282001,           // 파견 UI
        UIEquipAwaken = 920283001,                  // 아이템 각성
        UIEquipEnchant = 920244001,                 // 아이템 마석 마법
        UIAsyncPvp = 920291001,                     // 비동기 투기장 UI
    }

    /// <summary>
    /// MAX=6 equals the number of grades and can be used as a count or as an upper bound.
    /// </summary>
    public enum eItemGrade
    {
        GRAY = 0,
        GREEN,
        BLUE,
        PURPLE,
        YELLOW,
        RED,
        MAX,
    }

    public enum RewardDirectionState
    {
        FadeIn,
        Wait,
        FadeOut,
        End,
    }

    public enum UISound
    {
        button_arrow = 454500,
        button_basic,
        button_dungeonenter,
        /// <summary>
        /// This explicit value leaves 454503 unused. From here members count up by one, so
        /// button_return=454505 and effect_array=454506.
        /// </summary>
        button_quest = 454504,
        button_return,

        effect_array,
        effect_bad,
        effect_box,
        effect_buff,
        effect_building,
        effect_call,
        effect_caution,
        effect_clear,
        effect_coinbuy,
        effect_count,
        effect_death,
        /// <summary>
        /// effect_death falls on 454516 by implicit numbering, so 454517 is skipped. A member
        /// inserted above this line changes the numbers of the members above it but not of this
        /// one.
        /// </summary>
        effect_end = 454518,
        effect_enter,
        effect_fail,
        /// <summary>
        /// This leaves 454521 unused, and effect_gembuy becomes 454523.
        /// </summary>
        effect_feverstart = 454522,
        effect_gembuy,
        effect_goldbuy,
        effect_good,
        effect_grade,
        effect_ing,
        effect_legend,
        effect_lvup,
        effect_normal,
        effect_potion,
        effect_questcomplete,
        effect_randombox,
        effect_regist,
        effect_result,
        effect_score,
        effect_sell,
        effect_send,
        effect_skill,
        effect_start,
        effect_state,
        effect_success,
        effect_summon,
        effect_warning,
        effect_whisper,
        select_basic,
        select_item,
        select_stage,
        /// <summary>
        /// By implicit numbering select_stage lands on 454548, so this explicit 454549 continues
        /// the sequence without a gap. Adding a member above would make the two collide.
        /// </summary>
        effect_vip = 454549,
        effect_compose,
        effect_revive,
        effect_dungeonroulette,
        effect_dungeonroulette_second,
        effect_intro,
        effect_accept,
        effect_zoneclear,
        effect_chapter,
        effect_bosscall,
        effect_trumpet,
        effect_cardopena,
        effect_cardopenb,
        effect_cardshuffle,
        effect_cardturn,
        effect_disassemble,
        /// <summary>
        /// effect_disassemble is 454564, so 454565 stays unused. effect_skillcritical then skips
        /// 454567.
        /// </summary>
        effect_armorbreak = 454566,
        effect_skillcritical = 454568,
    }
}
