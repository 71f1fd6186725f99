/*
 * Numbers each code table and groups related tables by tens: items 10–19; buildings, shop and
 * fishing 20–29; character 30–39; monsters, NPCs, traps and pets 40–49; quests, achievements and
 * stage missions 50–59; stages 60–69; modes 70–79; formulas and shared tables 80–89; and text
 * tables from 90. Every member has an explicit value, so declaration order has no effect on the
 * numbers.
 */
namespace Constants
{
    public enum CodeTableCategory
    {
        Item = 10, //61
        ItemGrade = 11, //8
        ItemParts = 12, //93
        ItemRank = 13, //14
        EquipSet = 14, //61
        EquipCostume_Bow = 15,
        ItemOptionGroup = 16, //151
        ItemCraft = 17, //39

        /// <summary>
        /// CostumeSet (19) is declared before Costume (18); the explicit values keep both numbers
        /// fixed whatever the order.
        /// </summary>
        CostumeSet = 19, //16
        Costume = 18, //142

        Building = 20, //18
        TodayShop = 21, //30
        Inventory = 22, //3
        Attendance = 23, //14
        Notice = 24, //30
        ShopItem = 25, //233

        /// <summary>
        /// Values 26 and 27 are unassigned, so Fishing starts at 28.
        /// </summary>
        Fishing = 28,
        FishingReward = 29,

        CharacterClass = 30, //12
        CharacterLevel = 31, //299
        CharacterSkill = 32, //560
        Buff = 33, //210
        RuneSlot = 34, //6
        Rune = 35, //55
        GuildEmblem = 36, //36

        VIP = 39, //37

        Monster = 40, //130
        MonsterData = 41, //171
        MonsterSkill = 42, //892

        NPC = 44, // 30

        Trap = 45, // 11
        TrapSkill = 46, //50

        Pet = 47, //39
        PetSkill = 48, //150

        BubbleMent = 49, //34

        Quest = 50, //13
        Achieve = 52, //99
        StageMission = 55, //200
        StageReplayReward = 57, //98

        Area = 60, //5
        Stage = 61, //65
        StageClearReward = 62, //250
        StageObject = 63, //29
        StageObjectData = 64, //42
        StageBuff = 65, //150

        ModeBuff = 70, //49

        ModePVPGrade = 71, //8
        ModeInfiniteRound = 72, //144
        ModeBossRelayRound = 73, //200
        ModeBossRelayReward = 74, //200
        ModeBossRaid = 75,
        ModeBossRaidSeason = 76,
        ModeBossRaidReward = 77,

        ModeRankingReward = 78, //50

        ModeObejct = 79, //9

        Formula = 80, //62

        EquipEnchant = 81,	//EquipEnchant	장비강화 재료 종합

        Replacement = 82, //210

        Function = 83, //100

        Passive = 84, //60

        Option = 85, //60

        Event = 86,

        EventModule = 87, // ~70

        EventFlyingStone = 88,   // 이벤트 슈팅 스타 (20150304)

        ServerList = 89,

        // 여기서부터 Text용
        TextCommon = 90, //610
        /// <summary>
        /// Text categories use 90–93 and 97–99; no member takes 94 through 96.
        /// </summary>
        TextItem = 91, //610
        TextSystem = 92, //610
        TextAchieve = 93, //610
        TextQuest = 97, //610
        TextQuestTerms = 98, //610
        TextQuestScript = 99, //610
    }
}
