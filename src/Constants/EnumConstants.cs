using UnityEngine;

namespace Constants
{
    /// <summary>
    /// The values 0 to 5 are passed as plain ints, so renumbering a member changes what it means.
    /// </summary>
    public enum ModeType
    {
        all = 0,
        pvp_async = 1,
        pvp_sync = 2,
        pvp = 3,
        infinity = 4,
        relay = 5,
    }

    //스테이지 이벤트
    public enum StageEventState
    {
        Event = 0,
        ZoneClear,
        StageClear,
        StageFail
    }

    //카메라가 흔들림( ShakeCameraMode )
    public enum ShakeCameraMode
    {
        None = 0,
        VeryWeak2,
        VeryWeak,
        Weak,
        Strong
    }

    public enum ModeUIType
    {
        ModeInfinity,
        ModeBossRelay,
    }

    /// <summary>
    /// Each damage-over-time kind takes its own bit so kinds can be OR-ed together. All = 0xFFFFFFF
    /// sets the low 28 bits, which covers all three kinds and any added below bit 28.
    /// </summary>
    public enum DotDamagelType
    {
        None = 0,
        FireDot = 1 << 0,
        Poison = 1 << 1,
        Bleeding = 1 << 2,
        All = 0xFFFFFFF,
    }

    public enum ControlType
    {
        Custom,
        AI,
    }

    /// <summary>
    /// A default instance has _isIntersect false and _crossPoint at Vector3.zero.
    /// </summary>
    public struct IntersectInfo
    {
        public bool _isIntersect;
        public Vector3 _crossPoint;      
    }

    //영웅 클래스
    public enum HeroClass
    {
        /// <summary>
        /// Zero-based, so Count is 4, the number of classes, and can size per-class arrays. New
        /// classes go before Count.
        /// </summary>
        Knight = 0,
        Archer,
        Wizard,
        Hammerlin,
        Count
    }

    //영웅 클래스 코드
    public enum HeroClassCode
    {
        None = 0,
        Knight = 300000001,
        Archer,
        Wizard,
        Hammerlin,
    }

    /// <summary>
    /// Count is 3, one per costume part.
    /// </summary>
    public enum HeroCostumePartsType
    {
        Weapon = 0,
        Head,
        Body,
        Count
    }

    /// <summary>
    /// Values are fixed explicitly. Count follows FishRod, so it is 8.
    /// </summary>
    public enum HeroPartsModelType
    {
        Body = 0,
        Head= 1,
        RightWeapon = 2,
        LeftWeapon = 3,
        RightWeaponEffect = 4,
        LeftWeaponEffect = 5,
        VipEffect = 6,
        FishRod = 7,
        Count
    }

    //씬컨트롤 상태
    public enum StageState
    {
        Ready = 0,//준비
        Start,//시작
        Play,//재생중
        End,//끝
        Complete,//스테이지클리어
        Fail,//실패
        Direction//연출
    }

    /// <summary>
    /// Complete and Fail are pinned to 0 and 1.
    /// </summary>
    public enum StageQualificationType : int
    {
        Complete = 0,
        Fail = 1
    };    

    //스테이지 몬스터 타입
    public enum MonsterSortType
    {
        /// <summary>
        /// Implicit numbering gives Elite 2, SubBoss 3 and Boss 4. None is the default 0.
        /// </summary>
        None = 0, Normal = 1, Elite, SubBoss, Boss, 
    }

    //마을 모드상태
    public enum VillageModeState
    {
        None = 0,                   //아무것도 아님
        Active,                     //기본 상태 
        ConstructBuilding,          //설치 모드 진입
        EditBuilding,               //설치 후 편집
        BuildingEntrance,           //건물 입장 UI
        StatueInterection,          //동상 인터랙션 UI
        FullScreenUI,               //FULL UI 상태
        UpgradeBuilding,            //건물 업글 UI
        OtherVillage,               //타 마을 방문 UI
        QuickMove                   //퀵 이동 UI
    }

    //장비 스킬 ( 우선순위가 높을 수록 위에 배치 )
    public enum SetItemActiveSkill
    {
        None,
        AreaSmash,
        AreaSuperSmash,
        Shield,
        Drain,
        Pegasus,
        ShockWave,
        Tornado,
        PurpleWorm,        
        Lich
    }

    //스킬 타입
    public enum SkillType
    {
        None = 0,
        Normal,
        SetItemActive,
        Passive
    }

    //아이템 정렬 타입
    public enum ItemSortType
    {
        /// <summary>
        /// Consumable takes 4 implicitly. No member is 0, so default(ItemSortType) names no sort.
        /// </summary>
        Equip = 1,
        Material = 2,
        ItemPiece = 3,
        Consumable,
    }

    /// <summary>
    /// MAX is 10, the count of parts, for sizing per-part arrays.
    /// </summary>
    public enum ItemDropSortParts
    {
        weapon = 0,
        subweapon,
        helmet,
        armor,
        gloves,
        shoes,
        ring,
        earring,   
        necklace,  
        medal,  
        MAX
    }

    /// <summary>
    /// MAX is 5, the count of grades.
    /// </summary>
    public enum ItemDropSortGrade
    {
        common = 0,
        rare,
        ancient,
        legendary,
        set,
        MAX
    }

    public enum DropItemState
    {
        Up = 0,
        Down = 1,
        Wait = 2,
        Direction = 3
    }

    /// <summary>
    /// None is -1, so default(DetailState) is Start, not None.
    /// </summary>
    public enum DetailState
    {
        None = -1,
        Start = 0,
        Loop = 1,
        End = 2
    }

    /// <summary>
    /// Max is 2, the number of powder kinds.
    /// </summary>
    public enum Powder
    {
        Normal = 0,
        Premium = 1,
        Max,
    }

    //퀘스트 정렬 타입
    public enum QuestSortType
    {
        Tutorial = 0,
        Hero,
        Sub,
        Chapter
    }

    /// <summary>
    /// End is 9 and closes the reward list. New reward types go before it.
    /// </summary>
    public enum StageRankRewardType
    {
        None = 0,
        Gem,
        Big_Gem,
        Gold,
        Big_Gold,
        HeroCoin, //황금 증표
        Powder,//파우더
        HpPotion,
        MpPotion,
        End
    }

    //Item 등급
    public enum ItemGrade
    {
        /// <summary>
        /// GREEN is 1 through RED at 5. NONE is 0 and the default.
        /// </summary>
        NONE = 0, GREEN, BLUE, PURPLE, GOLD, RED
    }

    /// <summary>
    /// The only member holds the constant 9999. Read it through an int cast.
    /// </summary>
    public enum MythReinforceInfo
    {
        MaxCount = 9999
    }

    public enum ItemPotionIndex
    {
        Hp = 1,
        Mp = 2,
    }

    public enum ItemScriptType
    {
        EquipmentItem = 0,
        MaterialItem = 1,
        HpPotion = 2,
        MpPotion = 3,
        RandomBoxBlackMarket = 4,
        RandomBoxHeroCoin = 5,
        StaminaPotion = 6,
    }

    public enum ItemStaminaIndex
    {
        StaminaTwenty = 1,
        StaminaFifty = 2,
    }

    /// <summary>
    /// B is 1 through SSS at 5. MAX is 6.
    /// </summary>
    public enum eItemRank
    {
        NONE = 0, B, A, S, SS, SSS, MAX
    }

    /// <summary>
    /// One bit per force group so groups combine as a mask. All = (1 &lt;&lt; 16) - 1 = 65535
    /// covers bits 0 to 15.
    /// </summary>
    public enum ForceGroupType
    {
        None = 0,
        Player = 1 << 0,
        Npc = 1 << 1,
        Monster = 1 << 2,
        Object = 1 << 3,
        Pet = 1 << 4,
        Puppet = 1 << 5,
        DefenseObject = 1 << 6,
        Boss = 1 << 7,
        All = (1 << 16) - 1,
    }

    /// <summary>
    /// Members are column positions counted from 0 in declaration order. Inserting or moving one
    /// shifts every later index.
    /// </summary>
    public enum StageColum
    {
        name_code = 0,
        description_code,
        main_mission_ment_code,
        area_code,
        before_stage_code,
        next_stage_code,
        next_stage2_code,
        sort_type,
        stage_type,
        clear_type,
        party_able,
        recommend_cha_level,
        recommend_hs,
        need_cha_level,
        need_stamina,
        need_enter_stamina,
        stage_buff1_code,
        stage_buff1_price_gem,
        stage_buff2_code,
        stage_buff2_price_gem,
        rebirth1_price_gem,
        rebirth2_price_gem,
        rebirth3_price_gem,
        rebirth_able_count,
        stage_mission1_description,
        stage_mission1_code,
        stage_mission1_value,
        stage_mission2_description,
        stage_mission2_code,
        stage_mission2_value,
        stage_mission3_description,
        stage_mission3_code,
        stage_mission3_value,
        regular_monster_count,
        subboss_monster_count,
        boss_monster_count,
        monster_drop_count_min,
        monster_drop_count_max,
        monster_stage_reward_code,
        subboss_drop_count_min,
        subboss_drop_count_max,
        subboss_stage_reward_code,
        boss_drop_count_min,
        boss_drop_count_max,
        boss_stage_reward_code,
        treasurebox1_gold_min,
        treasurebox1_gold_max,
        treasurebox2_gold_min,
        treasurebox2_gold_max,
        clear_gold,
        clear_xp,
        clear_paragon_xp,
        clear_stage_reward1_code,
        clear_stage_reward2_code,
        clear_stage_reward3_code,
        clear_stage_reward4_code,
        stage_replay_reward_code,
        monster_level,
        elite_monster_rate,
        elite_monster1_code,
        elite_monster2_code,
        elite_monster3_code,
        zone_revive_rate,
        icon_monster_code,
        scene_key,
        prefab_key,
        bgm_key,
        background_key,
        scene_name,
        bgm_1
    }

    /// <summary>
    /// Column positions counted from 0. Order must match the quest table's columns.
    /// </summary>
    public enum QuestColum
    {
        name_code = 0,
        description_code,
        showui,
        quest_owner,
        need_Lv,
        sort_type,
        delete_character,
        give_npc_code,
        give_script_code,
        direct_move,
        complete_scene,
        confirm_npc_code,
        confirm_script_code,
        help_npc_code,
        help_npc_popup_ment,
        help_npc_bubble_ment,
        transform_x,
        transform_y,
        transform_z,
        rotation_y,
        operator_type,
        party_able,
        auto_give,
        quest_complete_type_1,
        quest_term_code_1,
        first_complete_code_1,
        second_complete_code_1,
        get_item_rate_1,
        complete_value_1,
        quest_complete_type_2,
        quest_term_code_2,
        first_complete_code_2,
        second_complete_code_2,
        get_item_rate_2,
        complete_value_2,
        quest_complete_type_3,
        quest_term_code_3,
        first_complete_code_3,
        second_complete_code_3,
        get_item_rate_3,
        complete_value_3,
        get_xp,
        get_gem,
        get_gold,
        get_coin,
        get_item_count,
        get_item,
        get_item_knight,
        get_item_archer,
        get_item_wizard,
        get_item_hammerlin,
        next_quest_1,
        next_quest_2,
        next_quest_3,
        next_quest_4,
        npc_icon,
        prefab_key
    }

    /// <summary>
    /// Column positions counted from 0. End follows the last column, so it equals the column count.
    /// </summary>
    public enum SkillColum
    {
        name_code = 0,
        description_code,
        skill_ment_code,
        next_skill_code,
        need_cha_class_code,
        skill_type,
        skill_number,
        need_cha_level,
        price_gold,
        effect_level,
        evolve_max,
        need_skill_level,
        evolve_price_gold,
        evolve_material_item1_code,
        evolve_material_item1_count,
        evolve_material_item2_code,
        evolve_material_item2_count,
        evolve_material_item3_code,
        evolve_material_item3_count,
        evolve_material_item4_code,
        evolve_material_item4_count,
        evolve_material_item5_code,
        evolve_material_item5_count,
        need_mp_value,
        need_mp_value2,
        need_mp_value3,
        cooltime_value,
        cooltime_value2,
        cooltime_value3,
        option_rate,
        sametime,
        ai_skill,
        unbeatable,
        skill_critical_rate,
        recovery_type,
        recovery_value,
        redirect_angle,
        redirect_scope,
        res_atk,
        down_value,
        oust_dis,
        oust_time,
        obj_break_power,
        proj_type,
        proj_lifecount,
        proj_lifetype,
        proj_lifevalue,
        proj_tic,
        proj_spd,
        buff1_code,
        buff1_time,
        buff1_tictime,
        buff1_type,
        buff1_value,
        buff1_value2,
        buff1_value3,
        buff1_reach,
        buff1_area_type,
        buff1_angle,
        buff1_scope,
        buff1_target,
        buff1_formula,
        buff1_formula2,
        buff1_formula3,
        buff2_code,
        buff2_time,
        buff2_tictime,
        buff2_type,
        buff2_value,
        buff2_value2,
        buff2_value3,
        buff2_reach,
        buff2_area_type,
        buff2_angle,
        buff2_scope,
        buff2_target,
        buff2_formula,
        buff2_formula2,
        buff2_formula3,
        passive_code,
        icon_img_key,
        End,
    }

    /// <summary>
    /// MaxHp through AddConstAttack run 1 to 16 implicitly. 17 is left unassigned, and
    /// AddPerDamDecrease restarts at 18 with the rest following from 19.
    /// </summary>
    public enum ObjectStatType
    {
        None = 0,
        MaxHp = 1,
        MaxMp,
        NotifySight,
        AttackSpeed,
        CriProbability,
        MinNormalAtk,
        MaxNormalAtk,
        NormalDefense,
        WalkSpeed,
        RunSpeed,
        ReturnDistance,
        CurrentHp,
        CurrentMp,
        CriticalAttack,
        SkillAttack,
        AddConstAttack,
        AddPerDamDecrease = 18,
        FindItemProbability,
        RootingItemRange,
        ExpRewardBonus,
        GoldRewardBonus,
        FeverModeHoldingtime,
        SkillCoolTime,
        SkillMpCost,
        MpRecoveryAmount,
        ExpRewardBonus_Fishing,
        TakeDamageUp
    }

    /// <summary>
    /// None is -1, so default(ObjectStatValueType) is Original.
    /// </summary>
    public enum ObjectStatValueType
    {
        None = -1,
        Original = 0,
        Constant,
        Percent
    }

    //물체 타입
    public enum ObjectType
    {
        /// <summary>
        /// One bit per object kind so kinds combine as a mask. Other takes bit 15, and All = 65535
        /// covers bits 0 to 15.
        /// </summary>
        Undefined = 0,
        Actor = 1 << 0,
        Projectile = 1 << 1,
        Trap = 1 << 2,
        StageObject = 1 << 3,
        Building = 1 << 4,
        
        Other = 1 << 15,
        All = (1 << 16) - 1,
    }

    //물체 상태 타입
    public enum ObjectState
    {
        /// <summary>
        /// Members without a value continue from the one before. Several members below are pinned
        /// to fill gaps, so a new state needs a number not yet used, at most Last.
        /// </summary>
        None = -1, //상태가 없음
        CommonStart = 0, //[공용]시작 상태(변신)
        CommonMove,//[공용]이동 상태
        CommonEnd,//[공용]끝나기 상태(소멸)
        CommonIdle,//[공용]기본 상태
        CommonDamaged,//[공용]피격 상태
        CommonDie,//[공용]죽음 상태
        CommonAttack,//[공용]공격 할 떄
        CommonAttackDelay,//[공용]공격 딜레이
        CommonReadyOrder,//[공용]추가 데이터 요청 및 대기

        BuildingDummy,
        BuildingConstruction,
        BuildingActive,
        BuildingUpgrading,

        //몬스터, NPC, 플레이어 타입 상태
        ActorIdle,//기본 상태
        ActorRun,//달리기
        ActorChase,//추적
        ActorPatrol,//정찰( 순찰 )
        ActorAttack,//공격
        ActorAttackDelay,//공격 딜레이
        ActorAttackAfterIdle,//공격 후 대기
        ActorSkillAction,//스킬 시전
        ActorSkillAction2,//스킬 시전
        ActorSkillAction3,//스킬 시전
        ActorSkillAction4,//스킬 시전
        ActorDamaged,//피격
        ActorDamageRecovery,//피격 후 상태
        ActorDirection,//돌아볼 때( 회이광 )
        ActorNextAttackThink,//다음 공격 생각...
        ActorNextActionThink,//다음 행동 생각
        ActorReturnPosition,//귀소 중
        ActorPrepareCombat,//전투 정비 중
        ActorMoveToPosition,//이동 중( 특정 위치로 가는 경로에 있음 )
        ActorMoveToAttack,//이동 중( 공격을 하기위해서 적한테 Move 하는 스킬)
        ActorMoveToTarget,//이동 중( 어떠한 은닉 생물을 찾아 가는 상태 )
        ActorFollowMove,//추종 이동
        ActorRotateToTarget,//회전 중
        ActorDie,//죽음
        ActorStun,//기절
        ActorSleep,//수면
        ActorKnockBack,//넉백
        ActorFear,//공포
        ActorStone,//석화
        ActorWinpose,//승리 상태
        ActorBossIntro,//보스 출현 연출
        ActorEndGame,//게임 종료
        ActorSkillAction0,//스킬 a에 ox로 On Off적용
        ActorStart,
        ActorWantToTalk,//말걸고 싶을 때
        ActorLevelUp,//레벨업
        ActorTalking,//접속 사용자와 말할 때
        ActorRunAway,//도주
        ActorMagnet,//자석 ( 몬스터가 플레이어 쪽으로 잡아당김
        ActorRunAttack,//달리던 상태에서 공격
        ActorKnockBackAttack,//넉백
        ActorFrozen,//빙결
        ActorReadyOrder,//추가 데이터 요청 및 대기
        ActorBossDirection,//보스몬스터 시작
        ActorResurrection,//부활
        ActorRest,//휴식
        ActorSkillAction5,//스킬 시전
        ActorSkillAction6,//스킬 시전
        ActorSkillAction7,//스킬 시전
        ActorDetourChase,//이동우회
        PetStart,//펫 시작
        PetActive,//펫 액티브
        PetEnd,//펫 종료
        CompleteQuest,//퀘스트 완료

        //오토 RPG Player Character Type
        AutoPlayerIdle,//기본 상태
        AutoPlayerAttack,//평누 공격
        AutoPlayerAttackDelay,//공격 딜레이
        AutoPlayerAttackAfterIdle,//공격 후 대기
        AutoPlayerSkillAction,//스킬 시전
        AutoPlayerDamaged,//피격
        AutoPlayerDirection,//돌아볼 때( 회이광 )
        AutoPlayerMoveToPosition,//이동 중( 특정 위치로 가는 경로에 있음 )
        AutoPlayerMoveToTarget,//이동 중( 어떠한 은닉 생물을 찾아 가는 상태 )
        AutoPlayerMoveToWayPoint,//포탈사용 이동 중
        AutoPlayerMoveToItem,//아이템을 인식으로 해서 주으러 가는 중
        AutoPlayerMoveToAttack,//공격 위치로 가는 중
        AutoPlayerDie,//죽음
        AutoPlayerStun,//기절
        AutoPlayerSleep,//수면
        AutoPlayerKnockback,//넉백
        /// <summary>
        /// After the pin to 117, AutoPlayerFear restarts at 83. The following members run 84 to 91,
        /// up to AutoPlayerResurrection.
        /// </summary>
        AutoPlayerKnockbackAttack = 117,//넉백 어택
        AutoPlayerFear = 83,//공포
        AutoPlayerStone,//석화
        AutoPlayerEndGame,//게임 종료
        AutoPlayerMagnet,//자석 ( 몬스터가 플레이어 쪽으로 잡아당김
        AutoPlayerNextActionThink,//다음 행동 생각
        AutoPlayerMoveToPath,//패스파인딩을 통한 이동
        AutoPlayerWait,//대기
        AutoPlayerFrozen,//빙결
        AutoPlayerResurrection,//부활
        /// <summary>
        /// Pinned to 122, the first number not taken by another state.
        /// </summary>
        AutoPlayerDetour = 122,//동상 우회

        //스테이지 오브젝트 스테이트
        StageObjectIdle = 92,//기본 상태
        StageObjectStart = 121,//시작 상태
        StageObjectOpen = 93,//열림
        StageObjectClose,//닫힘
        StageObjectDestroy,//파괴
        StageObjectAttack,//공격할 때
        StageObjectHide,//숨겨져 있을 때
        StageObjectOpenWait,//열릴 때 딜레이 시간 까지 대기
        StageObjectDamaged,//피격
        StageObjectSpecialAction = 118,//스페셜 연출

        //연출 상태, 만약 이 유닛의 타입이 actor 혹은 autoplayer 이면 등록된 direction 동작을 수행
        Direction1 = 100,
        Direction2,
        Direction3,
        Direction4,
        Direction5,
        Direction6,
        Direction7,
        Direction8,
        Direction9,
        Direction10,

        /// <summary>
        /// Continues from Direction10, so these run 110 to 116. ActorFuryStart then jumps to 119
        /// and ActorArmorBreak takes 120.
        /// </summary>
        ActorSkillAction8,//스킬 시전
        ActorAwakeFromStone,//석화에서 깨어나는 중
        ActorFish,//낚시 중
        ActorSkillDelay,//스킬 딜레이
        ActorHold,//스턴 대신하는 대기상태
        ActorSpecialAction,//스페셜 연출 상태
        ActorActionComplete,//소환 몬스터 액션 끝났을 시
        ActorFuryStart = 119,//분노 시전 연출
        ActorArmorBreak,//아머 브레이크 연출

        /// <summary>
        /// 123 is one above the highest state, 122 for AutoPlayerDetour.
        /// </summary>
        Last = 123
    }

    /// <summary>
    /// Grouped by hundreds: 1 to 7 closed by BuffMax (8), 101 to 103, then 201 to 206 and 208 to
    /// 211. 207 is unassigned.
    /// </summary>
    public enum ConsumableType
    {
        NotUsed = 0,
        StaminaCharge,
        LoudSpeaker,
        PlayerNameChange,
        NormalRods,
        IronRods,
        GoldRods,
        Buff,
        BuffMax,
        HealthRecovery = 101,
        ManaRecovery,
        FishingBait,
        EnchantStone = 201,
        EnchantProtect,
        EnchantAssist,
        EquipDisassemble,
        EquipTransfer,
        EquipOptionChange,
        PetExpPotion = 208,
        RuneDesignAdvancement,
        RuneDesignOption,
        RuneDesignShape,
    }

    /// <summary>
    /// Weapon is 120000001 and implicit numbering runs to Medal at 120000010. 0 and 1 are
    /// locations, not slots.
    /// </summary>
    public enum EquipmentParts
    {
        VillageStorage = 0,
        Unequip = 1,
        Weapon = 120000001,
        SubWeapon,
        Helmet,
        Armor,
        Gloves,
        Shoes,
        Ring,
        EarRing,
        Necklace,
        Medal,
    }

    public enum FishState
    {
        Ready = 0,
        Start,
        Loop,
        End
    }

    public enum InterectionEventType
    {
        OnStart = 0,
        OnKeep,
        OffStart,
        OffKeep,
        Action
    }

    public enum InterectionType
    {
        None = 0,
        TalkToQuest,
        Touch,
        EnterBuilding,
        EnterStatue
    }

    public enum KnightCheckSkill
    {
        /// <summary>
        /// The four levels are 321105001 to 321105004 in order.
        /// </summary>
        PullingHowl_1 = 321105001,
        PullingHowl_2,
        PullingHowl_3,
        PullingHowl_4,
    }

    public enum MoneyType
    {
        None = 0,
        Gem,
        Gold,
        HeroCoin
    }

    public enum MonsterSkillIndicatorType
    {
        OwnerBase = 0,
        TargetOwnerBase,
        SelfOwnerBase,
        SelfTargetOwnerBase,
        PositionBase
    }

    /// <summary>
    /// custom_1 starts at 3, so custom_15 is 17. Everything is int.MaxValue, which sets every bit
    /// but the sign.
    /// </summary>
    public enum NavMeshLayers
    {
        None = -1,
        custom_1 = 3,
        custom_2,
        custom_3,
        custom_4,
        custom_5,
        custom_6,
        custom_7,
        custom_8,
        custom_9,
        custom_10,
        custom_11,
        custom_12,
        custom_13,
        custom_14,
        custom_15,
        Everything = int.MaxValue,
        /// <summary>
        /// Monster and Player share 1007. A comparison cannot tell them apart, and ToString may
        /// give either name.
        /// </summary>
        Monster = 1007,
        Player = 1007,
    }

    public enum StageObjectCommonAniName
    {
        idle_001 = 0,
        closeidle_001,
        openning_001,
        closing_001,
        filledidle_001,
        emplty_001,
        destory_001,
        start_001,
        keep_001,
        end_001
    }

    /// <summary>
    /// Count is a command at 9, not a terminator. BlackSmithStrengthen and JewerlyCraft follow at
    /// 10 and 11.
    /// </summary>
    public enum ToolTipCommand
    {
        None = 0,
        Buy,
        Sell,
        Equip,
        Equiped,
        CanNotEquip,
        Resist,
        Pull,
        Push,
        Count,
        BlackSmithStrengthen,
        JewerlyCraft
    }

    public enum enumPetActiveSkillType
    {
        Active_1 = 0,
        Active_2
    }
}
