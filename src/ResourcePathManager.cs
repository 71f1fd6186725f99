/*
 * Keeps a fixed table from integer keys to slash-separated asset paths and answers lookups against
 * it in both directions. The constructor creates an empty dictionary and fills it through Init, so
 * every public method sees the complete table from the first call on, and nothing in the class
 * adds or removes entries afterwards. Transition and IsExsit resolve a key, FindKey scans for a
 * path and returns its key, and IsAssetBundle treats any key missing from the table as an
 * asset-bundle key. GetPaths hands out a copy, so the one piece of state, _paths, can only be
 * changed from inside this class.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Passes itself as the type argument to SingletonGameObjectBase. How and when the single instance
/// comes into being is decided by that base class; this class only supplies the table and the
/// lookups over it.
/// </summary>
public class ResourcePathManager : SingletonGameObjectBase<ResourcePathManager>
{
    /// <summary>
    /// Holds one path per key. Keys are unique because Dictionary.Add rejects a repeated key, but a
    /// path may sit under more than one key: UI/Prefabs/Common/UIManager is stored under both
    /// 350001 and 351043. That is why FindKey cannot promise a single answer for such paths, while
    /// Transition always maps a key to exactly one path.
    /// </summary>
    private Dictionary<int, string> _paths;

    /// <summary>
    /// Being private, this constructor cannot be reached with new from outside the class. An
    /// instance therefore always starts with a filled table, because the only way in runs Init.
    /// </summary>
    private ResourcePathManager()
    {
        // The dictionary has to exist before Init runs, since Init reads _paths.Count first;
        // calling Init ahead of this line would throw a NullReferenceException.
        _paths = new Dictionary<int, string>();
        // On a freshly created dictionary Count is 0, so the guard in Init lets the fill go ahead
        // and every entry is added exactly once.
        Init();
    }

    /// <summary>
    /// Gives callers a snapshot of the whole table. Adding, removing or overwriting entries in the
    /// returned dictionary leaves _paths untouched, so later Transition or FindKey calls still see
    /// the original mapping. Each call builds a new dictionary of several hundred entries, so a
    /// caller that needs the table repeatedly should keep one copy rather than call this in a loop.
    /// </summary>
    public Dictionary<int, string> GetPaths()
    {
        // The Dictionary copy constructor takes every key and value from _paths into a separate
        // instance. The values are strings, which cannot be changed in place, so sharing them
        // between the two dictionaries leaves no way to alter a stored path through the copy.
        Dictionary<int, string> newPaths = new Dictionary<int, string>(_paths);

        return newPaths;
    }

    /// <summary>
    /// Answers whether the key has an entry. Example: IsExsit(4000) is true because Init adds
    /// "Planes/HorizonPlane" under 4000, while IsExsit(4005) is false because 4005 is never added,
    /// although 4004 and 4006 are.
    /// </summary>
    public bool IsExsit(int key)
    {
        return _paths.ContainsKey(key);
    }

    /// <summary>
    /// Decides purely by absence. There is no separate list of asset-bundle keys: any key this
    /// table lacks, including 0 and negative numbers, gives true. Example: IsAssetBundle(1065) is
    /// false, IsAssetBundle(1064) is true. Adding or removing an entry in Init therefore flips this
    /// answer for that key.
    /// </summary>
    public bool IsAssetBundle(int key)
    {
        // Simply the negation of IsExsit, so the two methods always disagree for the same key.
        return !IsExsit(key);
    }

    /// <summary>
    /// Turns a key into its stored path, or null when the table has no entry. Example:
    /// Transition(99998) gives "UI/Materials/UIScrollItemOuterEdge", Transition(4005) gives null.
    /// Callers must check for null before using the result, because a missing key is reported this
    /// way rather than by an exception.
    /// </summary>
    public string Transition(int key)
    {
        // Checking first keeps the indexer below from throwing KeyNotFoundException for an unknown
        // key; the cost is two hash lookups for every key that is found.
        if (_paths.ContainsKey(key))
        {
            return _paths[key];
        }

        // Null here matches IsAssetBundle returning true for the same key, so a caller can branch
        // on either one.
        return null;
    }

    /// <summary>
    /// Reverse lookup from a path to its key by a linear scan over all entries, comparing without
    /// regard to case. Example: FindKey("planes/horizonplane") returns 4000. Spaces and slashes
    /// must match exactly: only "UI/Textures/Consumable/consumable_equip enchant_1", with its
    /// space, finds 953020. A null path throws a NullReferenceException at the first comparison,
    /// since the table is never empty.
    /// </summary>
    public int FindKey(string path)
    {
        // Visits keys in the dictionary's enumeration order, which the Dictionary contract does
        // not fix. For a path stored twice, such as UI/Prefabs/Common/UIItemSprite under 350011
        // and 351040, the key returned is whichever of the two is reached first.
        foreach (int key in _paths.Keys)
        {
            // Both sides are lowered on every pass, so a scan that ends in a miss allocates two
            // strings for each entry. ToLower follows the current culture's casing rules. Because
            // of the lowering, "Prefabs/cameras/UICamera" would still find 350000 even though the
            // table stores "Prefabs/Cameras/UICamera".
            if (_paths[key].ToLower() == path.ToLower())
            {
                // Returns on the first match and stops scanning, so later keys that carry the same
                // path are never reported.
                return key;
            }
        }

        // 0 means no entry matched. No key added in Init is 0, the smallest being 1065, so a 0
        // result cannot be confused with a real key; passing it on to Transition gives null, and
        // IsAssetBundle(0) gives true.
        return 0;
    }


    /// <summary>
    /// Fills the table with literal pairs. Add throws ArgumentException on a key already present,
    /// so each new entry needs an unused key, while its path may repeat one already stored. Entries
    /// do not have to appear in key order: the hydra camera keys go 4700, 4702, 4701, 4703.
    /// </summary>
    private void Init()
    {
        // Makes a second call a no-op instead of a crash: without this check the first Add would
        // hit key 1065 again and throw. The check only tests for a non-empty table, so a
        // dictionary holding some other entries would also be skipped.
        if (_paths.Count > 0)
        {
            return;
        }

        // 1065 and 1066 point into the Etc folder. Example: Transition(1066) returns
        // "Etc/insult_filter", and FindKey("ETC/SYSTEM_TEXT") returns 1065 because the comparison
        // ignores case.
        _paths.Add(1065, "Etc/system_text");
        _paths.Add(1066, "Etc/insult_filter");
        // Keys 1174 to 1189 point into Prefabs/Effect/Actor/Monsters/kaius, with gaps: 1175 to
        // 1178 and 1181 are not added, so IsExsit(1181) is false and IsAssetBundle(1181) is true.
        _paths.Add(1174, "Prefabs/Effect/Actor/Monsters/kaius/kaius_atk04_ef_link_Head");
        _paths.Add(1179, "Prefabs/Effect/Actor/Monsters/kaius/kaius_atk07_ef_fallingrock");
        _paths.Add(1180, "Prefabs/Effect/Actor/Monsters/kaius/kaius_atk07_ef_volcano");
        _paths.Add(1182, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Head");
        _paths.Add(1183, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Jaw01");
        _paths.Add(1184, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_L_Forearm");
        _paths.Add(1185, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Neck");
        _paths.Add(1186, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_R_Forearm");
        _paths.Add(1187, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Spine1");
        _paths.Add(1188, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Tail1");
        _paths.Add(1189, "Prefabs/Effect/Actor/Monsters/kaius/kaius_link_Tail3");
        // The four boss_magma_lava entries (1238, 1246, 1262, 1263) share file names with 1265,
        // 1273, 1289 and 1290 below but sit one folder deeper. As full paths they differ, so
        // FindKey tells them apart. Example: FindKey on the boss_magma_lava start_hole_effect_p
        // path gives 1262, not 1289.
        _paths.Add(1238, "Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_atk_01_start_effect");
        _paths.Add(1246, "Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_atk_04_magic-circle_target");
        _paths.Add(1262, "Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_start_hole_effect_p");
        _paths.Add(1263, "Prefabs/Effect/Actor/Monsters/magma_lava/boss_magma_lava/magma_lava_start_hole_effect_shell");
        // The magma_lava folder entries without the boss subfolder. Their file names repeat those
        // just above, so changing a file name in one group leaves the other group pointing at the
        // old name.
        _paths.Add(1265, "Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_atk_01_start_effect");
        _paths.Add(1273, "Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_atk_04_magic-circle_target");
        _paths.Add(1289, "Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_start_hole_effect_p");
        _paths.Add(1290, "Prefabs/Effect/Actor/Monsters/magma_lava/magma_lava_start_hole_effect_shell");
        // Same file name flame_elemental_atk02_loop under two folders: 1323 in flame_elemental and
        // 1326 in flame_elemental/boss_flame_elemental, so each key still yields its own path.
        _paths.Add(1323, "Prefabs/Effect/Actor/Monsters/flame_elemental/flame_elemental_atk02_loop");
        _paths.Add(1326, "Prefabs/Effect/Actor/Monsters/flame_elemental/boss_flame_elemental/flame_elemental_atk02_loop");
        // Keys 1337 to 1344 repeat the kaius link file names from 1182 to 1189 but under
        // Prefabs/effect/actor/pet/kaius, written in lower case. Transition returns the string
        // exactly as stored here, so any loader that cares about case sees the lower-case folders,
        // even though FindKey would match either spelling.
        _paths.Add(1337, "Prefabs/effect/actor/pet/kaius/kaius_link_Head");
        _paths.Add(1338, "Prefabs/effect/actor/pet/kaius/kaius_link_Jaw01");
        _paths.Add(1339, "Prefabs/effect/actor/pet/kaius/kaius_link_L_Forearm");
        _paths.Add(1340, "Prefabs/effect/actor/pet/kaius/kaius_link_Neck");
        _paths.Add(1341, "Prefabs/effect/actor/pet/kaius/kaius_link_R_Forearm");
        _paths.Add(1342, "Prefabs/effect/actor/pet/kaius/kaius_link_Spine1");
        _paths.Add(1343, "Prefabs/effect/actor/pet/kaius/kaius_link_Tail1");
        _paths.Add(1344, "Prefabs/effect/actor/pet/kaius/kaius_link_Tail3");
        // 1359 is the only camera path in the low range; the other camera prefabs appear later
        // under 4472 to 4475, 4700 to 4703 and 4729 and 4043 to 4046.
        _paths.Add(1359, "Prefabs/cameras/kaius_start_002_camera");
        // From here keys jump to the 4000 range. Example: Transition(4001) returns
        // "Effects/Common/Shadow/Textures/Shadow". 4005 is skipped, so IsAssetBundle(4005) is
        // true.
        _paths.Add(4000, "Planes/HorizonPlane");
        _paths.Add(4001, "Effects/Common/Shadow/Textures/Shadow");
        _paths.Add(4002, "Effects/Common/Shadow/Textures/Shadow_mini");
        _paths.Add(4003, "Effects/Common/Shadow/Textures/Shadow_line");
        // 4004 is the only player root in this range; the other Players/Roots prefabs sit under
        // 250001 to 250017.
        _paths.Add(4004, "Prefabs/Actors/Players/Roots/StatuePlayerRoot");
        // The 4006 to 4037 block mixes Container, Button and ScrollItem prefabs. Example:
        // Transition(4011) returns "UI/Prefabs/ScrollItem/UIFriendRecommendedSlot". Keys 4012 to
        // 4016, 4020 to 4022 and others in the block are absent.
        _paths.Add(4006, "UI/Prefabs/Container/UIDailyLogin");
        _paths.Add(4007, "UI/Prefabs/Button/UIBtnDailyLogin");
        _paths.Add(4008, "UI/Prefabs/Container/UILevelUpEvent");
        _paths.Add(4009, "UI/Prefabs/Button/UIBtnLevelUpEvent");
        _paths.Add(4010, "UI/Prefabs/Button/UIBtnFriendRecommended");
        _paths.Add(4011, "UI/Prefabs/ScrollItem/UIFriendRecommendedSlot");
        _paths.Add(4017, "UI/Prefabs/Container/UIEventHSAchieve");
        _paths.Add(4018, "UI/Prefabs/Button/UIBtnEventHSAchieve");
        _paths.Add(4019, "UI/Prefabs/Container/UIEventFlyingStone");
        _paths.Add(4023, "UI/Textures/MoveController/Button_glow");
        // 4024 is the one UGUI path in the table; every other interface path in this part begins
        // with UI/.
        _paths.Add(4024, "UGUI/NpaCanvas");
        _paths.Add(4031, "UI/Prefabs/Container/UITodayShop");
        _paths.Add(4032, "UI/Prefabs/Button/UIBtnTodayShop");
        _paths.Add(4035, "UI/Prefabs/Container/UIGuild");
        _paths.Add(4036, "UI/Prefabs/Container/UIFoundingGuild");
        _paths.Add(4037, "UI/Prefabs/ScrollItem/UIGuildSlot");
        // 4039 to 4042 name elemental models under characters/raidmonster/elemental. Their
        // matching Tactic camera prefabs use 4043 to 4046 but are added much further down, after
        // 4729, which Dictionary allows since only key uniqueness matters.
        _paths.Add(4039, "characters/raidmonster/elemental/model_fire_elemental_001");
        _paths.Add(4040, "characters/raidmonster/elemental/model_ice_elemental_001");
        _paths.Add(4041, "characters/raidmonster/elemental/model_thunder_elemental_001");
        _paths.Add(4042, "characters/raidmonster/elemental/model_wind_elemental_001");
        // 4246 to 4260 map fifteen consecutive keys to icon_fishing_fish1 to icon_fishing_fish15,
        // so Transition(4246 + n) gives fish(n + 1) for n from 0 to 14. Example: Transition(4250)
        // returns the fish5 path. 4245 and 4261 are absent.
        _paths.Add(4246, "UI/Textures/Fishing/icon_fishing_fish1");
        _paths.Add(4247, "UI/Textures/Fishing/icon_fishing_fish2");
        _paths.Add(4248, "UI/Textures/Fishing/icon_fishing_fish3");
        _paths.Add(4249, "UI/Textures/Fishing/icon_fishing_fish4");
        _paths.Add(4250, "UI/Textures/Fishing/icon_fishing_fish5");
        _paths.Add(4251, "UI/Textures/Fishing/icon_fishing_fish6");
        _paths.Add(4252, "UI/Textures/Fishing/icon_fishing_fish7");
        _paths.Add(4253, "UI/Textures/Fishing/icon_fishing_fish8");
        _paths.Add(4254, "UI/Textures/Fishing/icon_fishing_fish9");
        _paths.Add(4255, "UI/Textures/Fishing/icon_fishing_fish10");
        _paths.Add(4256, "UI/Textures/Fishing/icon_fishing_fish11");
        _paths.Add(4257, "UI/Textures/Fishing/icon_fishing_fish12");
        _paths.Add(4258, "UI/Textures/Fishing/icon_fishing_fish13");
        _paths.Add(4259, "UI/Textures/Fishing/icon_fishing_fish14");
        _paths.Add(4260, "UI/Textures/Fishing/icon_fishing_fish15");
        // The 4265 to 4284 block has gaps at 4268 to 4270 and 4272 to 4278. Transition(4269) is
        // null, although its neighbours 4267 and 4271 are present.
        _paths.Add(4265, "UI/Prefabs/Container/UIChangeGuildInfo");
        _paths.Add(4266, "UI/Prefabs/Container/UIWelcomGuild");
        _paths.Add(4267, "UI/Prefabs/Container/UIChangeGuildMemberGrade");
        _paths.Add(4271, "UI/Prefabs/Container/UISelectGuildEmblem");
        _paths.Add(4279, "UI/Prefabs/Container/UIBossRaid");
        _paths.Add(4280, "UI/Prefabs/ScrollItem/UIBossRaidSlot");
        _paths.Add(4281, "UI/Prefabs/Container/UIGuildNews");
        _paths.Add(4282, "UI/Prefabs/ScrollItem/UIGuildNewsSlot");
        _paths.Add(4283, "UI/Prefabs/Container/UIGuildManagement");
        _paths.Add(4284, "UI/Prefabs/ScrollItem/UIGuildManagementSlot");
        _paths.Add(4315, "UI/Prefabs/Container/UIGuildMemberGradeChange");
        _paths.Add(4316, "UI/Prefabs/ScrollItem/UIGuildMemberGradeChangeSlot");
        _paths.Add(4317, "UI/Prefabs/Container/UIRaidList");
        _paths.Add(4318, "UI/Prefabs/ScrollItem/UIRaidListSlot");
        _paths.Add(4319, "UI/Prefabs/Container/UIEquipCraft");
        _paths.Add(4320, "UI/Prefabs/Button/UIBtnEquipCraft");
        _paths.Add(4321, "UI/Prefabs/Button/UIBtnEquipCraftResource");
        _paths.Add(4322, "UI/Prefabs/Container/UIEquipExtract");
        _paths.Add(4324, "UI/Prefabs/Button/UIBtnBossRaid");
        // 4325 to 4333 are BossRaid textures in three subfolders, Cut, EquipCraft and Thumbnail.
        // The four Cut and four Thumbnail names line up: 4325 and 4330 both end in ahumal, 4328
        // and 4333 both end in lordmarid, each 5 apart.
        _paths.Add(4325, "UI/Textures/BossRaid/Cut/img_bossraid_cut_ahumal");
        _paths.Add(4326, "UI/Textures/BossRaid/Cut/img_bossraid_cut_bleed");
        _paths.Add(4327, "UI/Textures/BossRaid/Cut/img_bossraid_cut_djinn");
        _paths.Add(4328, "UI/Textures/BossRaid/Cut/img_bossraid_cut_lordmarid");
        _paths.Add(4329, "UI/Textures/BossRaid/EquipCraft/img_season_list_lordmarid");
        _paths.Add(4330, "UI/Textures/BossRaid/Thumbnail/icon_bossraid_ahumal");
        _paths.Add(4331, "UI/Textures/BossRaid/Thumbnail/icon_bossraid_bleed");
        _paths.Add(4332, "UI/Textures/BossRaid/Thumbnail/icon_bossraid_djinn");
        _paths.Add(4333, "UI/Textures/BossRaid/Thumbnail/icon_bossraid_lordmarid");
        // 4390 to 4427 are scattered Container keys. UIArea6 and UIArea7 take 4416 and 4417,
        // UIArea8 and UIArea9 take 4426 and 4427, while UIArea1 to UIArea5 sit far away under
        // 351049 to 351053.
        _paths.Add(4390, "UI/Prefabs/Container/UIBossRaidHud");
        _paths.Add(4416, "UI/Prefabs/Container/UIArea6");
        _paths.Add(4417, "UI/Prefabs/Container/UIArea7");
        _paths.Add(4418, "UI/Prefabs/Container/UIBossRaidHp");
        _paths.Add(4419, "UI/Prefabs/Container/UIBossRaidResult");
        _paths.Add(4426, "UI/Prefabs/Container/UIArea8");
        _paths.Add(4427, "UI/Prefabs/Container/UIArea9");
        _paths.Add(4465, "UI/Prefabs/Button/UIImgRaidState");
        _paths.Add(4466, "UI/Prefabs/Common/UIBtnTitleSoulStone");
        // 4472 to 4475 use the folder spelled Prefabs/cameras in lower case, unlike the
        // Prefabs/Cameras entries from 4700 on. Transition returns each spelling unchanged.
        _paths.Add(4472, "Prefabs/cameras/Fire_elemental_start_camera");
        _paths.Add(4473, "Prefabs/cameras/ice_elemental_start_camera");
        _paths.Add(4474, "Prefabs/cameras/poison_elemental_start_camera");
        _paths.Add(4475, "Prefabs/cameras/thunder_elemental_start_camera");
        _paths.Add(4483, "UI/Prefabs/Container/UIRaidSuccessReward");
        _paths.Add(4484, "UI/Prefabs/Button/UIBtnRaidSuccessReward");
        _paths.Add(4485, "UI/Prefabs/Container/UIRaidRewardPopup");
        _paths.Add(4486, "UI/Prefabs/ScrollItem/UIRaidRewardSlot");
        _paths.Add(4489, "UI/Prefabs/Container/UIBossRaidNotice");
        // 4601 to 4612 pair wizard and hammerlin myth prefabs. Within each class the order is
        // armor, head, weapon, with _1 and _2 variants, so 4601 + 2k and 4607 + 2k give the _1
        // variant for k from 0 to 2. Example: Transition(4609) returns head_hammerlin_type_myth_1.
        _paths.Add(4601, "characters/player/wizard/prefabs/armor_wizard_type_myth_1");
        _paths.Add(4602, "characters/player/wizard/prefabs/armor_wizard_type_myth_2");
        _paths.Add(4603, "characters/player/wizard/prefabs/head_wizard_type_myth_1");
        _paths.Add(4604, "characters/player/wizard/prefabs/head_wizard_type_myth_2");
        _paths.Add(4605, "characters/player/wizard/prefabs/weapon_wizard_type_myth_1");
        _paths.Add(4606, "characters/player/wizard/prefabs/weapon_wizard_type_myth_2");
        _paths.Add(4607, "characters/player/hammerlin/prefabs/armor_hammerlin_type_myth_1");
        _paths.Add(4608, "characters/player/hammerlin/prefabs/armor_hammerlin_type_myth_2");
        _paths.Add(4609, "characters/player/hammerlin/prefabs/head_hammerlin_type_myth_1");
        _paths.Add(4610, "characters/player/hammerlin/prefabs/head_hammerlin_type_myth_2");
        _paths.Add(4611, "characters/player/hammerlin/prefabs/weapon_hammerlin_type_myth_1");
        _paths.Add(4612, "characters/player/hammerlin/prefabs/weapon_hammerlin_type_myth_2");
        // 4661 to 4686 are interface prefabs. 4663 to 4669 are absent, so Transition(4665) is null
        // and IsAssetBundle(4665) is true.
        _paths.Add(4661, "UI/Prefabs/Container/UIEquipAwaken");
        _paths.Add(4662, "UI/Prefabs/Container/UIEquipBatch");
        _paths.Add(4670, "UI/Prefabs/Container/UIStageInstantComplete");
        _paths.Add(4671, "UI/Prefabs/ScrollItem/UIStageInstantCompleteItemSlot");
        _paths.Add(4672, "UI/Prefabs/Container/UIItemTooltipRenewal");
        _paths.Add(4673, "UI/Prefabs/Container/UIAsyncPvp");
        _paths.Add(4674, "UI/Prefabs/ScrollItem/UIAsyncPvpChallengeSlot");
        _paths.Add(4675, "UI/Prefabs/ScrollItem/UIAsyncPvpRankSlot");
        _paths.Add(4676, "UI/Prefabs/Container/UIAsyncPvpExplain");
        _paths.Add(4677, "UI/Prefabs/ScrollItem/UIAsyncPvpExplainSlot");
        _paths.Add(4678, "UI/Prefabs/Button/UIBtnAsyncPvpExplain");
        _paths.Add(4679, "UI/Prefabs/Container/UIAsyncPvpReward");
        _paths.Add(4680, "UI/Prefabs/ScrollItem/UIAsyncPvpRewardSlot");
        _paths.Add(4681, "UI/Prefabs/ScrollItem/UIAsyncPvpTermRewardSlot");
        _paths.Add(4682, "UI/Prefabs/Container/UIAsyncPvpResult");
        _paths.Add(4683, "UI/Prefabs/Container/UIAsyncPvpHud");
        _paths.Add(4684, "UI/Prefabs/Button/UIAsyncPvpGotReward");
        _paths.Add(4685, "UI/Prefabs/Common/UIBtnTitleAsyncLeagueCoin");
        _paths.Add(4686, "UI/Prefabs/Common/UIBtnTitleSyncCoin");
        // Added in the order 4700, 4702, 4701, 4703, so the poison camera (4701) is inserted after
        // the ice camera (4702). Lookups by key are unaffected; only enumeration in FindKey and
        // GetPaths follows insertion, and no path here repeats, so FindKey's answers don't change
        // either.
        _paths.Add(4700, "Prefabs/Cameras/fire_hydra_start_camera");
        _paths.Add(4702, "Prefabs/Cameras/ice_hydra_start_camera");
        _paths.Add(4701, "Prefabs/Cameras/poison_hydra_start_camera");
        _paths.Add(4703, "Prefabs/Cameras/fury_hydra_start_camera");
        // 4729 comes before 4043 to 4046 although it is larger; the table does not keep keys
        // sorted, and nothing in the class relies on sorted keys.
        _paths.Add(4729, "Prefabs/Cameras/Tactic_Stone_Hydra");
        _paths.Add(4043, "Prefabs/Cameras/Tactic_Fire_elemental");
        _paths.Add(4044, "Prefabs/Cameras/Tactic_Ice_elemental");
        _paths.Add(4045, "Prefabs/Cameras/Tactic_Thunder_elemental");
        _paths.Add(4046, "Prefabs/Cameras/Tactic_Wind_elemental");
        // 14674 to 14703 are three runs of ten keys under SP_reserve, one each for 02fire_hydra,
        // 02ice_hydra and 02poison_hydra, with file names in the same order. So key 14674 + 10f +
        // n uses the same file-name pattern in folder f, where f is 0 for fire, 1 for ice and 2
        // for poison. Example: 14691 is ice_hydra_roar_ef and 14701 is poison_hydra_roar_ef.
        _paths.Add(14674, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_atk01_ef_boom");
        _paths.Add(14675, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_atk01_ef_fireball");
        _paths.Add(14676, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_atk01_ef_link_head");
        _paths.Add(14677, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_atk02_ef");
        _paths.Add(14678, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_atk03_ef_end");
        _paths.Add(14679, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_atk03_ef_loop");
        _paths.Add(14680, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_atk03_ef_start");
        _paths.Add(14681, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_roar_ef");
        _paths.Add(14682, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_start_ef_link_bone_mouse");
        _paths.Add(14683, "SP_reserve/Prefabs/effect/actor/raid_monster/02fire_hydra/fire_hydra_start_smoke_ef_root_mon_Fire_hydra");
        _paths.Add(14684, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_atk01_ef_boom");
        _paths.Add(14685, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_atk01_ef_iceball");
        _paths.Add(14686, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_atk01_ef_link_head");
        _paths.Add(14687, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_atk02_ef");
        _paths.Add(14688, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_atk03_ef_end");
        _paths.Add(14689, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_atk03_ef_loop");
        _paths.Add(14690, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_atk03_ef_start");
        _paths.Add(14691, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_roar_ef");
        _paths.Add(14692, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_start_ef_link_bone_mouse");
        // The ice and poison runs end with a file name containing root_mon_Fire_hydra, as in the
        // fire run. Their folders differ, so 14683, 14693 and 14703 are three distinct paths for
        // FindKey.
        _paths.Add(14693, "SP_reserve/Prefabs/effect/actor/raid_monster/02ice_hydra/ice_hydra_start_smoke_ef_root_mon_Fire_hydra");
        _paths.Add(14694, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_atk01_ef_boom");
        _paths.Add(14695, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_atk01_ef_poisonball");
        _paths.Add(14696, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_atk01_ef_link_head");
        _paths.Add(14697, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_atk02_ef");
        _paths.Add(14698, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_atk03_ef_end");
        _paths.Add(14699, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_atk03_ef_loop");
        _paths.Add(14700, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_atk03_ef_start");
        _paths.Add(14701, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_roar_ef");
        _paths.Add(14702, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_start_ef_link_bone_mouse");
        _paths.Add(14703, "SP_reserve/Prefabs/effect/actor/raid_monster/02poison_hydra/poison_hydra_start_smoke_ef_root_mon_Fire_hydra");
        // 4704 to 4706 and 4732 are hydra models, added after the 14674 block. 4732 follows 4706
        // directly in the source but is not adjacent in value; 4707 to 4714 come next.
        _paths.Add(4704, "Characters/Raidmonster/hydra/model_fire_hydra_001");
        _paths.Add(4705, "Characters/Raidmonster/hydra/model_ice_hydra_001");
        _paths.Add(4706, "Characters/Raidmonster/hydra/model_poison_hydra_001");
        _paths.Add(4732, "Characters/Raidmonster/hydra/model_stone_hydra_001");
        // 4707 to 4710 name Tactic prefabs in the order fire, poison, ice, fury, while the camera
        // keys 4700 to 4703 follow fire, poison, ice, fury by value too. The cut images 4711 to
        // 4714 below keep the same fire, poison, ice, fury order.
        _paths.Add(4707, "Prefabs/Actors/Monsters/TacticSet/BossRaid/Season2/Tactic_Fire_hydra");
        _paths.Add(4708, "Prefabs/Actors/Monsters/TacticSet/BossRaid/Season2/Tactic_Poison_hydra");
        _paths.Add(4709, "Prefabs/Actors/Monsters/TacticSet/BossRaid/Season2/Tactic_Ice_hydra");
        _paths.Add(4710, "Prefabs/Actors/Monsters/TacticSet/BossRaid/Season2/Tactic_Fury_hydra");
        // Hydra cut images live under Characters/Raidmonster/Cut, a different tree from the
        // UI/Textures/BossRaid/Cut images at 4325 to 4328, so any code that builds paths from a
        // folder prefix must treat them separately.
        _paths.Add(4711, "Characters/Raidmonster/Cut/img_bossraid_cut_hydra_fire");
        _paths.Add(4712, "Characters/Raidmonster/Cut/img_bossraid_cut_hydra_poison");
        _paths.Add(4713, "Characters/Raidmonster/Cut/img_bossraid_cut_hydra_ice");
        _paths.Add(4714, "Characters/Raidmonster/Cut/img_bossraid_cut_hydra_fury");
        _paths.Add(4840, "UI/Prefabs/Container/UIBossRaidStartPopup");
        // 99993 to 99999 are single entries with mixed roots: Effects, Etc, UI/Materials and
        // UI/Prefabs. 99995 is absent, so IsAssetBundle(99995) is true.
        _paths.Add(99993, "Effects/Texture/dissolve/dissolvePatternUniform");
        _paths.Add(99994, "Effects/conditionScreen/conditionScreen");
        // The Etc filter entries are split across ranges: 1066 here, 99996 and 99997, and 980004
        // and 980005 at the end. FindKey("etc/nickname_filter") returns 980005.
        _paths.Add(99996, "Etc/insult_filter_name_include");
        _paths.Add(99997, "Etc/insult_filter_name_same");
        _paths.Add(99998, "UI/Materials/UIScrollItemOuterEdge");
        _paths.Add(99999, "UI/Prefabs/Button/UIBtnEnvironmentSettingInfo");
        // 150010 to 150214 are textures. 150050 uses Background and 150051 BackGround; Transition
        // keeps each spelling, while FindKey would match either regardless of case.
        _paths.Add(150010, "UI/Textures/CI/zenvalor_mpay__login_center_empty_logo");
        _paths.Add(150050, "UI/Textures/Background/defaultBg");
        _paths.Add(150051, "UI/Textures/BackGround/rooting_bg");
        _paths.Add(150201, "UI/Textures/Worldmap/bg_map_landscape_hard");
        _paths.Add(150211, "UI/Textures/Worldmap/bg_map_landscape_normal");
        _paths.Add(150212, "UI/Textures/AreaAchieve/reward_icon_gem");
        _paths.Add(150213, "UI/Textures/AreaAchieve/reward_icon_gold");
        _paths.Add(150214, "UI/Textures/AreaAchieve/reward_icon_herocoin");
        // 250001 to 250017 are player root prefabs. Four classes appear per role from 250011 on:
        // plain, FakeParty, P2PPuppet and AsyncPvp roots for Hammerlin sit at 250011, 250012,
        // 250013 and 250017.
        _paths.Add(250001, "Prefabs/Actors/Players/Roots/KnightRoot");
        _paths.Add(250002, "Prefabs/Actors/Players/Roots/ArcherRoot");
        _paths.Add(250003, "Prefabs/Actors/Players/Roots/WizardRoot");
        _paths.Add(250004, "Prefabs/Actors/Players/Roots/DummyRoot");
        _paths.Add(250005, "Prefabs/Actors/Players/Roots/FakePartyKnightRoot");
        _paths.Add(250006, "Prefabs/Actors/Players/Roots/FakePartyArcherRoot");
        _paths.Add(250007, "Prefabs/Actors/Players/Roots/FakePartyWizardRoot");
        _paths.Add(250008, "Prefabs/Actors/Players/Roots/P2PPuppetKnightRoot");
        _paths.Add(250009, "Prefabs/Actors/Players/Roots/P2PPuppetArcherRoot");
        _paths.Add(250010, "Prefabs/Actors/Players/Roots/P2PPuppetWizardRoot");
        _paths.Add(250011, "Prefabs/Actors/Players/Roots/HammerlinRoot");
        _paths.Add(250012, "Prefabs/Actors/Players/Roots/FakePartyHammerlinRoot");
        _paths.Add(250013, "Prefabs/Actors/Players/Roots/P2PPuppetHammerlinRoot");
        // 250014 to 250017 give AsyncPvp roots in the order Knight, Archer, Wizard, Hammerlin. The
        // string for 250015 is stored exactly as written, and FindKey needs that exact spelling,
        // apart from case, to return 250015.
        _paths.Add(250014, "Prefabs/Actors/Players/Roots/AsyncPvpKnightRoot");
        _paths.Add(250015, "Prefabs/Actors/Players/Roots/AsyncPvptArcherRoot");
        _paths.Add(250016, "Prefabs/Actors/Players/Roots/AsyncPvpWizardRoot");
        _paths.Add(250017, "Prefabs/Actors/Players/Roots/AsyncPvpHammerlinRoot");
        // 349996 to 349999 lead into the 350000 block. Transition(349999) returns
        // "UI/Prefabs/Button/UIBtnModeCount".
        _paths.Add(349996, "UI/Prefabs/PackedSprite/UIImgModeExplain");
        _paths.Add(349997, "UI/Prefabs/Button/UIBtnModeState");
        _paths.Add(349998, "UI/Prefabs/Button/UIBtnModePvpWaitRoom");
        _paths.Add(349999, "UI/Prefabs/Button/UIBtnModeCount");
        // 350000 is the one camera in this block and 350001 the first of five Common prefabs whose
        // paths are stored a second time under keys 351039 to 351044.
        _paths.Add(350000, "Prefabs/Cameras/UICamera");
        _paths.Add(350001, "UI/Prefabs/Common/UIManager");
        // UIItemSpriteAlpha (350010), UIItemSprite (350011), UIEmptySlotButton (350020) and
        // UINanumgodicText (350500) all reappear under 351041, 351040, 351039 and 351044.
        // Transition gives the same string for both keys of a pair; FindKey gives only one of the
        // two.
        _paths.Add(350010, "UI/Prefabs/Common/UIItemSpriteAlpha");
        _paths.Add(350011, "UI/Prefabs/Common/UIItemSprite");
        _paths.Add(350020, "UI/Prefabs/Common/UIEmptySlotButton");
        _paths.Add(350500, "UI/Prefabs/Common/UINanumgodicText");
        // 351000 to 351031 are mostly Button prefabs. 351009, 351019, 351020 and 351022 are
        // absent, so for example Transition(351009) is null.
        _paths.Add(351000, "UI/Prefabs/Button/Particle_button_glow_blue");
        _paths.Add(351001, "UI/Prefabs/Button/Particle_button_glow_red");
        _paths.Add(351002, "UI/Prefabs/Button/UIBtnAttendance");
        _paths.Add(351003, "UI/Prefabs/Button/UIBtnAutoBattle");
        _paths.Add(351004, "UI/Prefabs/Button/UIBtnBag");
        _paths.Add(351005, "UI/Prefabs/Button/UIBtnBagImgCheck");
        _paths.Add(351006, "UI/Prefabs/Button/UIBtnBagImgDisableBg");
        _paths.Add(351007, "UI/Prefabs/Button/UIBtnBagImgEvolveBg");
        _paths.Add(351008, "UI/Prefabs/Button/UIBtnBagImgGrade");
        _paths.Add(351010, "UI/Prefabs/Button/UIBtnBagImgState");
        _paths.Add(351011, "UI/Prefabs/Button/UIBtnBuildingEntrance");
        _paths.Add(351012, "UI/Prefabs/Button/UIBtnEmptyToolTip");
        _paths.Add(351013, "UI/Prefabs/Button/UIBtnEnvironmentSettingSlider");
        _paths.Add(351014, "UI/Prefabs/Button/UIBtnEnvironmentSettingThreeBtn");
        _paths.Add(351015, "UI/Prefabs/Button/UIBtnEnvironmentSettingTwoBtn");
        _paths.Add(351016, "UI/Prefabs/Button/UIBtnEquipChangeOption");
        _paths.Add(351017, "UI/Prefabs/Button/UIBtnEquipEvolve");
        _paths.Add(351018, "UI/Prefabs/Button/UIBtnFieldMission");
        _paths.Add(351021, "UI/Prefabs/Button/UIBtnFriendList");
        _paths.Add(351023, "UI/Prefabs/Button/UIBtnMoveDungeon");
        _paths.Add(351024, "UI/Prefabs/Button/UIBtnPause");
        _paths.Add(351025, "UI/Prefabs/Button/UIBtnPetToolTip");
        _paths.Add(351026, "UI/Prefabs/Button/UIBtnStage");
        _paths.Add(351027, "UI/Prefabs/Button/UIBtnStageClearResult");
        _paths.Add(351028, "UI/Prefabs/Button/UIBtnStorage");
        _paths.Add(351029, "UI/Prefabs/Button/UIBtnUpgradePopup");
        _paths.Add(351030, "UI/Prefabs/Button/UIBtnVipToolTip");
        _paths.Add(351031, "UI/Prefabs/Button/UIImgNewBadge");
        // 351032 to 351037 are title buttons under UI/Prefabs/Common. Related ones are added
        // elsewhere: 351209, 351261, 4466, 4685 and 4686, so a list of title buttons cannot be
        // taken from one key range.
        _paths.Add(351032, "UI/Prefabs/Common/UIBtnTitleGem");
        _paths.Add(351033, "UI/Prefabs/Common/UIBtnTitleGold");
        _paths.Add(351034, "UI/Prefabs/Common/UIBtnTitleGs");
        _paths.Add(351035, "UI/Prefabs/Common/UIBtnTitleHeroCoin");
        _paths.Add(351036, "UI/Prefabs/Common/UIBtnTitlePowder");
        _paths.Add(351037, "UI/Prefabs/Common/UIBtnTitleStamina");
        // 351039 to 351044 repeat five paths already stored under 350001 to 350500. Example:
        // FindKey("UI/Prefabs/Common/UINanumgodicText") returns 350500 or 351044, depending on
        // which the scan reaches first.
        _paths.Add(351038, "UI/Prefabs/Common/UICommonBase");
        _paths.Add(351039, "UI/Prefabs/Common/UIEmptySlotButton");
        _paths.Add(351040, "UI/Prefabs/Common/UIItemSprite");
        _paths.Add(351041, "UI/Prefabs/Common/UIItemSpriteAlpha");
        _paths.Add(351042, "UI/Prefabs/Common/UILoadingIndicator");
        _paths.Add(351043, "UI/Prefabs/Common/UIManager");
        _paths.Add(351044, "UI/Prefabs/Common/UINanumgodicText");
        _paths.Add(351045, "UI/Prefabs/Common/UINotice");
        // 351046 to 351201 are Container prefabs with scattered gaps, among them 351047, 351048,
        // 351077, 351083 and 351084. Transition(351077) is null even though both neighbours exist.
        _paths.Add(351046, "UI/Prefabs/Container/UIAchieve");
        _paths.Add(351049, "UI/Prefabs/Container/UIArea1");
        _paths.Add(351050, "UI/Prefabs/Container/UIArea2");
        _paths.Add(351051, "UI/Prefabs/Container/UIArea3");
        _paths.Add(351052, "UI/Prefabs/Container/UIArea4");
        _paths.Add(351053, "UI/Prefabs/Container/UIArea5");
        _paths.Add(351054, "UI/Prefabs/Container/UIAttendance");
        _paths.Add(351055, "UI/Prefabs/Container/UIAttendanceReward");
        _paths.Add(351056, "UI/Prefabs/Container/UIBag");
        _paths.Add(351057, "UI/Prefabs/Container/UIBattleTicketCharge");
        _paths.Add(351058, "UI/Prefabs/Container/UIBlackMarketMileage");
        _paths.Add(351059, "UI/Prefabs/Container/UIBootCamp");
        _paths.Add(351060, "UI/Prefabs/Container/UIBossDirection");
        _paths.Add(351061, "UI/Prefabs/Container/UIBuildingEntrance");
        _paths.Add(351062, "UI/Prefabs/Container/UIBuyItemResultPopup");
        _paths.Add(351063, "UI/Prefabs/Container/UICashShop");
        _paths.Add(351064, "UI/Prefabs/Container/UIChannelPopup");
        _paths.Add(351065, "UI/Prefabs/Container/UICharacterNameCheck");
        _paths.Add(351066, "UI/Prefabs/Container/UICharacterSelect");
        _paths.Add(351067, "UI/Prefabs/Container/UICharacterState");
        _paths.Add(351068, "UI/Prefabs/Container/UIChargeItemPopup");
        _paths.Add(351069, "UI/Prefabs/Container/UIChatLarge");
        _paths.Add(351070, "UI/Prefabs/Container/UIChatLargeChannel");
        _paths.Add(351071, "UI/Prefabs/Container/UIChatLargeSecret");
        _paths.Add(351072, "UI/Prefabs/Container/UIChatLargeSquare");
        _paths.Add(351073, "UI/Prefabs/Container/UIChatSmall");
        _paths.Add(351074, "UI/Prefabs/Container/UICILogo");
        _paths.Add(351075, "UI/Prefabs/Container/UIClearTime");
        _paths.Add(351076, "UI/Prefabs/Container/UICommonMode");
        _paths.Add(351078, "UI/Prefabs/Container/UICommonModeRewardPopup");
        // Keys here are not grouped by name: 351079 and 351081 break the alphabetical run of
        // UICount, UICtnCombo and the UICtn entries that follow.
        _paths.Add(351079, "UI/Prefabs/Container/UIBraranoLogo");
        _paths.Add(351080, "UI/Prefabs/Container/UICount");
        _paths.Add(351081, "UI/Prefabs/Container/UIParticularPopup");
        _paths.Add(351082, "UI/Prefabs/Container/UICtnCombo");
        _paths.Add(351085, "UI/Prefabs/Container/UICtnExpReward");
        _paths.Add(351087, "UI/Prefabs/Container/UICtnGoldReward");
        _paths.Add(351089, "UI/Prefabs/Container/UICtnHpBarBoss");
        _paths.Add(351090, "UI/Prefabs/Container/UICtnHpBarEnemyNotOutline");
        _paths.Add(351091, "UI/Prefabs/Container/UICtnHpBarParty");
        _paths.Add(351092, "UI/Prefabs/Container/UICtnLevelUpPopup");
        _paths.Add(351095, "UI/Prefabs/Container/UICtnLoadingScene3");
        _paths.Add(351096, "UI/Prefabs/Container/UICtnLogin");
        _paths.Add(351099, "UI/Prefabs/Container/UICtnPartyStateBar");
        _paths.Add(351100, "UI/Prefabs/Container/UICtnPause");
        // 351093, 351094, 351097, 351098, 351101 and 351102 are absent between UICtnLevelUpPopup
        // and UIDebuff, so IsAssetBundle is true for each of them.
        _paths.Add(351103, "UI/Prefabs/Container/UIDebuff");
        _paths.Add(351104, "UI/Prefabs/Container/UIEnterStagePopup");
        _paths.Add(351105, "UI/Prefabs/Container/UIEnvironmentSetting");
        _paths.Add(351106, "UI/Prefabs/Container/UIEquipAlchemy");
        _paths.Add(351107, "UI/Prefabs/Container/UIEquipChangeOption");
        _paths.Add(351108, "UI/Prefabs/Container/UIEquipCompose");
        _paths.Add(351109, "UI/Prefabs/Container/UIEquipDecompose");
        _paths.Add(351110, "UI/Prefabs/Container/UIEquipEvolve");
        _paths.Add(351111, "UI/Prefabs/Container/UIEquipReinforce");
        _paths.Add(351112, "UI/Prefabs/Container/UIEquipUpgradeResult");
        _paths.Add(351113, "UI/Prefabs/Container/UIExplainTutorial_FieldAction");
        _paths.Add(351114, "UI/Prefabs/Container/UIFade");
        _paths.Add(351115, "UI/Prefabs/Container/UIFieldMissionPopup");
        _paths.Add(351116, "UI/Prefabs/Container/UIFieldMissionResult");
        _paths.Add(351117, "UI/Prefabs/Container/UIFieldTitle");
        _paths.Add(351118, "UI/Prefabs/Container/UIFocusScreen");
        _paths.Add(351119, "UI/Prefabs/Container/UIFriend");
        _paths.Add(351120, "UI/Prefabs/Container/UIGMNotice");
        _paths.Add(351121, "UI/Prefabs/Container/UIGuideArrow");
        _paths.Add(351122, "UI/Prefabs/Container/UIGuideBlink");
        _paths.Add(351123, "UI/Prefabs/Container/UIGuideText");
        _paths.Add(351124, "UI/Prefabs/Container/UIInputBlockScreen");
        _paths.Add(351125, "UI/Prefabs/Container/UIInterectionObject");
        _paths.Add(351126, "UI/Prefabs/Container/UIIntroMain");
        _paths.Add(351127, "UI/Prefabs/Container/UIItemRootingPopup");
        _paths.Add(351128, "UI/Prefabs/Container/UILevelUnlockPopup");
        _paths.Add(351129, "UI/Prefabs/Container/UILoadingState");
        _paths.Add(351130, "UI/Prefabs/Container/UIMaterialSelect");
        _paths.Add(351131, "UI/Prefabs/Container/UIModeGameOver");
        _paths.Add(351132, "UI/Prefabs/Container/UIModeGameOverTxt");
        _paths.Add(351133, "UI/Prefabs/Container/UIModeNotice");
        // 351134 is absent between UIModeNotice and UIModePVPHUD. The latter is stored with PVP in
        // capitals, while 351136 uses Pvp, and Transition returns each exactly as written.
        _paths.Add(351135, "UI/Prefabs/Container/UIModePVPHUD");
        _paths.Add(351136, "UI/Prefabs/Container/UIModePvpWaitRoom");
        _paths.Add(351137, "UI/Prefabs/Container/UIModeResultBossRelay");
        _paths.Add(351138, "UI/Prefabs/Container/UIModeResultInfinity");
        _paths.Add(351139, "UI/Prefabs/Container/UIModeResultPvp");
        _paths.Add(351140, "UI/Prefabs/Container/UIModeRound");
        _paths.Add(351141, "UI/Prefabs/Container/UIModeState");
        _paths.Add(351142, "UI/Prefabs/Container/UIModeTime");
        _paths.Add(351143, "UI/Prefabs/Container/UIMoveDungeon");
        _paths.Add(351144, "UI/Prefabs/Container/UINoticePopup");
        _paths.Add(351145, "UI/Prefabs/Container/UIObjectEmoticon");
        _paths.Add(351146, "UI/Prefabs/Container/UIOffscreenEnemyMarker");
        _paths.Add(351147, "UI/Prefabs/Container/UIOtherPlayerCameraMode");
        _paths.Add(351148, "UI/Prefabs/Container/UIOtherPlayerCharactersInfo");
        _paths.Add(351149, "UI/Prefabs/Container/UIOtherPlayerEquipInfo");
        _paths.Add(351150, "UI/Prefabs/Container/UIOtherPlayerInfoBase");
        _paths.Add(351151, "UI/Prefabs/Container/UIPartyInvite");
        _paths.Add(351152, "UI/Prefabs/Container/UIPartyPing");
        _paths.Add(351153, "UI/Prefabs/Container/UIPetCutIn");
        _paths.Add(351154, "UI/Prefabs/Container/UIPetInfo");
        _paths.Add(351155, "UI/Prefabs/Container/UIPlayerStateBar");
        _paths.Add(351156, "UI/Prefabs/Container/UIPostBox");
        _paths.Add(351157, "UI/Prefabs/Container/UIPotionSlot");
        _paths.Add(351158, "UI/Prefabs/Container/UIProperty");
        _paths.Add(351159, "UI/Prefabs/Container/UIQuest");
        _paths.Add(351160, "UI/Prefabs/Container/UIQuestMent");
        _paths.Add(351161, "UI/Prefabs/Container/UIQuestProgressPopup");
        _paths.Add(351162, "UI/Prefabs/Container/UIQuestRewardBox");
        _paths.Add(351163, "UI/Prefabs/Container/UIQuickMoveBuilding");
        _paths.Add(351164, "UI/Prefabs/Container/UIQuickMoveModeEnd");
        _paths.Add(351165, "UI/Prefabs/Container/UIQuickNoticeCount");
        _paths.Add(351166, "UI/Prefabs/Container/UIRandomBox");
        _paths.Add(351167, "UI/Prefabs/Container/UIResultBuyRune");
        _paths.Add(351168, "UI/Prefabs/Container/UIRevivePopup");
        _paths.Add(351169, "UI/Prefabs/Container/UIRootingPopup");
        _paths.Add(351170, "UI/Prefabs/Container/UIRune");
        _paths.Add(351171, "UI/Prefabs/Container/UIRuneCompose");
        _paths.Add(351172, "UI/Prefabs/Container/UIRuneComposeResult");
        _paths.Add(351173, "UI/Prefabs/Container/UIRuneEquipInfo");
        _paths.Add(351174, "UI/Prefabs/Container/UIRuneInven");
        _paths.Add(351175, "UI/Prefabs/Container/UIRuneInvenPopup");
        // 351176 is absent between UIRuneInvenPopup and UISkillDetailInfoBase; 351197 and 351202
        // are also absent further on.
        _paths.Add(351177, "UI/Prefabs/Container/UISkillDetailInfoBase");
        _paths.Add(351178, "UI/Prefabs/Container/UISkillInfo");
        _paths.Add(351179, "UI/Prefabs/Container/UISkillMain");
        _paths.Add(351180, "UI/Prefabs/Container/UISkipQuest");
        _paths.Add(351181, "UI/Prefabs/Container/UISpeechBubble");
        _paths.Add(351182, "UI/Prefabs/Container/UISquarePlayerName");
        _paths.Add(351183, "UI/Prefabs/Container/UISquareSelectUserMenu");
        _paths.Add(351184, "UI/Prefabs/Container/UIStageBossMent");
        _paths.Add(351185, "UI/Prefabs/Container/UIStageClear");
        _paths.Add(351186, "UI/Prefabs/Container/UIStageClearResult");
        _paths.Add(351187, "UI/Prefabs/Container/UIStagePrepare");
        _paths.Add(351188, "UI/Prefabs/Container/UIStageRankReward");
        _paths.Add(351189, "UI/Prefabs/Container/UIStartGame");
        _paths.Add(351190, "UI/Prefabs/Container/UIStatueName");
        _paths.Add(351191, "UI/Prefabs/Container/UIStorage");
        _paths.Add(351192, "UI/Prefabs/Container/UISystemFadeOutPopUp");
        _paths.Add(351193, "UI/Prefabs/Container/UISystemPopUp");
        _paths.Add(351194, "UI/Prefabs/Container/UIVillageEditBar");
        _paths.Add(351195, "UI/Prefabs/Container/UIVillageMenu");
        _paths.Add(351196, "UI/Prefabs/Container/UIVip");
        _paths.Add(351198, "UI/Prefabs/Container/UIVipSystemPopup");
        _paths.Add(351199, "UI/Prefabs/Container/UIWaitCountdown");
        _paths.Add(351200, "UI/Prefabs/Container/UIWarningScreen");
        _paths.Add(351201, "UI/Prefabs/Container/UIWorldmap");
        _paths.Add(351203, "UI/Prefabs/Container/UIMonthEventPopup");
        _paths.Add(351204, "UI/Prefabs/Container/UIChatLargeGuild");
        _paths.Add(351205, "UI/Prefabs/Container/UIChatCharacterInfo");
        _paths.Add(351206, "UI/Prefabs/Container/UICostume");
        // From 351207 the block mixes ScrollItem, Common and Button prefabs. 351210 to 351212 are
        // Button paths whose file names begin with an underscore, and FindKey needs that
        // underscore to match.
        _paths.Add(351207, "UI/Prefabs/ScrollItem/UICostumeSlot");
        _paths.Add(351208, "UI/Prefabs/ScrollItem/UICostumeClothSlot");
        _paths.Add(351209, "UI/Prefabs/Common/UIBtnTitlePremiumPowder");
        _paths.Add(351210, "UI/Prefabs/Button/_containerQuestState");
        _paths.Add(351211, "UI/Prefabs/Button/_imgNewQuest");
        _paths.Add(351212, "UI/Prefabs/Button/_imgSelectedQuest");
        // 351213 to 351234 are mostly ScrollItem slots; 351221 is absent. Example:
        // Transition(351228) returns "UI/Prefabs/ScrollItem/UIPostBoxSlot".
        _paths.Add(351213, "UI/Prefabs/ScrollItem/UIAchieveSlot");
        _paths.Add(351214, "UI/Prefabs/ScrollItem/UIBuffSlot");
        _paths.Add(351215, "UI/Prefabs/ScrollItem/UICashShopSlot");
        _paths.Add(351216, "UI/Prefabs/ScrollItem/UICharacterSlot");
        _paths.Add(351217, "UI/Prefabs/ScrollItem/UIChatLargeSlot");
        _paths.Add(351218, "UI/Prefabs/ScrollItem/UICommonModeRewardSlot");
        _paths.Add(351219, "UI/Prefabs/ScrollItem/UICommonModeSlot");
        _paths.Add(351220, "UI/Prefabs/ScrollItem/UIEquipAlchemySlot");
        _paths.Add(351222, "UI/Prefabs/ScrollItem/UIFriendListSlot");
        _paths.Add(351223, "UI/Prefabs/ScrollItem/UIGetItemInStageSlotObj");
        _paths.Add(351224, "UI/Prefabs/ScrollItem/UIMaterialSelectSlot");
        _paths.Add(351225, "UI/Prefabs/ScrollItem/UIOtherPlayerCharactersInfoSlot");
        _paths.Add(351226, "UI/Prefabs/ScrollItem/UIPartyInviteSlot");
        _paths.Add(351227, "UI/Prefabs/ScrollItem/UIPetInfoSlot");
        _paths.Add(351228, "UI/Prefabs/ScrollItem/UIPostBoxSlot");
        _paths.Add(351229, "UI/Prefabs/ScrollItem/UIQuestSlot");
        _paths.Add(351230, "UI/Prefabs/ScrollItem/UIResultBuyRuneSlot");
        _paths.Add(351231, "UI/Prefabs/ScrollItem/UIRuneInvenSlot");
        _paths.Add(351232, "UI/Prefabs/ScrollItem/UISkillInfoSlot");
        _paths.Add(351233, "UI/Prefabs/ScrollItem/UIStageRankRewardSlot");
        _paths.Add(351234, "UI/Prefabs/ScrollItem/UIVipSlot");
        // 351235 to 351277 again mix Container, Common, Button and SimpleSprite prefabs. 351251,
        // 351265 and 351267 are absent.
        _paths.Add(351235, "UI/Prefabs/SimpleSprite/UIImgContentsLock");
        _paths.Add(351236, "UI/Prefabs/Button/UIBtnAlert");
        _paths.Add(351237, "UI/Prefabs/Container/UISmallMent");
        _paths.Add(351238, "UI/Prefabs/Container/UICtnAlert");
        _paths.Add(351239, "UI/Prefabs/Container/UIModeInfinityHUD");
        _paths.Add(351240, "UI/Prefabs/Container/UIOtherPlayerRequestPopup");
        _paths.Add(351241, "UI/Prefabs/Container/UIPremiumShop");
        _paths.Add(351242, "UI/Prefabs/Container/UIRenamePopup");
        _paths.Add(351243, "UI/Prefabs/Container/UILevelUpPackagePopup");
        _paths.Add(351244, "UI/Prefabs/Container/UIModeBossRelayHUD");
        _paths.Add(351245, "UI/Prefabs/Container/UICtnHpBarBossRelay");
        _paths.Add(351246, "UI/Prefabs/Container/UIModeRewardBossRelay");
        _paths.Add(351247, "UI/Prefabs/Container/UIPurchaseEventPackagePopup");
        _paths.Add(351248, "UI/Prefabs/Container/UISpecialAttend");
        _paths.Add(351249, "UI/Prefabs/Container/UISquareGuildPlayerName");
        _paths.Add(351250, "UI/Prefabs/Container/UIDailyBuy");
        _paths.Add(351252, "UI/Prefabs/Container/UIStageAchieve");
        _paths.Add(351253, "UI/Prefabs/Container/UIEquipLevelUp");
        _paths.Add(351254, "UI/Prefabs/Container/UIItemTooltip");
        _paths.Add(351255, "UI/Prefabs/Container/UITimer");
        _paths.Add(351256, "UI/Prefabs/Container/UIEquipBatchDecompose");
        _paths.Add(351257, "UI/Prefabs/Container/UIStageRewardNew");
        _paths.Add(351258, "UI/Prefabs/Common/UIStageClearRewardCard");
        _paths.Add(351259, "UI/Prefabs/Container/UICtnCriticalSkillValue");
        _paths.Add(351260, "UI/Prefabs/Container/UIStageMissionPopUp");
        _paths.Add(351261, "UI/Prefabs/Common/UIBtnTitleStageInstant");
        _paths.Add(351262, "UI/Prefabs/Container/UIStageFailPopup");
        _paths.Add(351263, "UI/Prefabs/Container/UIWorkingBar");
        _paths.Add(351264, "UI/Prefabs/Container/UIRuneComposeRoot");
        _paths.Add(351266, "UI/Prefabs/Container/UIRuneDesignCompose");
        _paths.Add(351268, "UI/Prefabs/Container/UIRuneCreateShop");
        _paths.Add(351269, "UI/Prefabs/ScrollItem/UIRuneCreateShopSlot");
        _paths.Add(351270, "UI/Prefabs/Container/UIRuneScrollRegistration");
        _paths.Add(351271, "UI/Prefabs/ScrollItem/UIRuneScrollSlot");
        _paths.Add(351272, "UI/Prefabs/Container/UIRuneCreateScrollInfo");
        _paths.Add(351273, "UI/Prefabs/ScrollItem/UIRuneEquipInfoSlot");
        _paths.Add(351274, "UI/Prefabs/Container/UIPetInfoLevelPopup");
        _paths.Add(351275, "UI/Prefabs/Container/UIPetUpgradePopup");
        _paths.Add(351276, "UI/Prefabs/Container/UIRuneComposeInfo");
        _paths.Add(351277, "UI/Prefabs/ScrollItem/UIRuneComposeInfoSlot");
        // The key jumps from 351277 to 351374. 351278 to 351373 are all absent, so every one of
        // them gives null from Transition and true from IsAssetBundle.
        _paths.Add(351374, "UI/Prefabs/Container/UISummonMileage");
        _paths.Add(351375, "UI/Prefabs/ScrollItem/UIResultBuyItemSlot");
        _paths.Add(351376, "UI/Prefabs/Container/UIResultBuyItem");
        _paths.Add(351377, "UI/Prefabs/Container/UIResultBuyOneItem");
        // 454110 to 455900 are four sound paths under Sounds. Example:
        // FindKey("sounds/ui/fx_ui_button_basic") returns 454501.
        _paths.Add(454110, "Sounds/Bgm/bgm_title");
        _paths.Add(454501, "Sounds/UI/fx_ui_button_basic");
        _paths.Add(454544, "Sounds/UI/fx_ui_effect_warning");
        _paths.Add(455900, "Sounds/Object/Building/fx_ambient_fishing");
        // 565933 is a single wizard effect prefab, the one Players effect path in the table.
        _paths.Add(565933, "Prefabs/Effect/Actor/Players/Wizard/wizard_knockback_atk01_effect");
        // 567701 to 567789 are interface prefabs plus the CameraDirection path at 567779. Example:
        // Transition(567779) returns "CameraDirection/VillageEnter".
        _paths.Add(567701, "UI/Prefabs/Container/UIContentsGuide");
        _paths.Add(567702, "UI/Prefabs/Container/UIModePvpPromotion");
        _paths.Add(567703, "UI/Prefabs/Container/UIDropOut");
        _paths.Add(567740, "UI/Prefabs/Button/UIBtnToolTipEquipSet");
        _paths.Add(567741, "UI/Prefabs/Container/UIModeBossRelayPromotion");
        _paths.Add(567749, "UI/Prefabs/Button/UIImgFriendFind");
        _paths.Add(567770, "UI/Prefabs/Container/UIHUDEvent");
        _paths.Add(567771, "UI/Prefabs/Button/UIBtnDailyEvent");
        _paths.Add(567772, "UI/Prefabs/Container/UIDailyEvent");
        _paths.Add(567773, "UI/Prefabs/Button/UIBtnDailySelect");
        _paths.Add(567774, "UI/Prefabs/Container/UILastSeasonReward");
        _paths.Add(567775, "UI/Prefabs/Button/UIBtnLastSeasonReward");
        _paths.Add(567776, "UI/Prefabs/Button/UIBtnFriendSendAll");
        _paths.Add(567779, "CameraDirection/VillageEnter");
        _paths.Add(567786, "UI/Prefabs/Container/UIDailyMission");
        _paths.Add(567787, "UI/Prefabs/Button/UIBtnDailyMission");
        _paths.Add(567788, "UI/Prefabs/Button/UIBtnDailyCompleteMission");
        _paths.Add(567789, "UI/Prefabs/Button/UIBtnDailyMissionLock");
        _paths.Add(567896, "UI/Prefabs/Container/UIQuestChapterStart");
        _paths.Add(567897, "UI/Prefabs/Container/UIQuestChapterEnd");
        _paths.Add(567903, "UI/Prefabs/Button/UIImgEquipChange");
        // 567907 is a fourth shadow texture, kept apart from the three at 4001 to 4003 in the same
        // folder.
        _paths.Add(567907, "Effects/Common/Shadow/Textures/Shadow_orc");
        _paths.Add(567909, "UI/Prefabs/Container/UINoticeBoard");
        _paths.Add(567916, "UI/Prefabs/Container/UIFishingLog");
        // 567918 to 567937 map twenty consecutive keys to icon_guild_emblem_1 to
        // icon_guild_emblem_20, so Transition(567917 + n) gives emblem n for n from 1 to 20.
        // Example: Transition(567930) returns emblem_13. 567917 itself is absent.
        _paths.Add(567918, "UI/Textures/GuildEmblem/icon_guild_emblem_1");
        _paths.Add(567919, "UI/Textures/GuildEmblem/icon_guild_emblem_2");
        _paths.Add(567920, "UI/Textures/GuildEmblem/icon_guild_emblem_3");
        _paths.Add(567921, "UI/Textures/GuildEmblem/icon_guild_emblem_4");
        _paths.Add(567922, "UI/Textures/GuildEmblem/icon_guild_emblem_5");
        _paths.Add(567923, "UI/Textures/GuildEmblem/icon_guild_emblem_6");
        _paths.Add(567924, "UI/Textures/GuildEmblem/icon_guild_emblem_7");
        _paths.Add(567925, "UI/Textures/GuildEmblem/icon_guild_emblem_8");
        _paths.Add(567926, "UI/Textures/GuildEmblem/icon_guild_emblem_9");
        _paths.Add(567927, "UI/Textures/GuildEmblem/icon_guild_emblem_10");
        _paths.Add(567928, "UI/Textures/GuildEmblem/icon_guild_emblem_11");
        _paths.Add(567929, "UI/Textures/GuildEmblem/icon_guild_emblem_12");
        _paths.Add(567930, "UI/Textures/GuildEmblem/icon_guild_emblem_13");
        _paths.Add(567931, "UI/Textures/GuildEmblem/icon_guild_emblem_14");
        _paths.Add(567932, "UI/Textures/GuildEmblem/icon_guild_emblem_15");
        _paths.Add(567933, "UI/Textures/GuildEmblem/icon_guild_emblem_16");
        _paths.Add(567934, "UI/Textures/GuildEmblem/icon_guild_emblem_17");
        _paths.Add(567935, "UI/Textures/GuildEmblem/icon_guild_emblem_18");
        _paths.Add(567936, "UI/Textures/GuildEmblem/icon_guild_emblem_19");
        _paths.Add(567937, "UI/Textures/GuildEmblem/icon_guild_emblem_20");
        _paths.Add(567938, "UI/Prefabs/Container/UICompleteFoundingGuild");
        // 567940 to 567951 are fishing animations in runs of three, start, loop and end, for
        // Archer, Knight, Wizard and then Wizard hair. Example: Transition(567944) returns
        // pc_knight_fishing_loop_001.
        _paths.Add(567940, "characters/player/Archer/Animation/pc_archer_fishing_start_001");
        _paths.Add(567941, "characters/player/Archer/Animation/pc_archer_fishing_loop_001");
        _paths.Add(567942, "characters/player/Archer/Animation/pc_archer_fishing_end_001");
        _paths.Add(567943, "characters/player/Knight/Animation/pc_knight_fishing_start_001");
        _paths.Add(567944, "characters/player/Knight/Animation/pc_knight_fishing_loop_001");
        _paths.Add(567945, "characters/player/Knight/Animation/pc_knight_fishing_end_001");
        _paths.Add(567946, "characters/player/Wizard/Animation/pc_wizard_fishing_start_001");
        _paths.Add(567947, "characters/player/Wizard/Animation/pc_wizard_fishing_loop_001");
        _paths.Add(567948, "characters/player/Wizard/Animation/pc_wizard_fishing_end_001");
        _paths.Add(567949, "characters/player/Wizard/Animation/hair_fishing_start_001");
        _paths.Add(567950, "characters/player/Wizard/Animation/hair_fishing_loop_001");
        _paths.Add(567951, "characters/player/Wizard/Animation/hair_fishing_end_001");
        _paths.Add(567952, "UI/Prefabs/Container/UIWelcomeJoinGuild");
        // 568088 to 568093 give the hammerlin fishing animations under a lower-case animation
        // folder. The three hair file names match 567949 to 567951, but the folders differ, so
        // FindKey keeps them apart.
        _paths.Add(568088, "characters/player/hammerlin/animation/pc_hammerlin_fishing_start_001");
        _paths.Add(568089, "characters/player/hammerlin/animation/pc_hammerlin_fishing_loop_001");
        _paths.Add(568090, "characters/player/hammerlin/animation/pc_hammerlin_fishing_end_001");
        _paths.Add(568091, "characters/player/hammerlin/animation/hair_fishing_start_001");
        _paths.Add(568092, "characters/player/hammerlin/animation/hair_fishing_loop_001");
        _paths.Add(568093, "characters/player/hammerlin/animation/hair_fishing_end_001");
        // 568100 to 568133 are costume textures: first eight set images, then the costype images
        // grouped by armor, head, subweapon and weapon, each with _1 and _2. Subweapon has knight
        // entries only, at 568124 and 568125.
        _paths.Add(568100, "UI/Textures/Costume/costum_archer_set_1");
        _paths.Add(568101, "UI/Textures/Costume/costum_archer_set_2");
        _paths.Add(568102, "UI/Textures/Costume/costum_hammerlin_set_1");
        _paths.Add(568103, "UI/Textures/Costume/costum_hammerlin_set_2");
        _paths.Add(568104, "UI/Textures/Costume/costum_knight_set_1");
        _paths.Add(568105, "UI/Textures/Costume/costum_knight_set_2");
        _paths.Add(568106, "UI/Textures/Costume/costum_wizard_set_1");
        _paths.Add(568107, "UI/Textures/Costume/costum_wizard_set_2");
        _paths.Add(568108, "UI/Textures/Costume/armor_archer_costype_1");
        _paths.Add(568109, "UI/Textures/Costume/armor_archer_costype_2");
        _paths.Add(568110, "UI/Textures/Costume/armor_hammerlin_costype_1");
        _paths.Add(568111, "UI/Textures/Costume/armor_hammerlin_costype_2");
        _paths.Add(568112, "UI/Textures/Costume/armor_knight_costype_1");
        _paths.Add(568113, "UI/Textures/Costume/armor_knight_costype_2");
        _paths.Add(568114, "UI/Textures/Costume/armor_wizard_costype_1");
        _paths.Add(568115, "UI/Textures/Costume/armor_wizard_costype_2");
        _paths.Add(568116, "UI/Textures/Costume/head_archer_costype_1");
        _paths.Add(568117, "UI/Textures/Costume/head_archer_costype_2");
        _paths.Add(568118, "UI/Textures/Costume/head_hammerlin_costype_1");
        _paths.Add(568119, "UI/Textures/Costume/head_hammerlin_costype_2");
        _paths.Add(568120, "UI/Textures/Costume/head_knight_costype_1");
        _paths.Add(568121, "UI/Textures/Costume/head_knight_costype_2");
        _paths.Add(568122, "UI/Textures/Costume/head_wizard_costype_1");
        _paths.Add(568123, "UI/Textures/Costume/head_wizard_costype_2");
        _paths.Add(568124, "UI/Textures/Costume/subweapon_knight_costype_1");
        _paths.Add(568125, "UI/Textures/Costume/subweapon_knight_costype_2");
        _paths.Add(568126, "UI/Textures/Costume/weapon_archer_costype_1");
        _paths.Add(568127, "UI/Textures/Costume/weapon_archer_costype_2");
        _paths.Add(568128, "UI/Textures/Costume/weapon_hammerlin_costype_1");
        _paths.Add(568129, "UI/Textures/Costume/weapon_hammerlin_costype_2");
        _paths.Add(568130, "UI/Textures/Costume/weapon_knight_costype_1");
        _paths.Add(568131, "UI/Textures/Costume/weapon_knight_costype_2");
        _paths.Add(568132, "UI/Textures/Costume/weapon_wizard_costype_1");
        _paths.Add(568133, "UI/Textures/Costume/weapon_wizard_costype_2");
        // 568203 to 568209 cover training assignment prefabs and textures; 568306 to 568315 are a
        // separate run of interface prefabs. Keys 568210 to 568305 are absent.
        _paths.Add(568203, "UI/Prefabs/Container/UITrainingAssignment");
        _paths.Add(568204, "UI/Prefabs/Container/UITrainingListItem");
        _paths.Add(568205, "UI/Textures/TrainingAssignment/icon_gem_normal");
        _paths.Add(568206, "UI/Textures/TrainingAssignment/icon_herocoin_normal_m");
        _paths.Add(568207, "UI/Textures/TrainingAssignment/icon_strengthen_armor_lv1");
        _paths.Add(568208, "UI/Textures/TrainingAssignment/icon_strengthen_weapon_lv1");
        _paths.Add(568209, "UI/Textures/TrainingAssignment/icon_strengthen_weapon_lv2");
        _paths.Add(568306, "UI/Prefabs/Button/UIItem");
        _paths.Add(568307, "UI/Prefabs/Container/UIEquipEnchant");
        _paths.Add(568308, "UI/Prefabs/Container/UIPieceProducedItem");
        _paths.Add(568309, "UI/Prefabs/ScrollItem/UIPieceProducedItemSlot");
        _paths.Add(568310, "UI/Prefabs/ScrollItem/UIPieceProducedItemSlotChild");
        _paths.Add(568311, "UI/Prefabs/Button/UIStageInstant");
        _paths.Add(568312, "UI/Prefabs/Button/UIPetIcon");
        _paths.Add(568313, "UI/Prefabs/Container/UIItemOptionChange");
        _paths.Add(568314, "UI/Prefabs/Container/UIOptionListContainer");
        _paths.Add(568315, "UI/Prefabs/Container/UIItemOptionChangeResult");
        // 880000 to 880005 are PVP frame textures in alphabetical order of grade name, not by any
        // rank order: bronze, diamond, gold, hero, platinum, silver.
        _paths.Add(880000, "UI/Textures/AsyncGrade/Frame/img_PVP_frame_bronze");
        _paths.Add(880001, "UI/Textures/AsyncGrade/Frame/img_PVP_frame_diamond");
        _paths.Add(880002, "UI/Textures/AsyncGrade/Frame/img_PVP_frame_gold");
        _paths.Add(880003, "UI/Textures/AsyncGrade/Frame/img_PVP_frame_hero");
        _paths.Add(880004, "UI/Textures/AsyncGrade/Frame/img_PVP_frame_platinum");
        _paths.Add(880005, "UI/Textures/AsyncGrade/Frame/img_PVP_frame_silver");
        // 880006 to 880030 are grade icons, also alphabetical: bronze 01 to 05, diamond 01 to 03,
        // gold 01 to 05, hero 01 to 02, platinum 01 to 05, silver 01 to 05. Grades have different
        // counts, so no fixed step between keys picks one grade. Example: Transition(880019)
        // returns img_PVP_hero01.
        _paths.Add(880006, "UI/Textures/AsyncGrade/Icon/img_PVP_bronze01");
        _paths.Add(880007, "UI/Textures/AsyncGrade/Icon/img_PVP_bronze02");
        _paths.Add(880008, "UI/Textures/AsyncGrade/Icon/img_PVP_bronze03");
        _paths.Add(880009, "UI/Textures/AsyncGrade/Icon/img_PVP_bronze04");
        _paths.Add(880010, "UI/Textures/AsyncGrade/Icon/img_PVP_bronze05");
        _paths.Add(880011, "UI/Textures/AsyncGrade/Icon/img_PVP_diamond01");
        _paths.Add(880012, "UI/Textures/AsyncGrade/Icon/img_PVP_diamond02");
        _paths.Add(880013, "UI/Textures/AsyncGrade/Icon/img_PVP_diamond03");
        _paths.Add(880014, "UI/Textures/AsyncGrade/Icon/img_PVP_gold01");
        _paths.Add(880015, "UI/Textures/AsyncGrade/Icon/img_PVP_gold02");
        _paths.Add(880016, "UI/Textures/AsyncGrade/Icon/img_PVP_gold03");
        _paths.Add(880017, "UI/Textures/AsyncGrade/Icon/img_PVP_gold04");
        _paths.Add(880018, "UI/Textures/AsyncGrade/Icon/img_PVP_gold05");
        _paths.Add(880019, "UI/Textures/AsyncGrade/Icon/img_PVP_hero01");
        _paths.Add(880020, "UI/Textures/AsyncGrade/Icon/img_PVP_hero02");
        _paths.Add(880021, "UI/Textures/AsyncGrade/Icon/img_PVP_platinum01");
        _paths.Add(880022, "UI/Textures/AsyncGrade/Icon/img_PVP_platinum02");
        _paths.Add(880023, "UI/Textures/AsyncGrade/Icon/img_PVP_platinum03");
        _paths.Add(880024, "UI/Textures/AsyncGrade/Icon/img_PVP_platinum04");
        _paths.Add(880025, "UI/Textures/AsyncGrade/Icon/img_PVP_platinum05");
        _paths.Add(880026, "UI/Textures/AsyncGrade/Icon/img_PVP_silver01");
        _paths.Add(880027, "UI/Textures/AsyncGrade/Icon/img_PVP_silver02");
        _paths.Add(880028, "UI/Textures/AsyncGrade/Icon/img_PVP_silver03");
        _paths.Add(880029, "UI/Textures/AsyncGrade/Icon/img_PVP_silver04");
        _paths.Add(880030, "UI/Textures/AsyncGrade/Icon/img_PVP_silver05");
        // 880031 to 880036 are absent. 880037 to 880044 map to img_PVP_rank_list_1 to _8, so
        // Transition(880036 + n) gives list n for n from 1 to 8.
        _paths.Add(880037, "UI/Textures/PvpGrade/img_PVP_rank_list_1");
        _paths.Add(880038, "UI/Textures/PvpGrade/img_PVP_rank_list_2");
        _paths.Add(880039, "UI/Textures/PvpGrade/img_PVP_rank_list_3");
        _paths.Add(880040, "UI/Textures/PvpGrade/img_PVP_rank_list_4");
        _paths.Add(880041, "UI/Textures/PvpGrade/img_PVP_rank_list_5");
        _paths.Add(880042, "UI/Textures/PvpGrade/img_PVP_rank_list_6");
        _paths.Add(880043, "UI/Textures/PvpGrade/img_PVP_rank_list_7");
        _paths.Add(880044, "UI/Textures/PvpGrade/img_PVP_rank_list_8");
        // 880045 to 880068 are stage icons, normal 1 to 12 followed by hard 1 to 12.
        // Transition(880044 + n) gives normal n and Transition(880056 + n) gives hard n for n from
        // 1 to 12. Example: 880060 is img_stage_hard4.
        _paths.Add(880045, "UI/Textures/MoveDungeonIcon/img_stage_normal1");
        _paths.Add(880046, "UI/Textures/MoveDungeonIcon/img_stage_normal2");
        _paths.Add(880047, "UI/Textures/MoveDungeonIcon/img_stage_normal3");
        _paths.Add(880048, "UI/Textures/MoveDungeonIcon/img_stage_normal4");
        _paths.Add(880049, "UI/Textures/MoveDungeonIcon/img_stage_normal5");
        _paths.Add(880050, "UI/Textures/MoveDungeonIcon/img_stage_normal6");
        _paths.Add(880051, "UI/Textures/MoveDungeonIcon/img_stage_normal7");
        _paths.Add(880052, "UI/Textures/MoveDungeonIcon/img_stage_normal8");
        _paths.Add(880053, "UI/Textures/MoveDungeonIcon/img_stage_normal9");
        _paths.Add(880054, "UI/Textures/MoveDungeonIcon/img_stage_normal10");
        _paths.Add(880055, "UI/Textures/MoveDungeonIcon/img_stage_normal11");
        _paths.Add(880056, "UI/Textures/MoveDungeonIcon/img_stage_normal12");
        _paths.Add(880057, "UI/Textures/MoveDungeonIcon/img_stage_hard1");
        _paths.Add(880058, "UI/Textures/MoveDungeonIcon/img_stage_hard2");
        _paths.Add(880059, "UI/Textures/MoveDungeonIcon/img_stage_hard3");
        _paths.Add(880060, "UI/Textures/MoveDungeonIcon/img_stage_hard4");
        _paths.Add(880061, "UI/Textures/MoveDungeonIcon/img_stage_hard5");
        _paths.Add(880062, "UI/Textures/MoveDungeonIcon/img_stage_hard6");
        _paths.Add(880063, "UI/Textures/MoveDungeonIcon/img_stage_hard7");
        _paths.Add(880064, "UI/Textures/MoveDungeonIcon/img_stage_hard8");
        _paths.Add(880065, "UI/Textures/MoveDungeonIcon/img_stage_hard9");
        _paths.Add(880066, "UI/Textures/MoveDungeonIcon/img_stage_hard10");
        _paths.Add(880067, "UI/Textures/MoveDungeonIcon/img_stage_hard11");
        _paths.Add(880068, "UI/Textures/MoveDungeonIcon/img_stage_hard12");
        // 920296 to 920718 are four zone prefabs whose file names include hyphens, such as
        // Zone_8-1-1. FindKey compares whole strings, so the hyphens must match exactly.
        _paths.Add(920296, "Prefabs/Stage/Chapter004/Chapter004_Stage008/Chapter004_Stage008_Zone_8-1-1");
        _paths.Add(920446, "Prefabs/Stage/Chapter006/Chapter006_Stage007/Chapter006_Stage007_Zone_7-1-2");
        _paths.Add(920448, "Prefabs/Stage/Chapter006/Chapter006_Stage007/Chapter006_Stage007_Zone_7-2-2");
        _paths.Add(920718, "Prefabs/Stage/Chapter009/Chapter009_Stage008/Chapter009_Stage008_Zone_8-3-2");
        // 929000 is the one Scenes path; all other entries name prefabs, textures, materials,
        // sounds, animations or Etc files.
        _paths.Add(929000, "Scenes/Stage/Tutorial/Tutorial");
        // 951035 stands alone in the 951000 range; the consumable textures start at 953001.
        _paths.Add(951035, "UI/Textures/Material/material_craft_material_18");
        // 953001 to 953019 map to consumable_basic_1 to _19, so Transition(953000 + n) gives basic
        // n for n from 1 to 19.
        _paths.Add(953001, "UI/Textures/Consumable/consumable_basic_1");
        _paths.Add(953002, "UI/Textures/Consumable/consumable_basic_2");
        _paths.Add(953003, "UI/Textures/Consumable/consumable_basic_3");
        _paths.Add(953004, "UI/Textures/Consumable/consumable_basic_4");
        _paths.Add(953005, "UI/Textures/Consumable/consumable_basic_5");
        _paths.Add(953006, "UI/Textures/Consumable/consumable_basic_6");
        _paths.Add(953007, "UI/Textures/Consumable/consumable_basic_7");
        _paths.Add(953008, "UI/Textures/Consumable/consumable_basic_8");
        _paths.Add(953009, "UI/Textures/Consumable/consumable_basic_9");
        _paths.Add(953010, "UI/Textures/Consumable/consumable_basic_10");
        _paths.Add(953011, "UI/Textures/Consumable/consumable_basic_11");
        _paths.Add(953012, "UI/Textures/Consumable/consumable_basic_12");
        _paths.Add(953013, "UI/Textures/Consumable/consumable_basic_13");
        _paths.Add(953014, "UI/Textures/Consumable/consumable_basic_14");
        _paths.Add(953015, "UI/Textures/Consumable/consumable_basic_15");
        _paths.Add(953016, "UI/Textures/Consumable/consumable_basic_16");
        _paths.Add(953017, "UI/Textures/Consumable/consumable_basic_17");
        _paths.Add(953018, "UI/Textures/Consumable/consumable_basic_18");
        _paths.Add(953019, "UI/Textures/Consumable/consumable_basic_19");
        // 953020 to 953025 contain a space in the file name. Transition returns it unchanged, and
        // FindKey needs the space to return one of these keys; an underscore in its place gives 0.
        _paths.Add(953020, "UI/Textures/Consumable/consumable_equip enchant_1");
        _paths.Add(953021, "UI/Textures/Consumable/consumable_equip enchant_2");
        _paths.Add(953022, "UI/Textures/Consumable/consumable_equip enchant_3");
        _paths.Add(953023, "UI/Textures/Consumable/consumable_equip enchant_4");
        _paths.Add(953024, "UI/Textures/Consumable/consumable_equip enchant_5");
        _paths.Add(953025, "UI/Textures/Consumable/consumable_equip enchant_6");
        // The recoup pair at 953026 and 953027 is followed by consumable_rune_1 to _22 at 953028
        // to 953049, so Transition(953027 + n) gives rune n for n from 1 to 22.
        _paths.Add(953026, "UI/Textures/Consumable/consumable_recoup_1");
        _paths.Add(953027, "UI/Textures/Consumable/consumable_recoup_2");
        _paths.Add(953028, "UI/Textures/Consumable/consumable_rune_1");
        _paths.Add(953029, "UI/Textures/Consumable/consumable_rune_2");
        _paths.Add(953030, "UI/Textures/Consumable/consumable_rune_3");
        _paths.Add(953031, "UI/Textures/Consumable/consumable_rune_4");
        _paths.Add(953032, "UI/Textures/Consumable/consumable_rune_5");
        _paths.Add(953033, "UI/Textures/Consumable/consumable_rune_6");
        _paths.Add(953034, "UI/Textures/Consumable/consumable_rune_7");
        _paths.Add(953035, "UI/Textures/Consumable/consumable_rune_8");
        _paths.Add(953036, "UI/Textures/Consumable/consumable_rune_9");
        _paths.Add(953037, "UI/Textures/Consumable/consumable_rune_10");
        _paths.Add(953038, "UI/Textures/Consumable/consumable_rune_11");
        _paths.Add(953039, "UI/Textures/Consumable/consumable_rune_12");
        _paths.Add(953040, "UI/Textures/Consumable/consumable_rune_13");
        _paths.Add(953041, "UI/Textures/Consumable/consumable_rune_14");
        _paths.Add(953042, "UI/Textures/Consumable/consumable_rune_15");
        _paths.Add(953043, "UI/Textures/Consumable/consumable_rune_16");
        _paths.Add(953044, "UI/Textures/Consumable/consumable_rune_17");
        _paths.Add(953045, "UI/Textures/Consumable/consumable_rune_18");
        _paths.Add(953046, "UI/Textures/Consumable/consumable_rune_19");
        _paths.Add(953047, "UI/Textures/Consumable/consumable_rune_20");
        _paths.Add(953048, "UI/Textures/Consumable/consumable_rune_21");
        _paths.Add(953049, "UI/Textures/Consumable/consumable_rune_22");
        // 953050 to 953052 are pet consumables and 953053 the single option-change icon.
        _paths.Add(953050, "UI/Textures/Consumable/consumable_pet_1");
        _paths.Add(953051, "UI/Textures/Consumable/consumable_pet_2");
        _paths.Add(953052, "UI/Textures/Consumable/consumable_pet_3");
        _paths.Add(953053, "UI/Textures/Consumable/consumable_option_change_1");
        // 980000 to 980003 are interface prefabs added after the consumables.
        _paths.Add(980000, "UI/Prefabs/Container/UIServerList");
        _paths.Add(980001, "UI/Prefabs/ScrollItem/UIServerListSlot");
        _paths.Add(980002, "UI/Prefabs/Button/UIServerInfo");
        _paths.Add(980003, "UI/Prefabs/ScrollItem/UIDailyListSlot");
        // The last two keys point into Etc. They are the final entries added, so for any scan that
        // enumerates in insertion order they come last.
        _paths.Add(980004, "Etc/chatword_filter");
        _paths.Add(980005, "Etc/nickname_filter");
    }
}
