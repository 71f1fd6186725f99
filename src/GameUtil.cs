using System;
using System.Collections.Generic;
using System.Text;
using Constants;
using UnityEngine;

/// <summary>
/// Helpers shared by the whole client: bit marks, table codes, buffs and skills read from the
/// data table, enemy search, transforms, player preferences, ELO grades and text formatting.
/// </summary>
public static class GameUtil
{
    /// <summary>
    /// Result of an aim correction: whether an enemy was found, and where.
    /// </summary>
    public class PositionInfo
    {
        public bool _Hit;
        public Vector3 _Position;
        public ObjectBase _selectObj;
    }

    /// <summary>
    /// Levels as the server sends them, as level codes: a character has a normal and a paragon
    /// level.
    /// </summary>
    public static class Level
    {
        public enum Group
        {
            Normal,
            Paragon,
            Max,
        }

        private static readonly string[] _levelCodeKeys = { "character_level_code", "character_paragon_code" };

        /// <summary>
        /// The level a level code stands for: the codes are a base (310110000 normal, 310210000
        /// paragon) plus the level, as CharacterInfo.GetLevelCode makes them.
        /// </summary>
        public static int GetLevel(int levelCode)
        {
            return levelCode % 10000;
        }

        public static int[] GetLevels(int levelCode, int paragonLevelCode)
        {
            return new int[] { GetLevel(levelCode), GetLevel(paragonLevelCode) };
        }

        /// <summary>
        /// The levels of a character of a reply; a level code the reply lacks gives level 0.
        /// </summary>
        public static int[] GetLevels(Dictionary<string, object> character)
        {
            int[] levels = new int[(int)Group.Max];
            for (int i = 0; i < levels.Length; ++i)
            {
                if (character.ContainsKey(_levelCodeKeys[i]))
                {
                    levels[i] = GetLevel(Convert.ToInt32(character[_levelCodeKeys[i]]));
                }
            }
            return levels;
        }
    }

    /// <summary>
    /// Numbers of the system texts the client sends along with requests.
    /// </summary>
    public static class StringKey
    {
        public static class ReferenceCoin
        {
            public const int STRING_ID = 920101030;
        }
    }

    private const string EnvironmentSettingKey = "EnvironmentSetting";
    /// <summary>
    /// The settings of a device that saved none yet, in the order UIEnvironmentSetting writes them:
    /// full music and effect volume, push alarm on, no simplified characters, quality 0, the
    /// highest square level, alarms on, the first language.
    /// </summary>
    private const string DefaultEnvironmentSetting = "1,1,1,0,0,3,1,0";
    private const string EloKey = "ELO";
    private const int EloGradeTableCode = 710110000;
    private const int EloGradeCount = 10;
    private const float EloFactor = 32f;
    private static readonly string[] _scoreUnits = { "", "K", "M", "B", "T" };

    #region Marks
    /// <summary>
    /// True when value has any of the bits of mark.
    /// </summary>
    public static bool IsMarked(int value, int mark)
    {
        return (value & mark) != 0;
    }

    public static int SetMarked(int value, int mark, bool set)
    {
        return set ? (value | mark) : (value & ~mark);
    }

    /// <summary>
    /// Adds the bits of mark to value.
    /// </summary>
    public static int SetMarked(int value, int mark)
    {
        return value | mark;
    }

    public static int SetMarkedShift(int value, int shift, bool set)
    {
        return SetMarked(value, 1 << shift, set);
    }
    #endregion

    #region Codes
    /// <summary>
    /// The part of a code left after scaling, e.g. the two-digit table category of a nine-digit
    /// code with the default factor.
    /// </summary>
    public static int GetCategory(int code, float factor = 1e-07f)
    {
        return (int)(code * (double)factor);
    }

    /// <summary>
    /// The table code of a category; tables are named after it.
    /// </summary>
    public static int GetCategoryCode(CodeTableCategory category)
    {
        return (int)category;
    }

    /// <summary>
    /// The column's number; 0 when the row, the column or the cell is empty (a missing row raises
    /// no popup, as GetData's does).
    /// </summary>
    public static int ReadInt(int code, string columnName)
    {
        OBTARIX.DataTable dataTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        if (!dataTable.HasData(code, columnName))
        {
            return 0;
        }
        object value = dataTable.GetData(code, columnName);
        return (value == null || value is DBNull) ? 0 : Convert.ToInt32(value);
    }

    public static float ReadFloat(int code, string columnName)
    {
        OBTARIX.DataTable dataTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        if (!dataTable.HasData(code, columnName))
        {
            return 0f;
        }
        object value = dataTable.GetData(code, columnName);
        return (value == null || value is DBNull) ? 0f : Convert.ToSingle(value);
    }
    #endregion

    #region Buffs and skills
    /// <summary>
    /// The buff events a skill row gives (its buff1 and buff2 columns); a buff code of 0 gives
    /// none. Reach and scope are kept in hundredths.
    /// </summary>
    public static List<BuffEvent> GetBuffs(int code, ObjectBase owner, ObjectBase target = null)
    {
        List<BuffEvent> buffEvents = new List<BuffEvent>();
        for (int index = 1; index <= 2; ++index)
        {
            string column = "buff" + index;
            int buffCode = ReadInt(code, column + "_code");
            if (buffCode == 0)
            {
                continue;
            }
            // The current-HP-down buff is a hit: its event carries the damage the receiver takes.
            BuffEventInfo info = buffCode == 330120001 ? new DamageEventInfo(code) : new BuffEventInfo(code);
            info._Owner = owner;
            info._Target = target;
            info._BuffCode = buffCode;
            info._BuffTotalTime = ReadFloat(code, column + "_time");
            info._BuffTickTime = ReadFloat(code, column + "_tictime");
            info._BuffValueType = (BuffValueType)ReadInt(code, column + "_type");
            info._BuffValue = ReadFloat(code, column + "_value");
            info._BuffReach = ReadFloat(code, column + "_reach") * 0.01f;
            info._BuffAreaType = (BuffAreaType)ReadInt(code, column + "_area_type");
            info._BuffAngle = ReadFloat(code, column + "_angle");
            info._BuffScope = ReadFloat(code, column + "_scope") * 0.01f;
            info._TargetType = (BuffTargrtType)ReadInt(code, column + "_target");
            buffEvents.Add(info is DamageEventInfo ? new DamageEvent((DamageEventInfo)info) : new BuffEvent(info));
        }
        return buffEvents;
    }

    public static List<BuffEvent> CloneBuffList(List<BuffEvent> buffEvents)
    {
        List<BuffEvent> clones = new List<BuffEvent>();
        if (buffEvents == null)
        {
            return clones;
        }
        for (int i = 0; i < buffEvents.Count; ++i)
        {
            clones.Add(buffEvents[i].Clone());
        }
        return clones;
    }

    /// <summary>
    /// The first form of each skill of the class: skills of the class that no other skill
    /// evolves into.
    /// </summary>
    public static List<int> GetClassBasicSkills(int classCode)
    {
        List<int> skillCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GetCategoryCode(CodeTableCategory.CharacterSkill));
        HashSet<int> evolvedCodes = new HashSet<int>();
        for (int i = 0; i < skillCodes.Count; ++i)
        {
            evolvedCodes.Add(ReadInt(skillCodes[i], "next_skill_code"));
        }
        List<int> basicSkills = new List<int>();
        for (int i = 0; i < skillCodes.Count; ++i)
        {
            if (ReadInt(skillCodes[i], "need_cha_class_code") == classCode && !evolvedCodes.Contains(skillCodes[i]))
            {
                basicSkills.Add(skillCodes[i]);
            }
        }
        return basicSkills;
    }

    /// <summary>
    /// The code of the form of basicSkillCode the player has learned (the skill itself or one it
    /// evolved into), or 0.
    /// </summary>
    public static int GetPlayerAlreadyLearnedSkillCode(List<CharacterSkill> playerSkills, int basicSkillCode)
    {
        int skillCode = basicSkillCode;
        while (skillCode > 0)
        {
            for (int i = 0; i < playerSkills.Count; ++i)
            {
                if (playerSkills[i]._Code == skillCode)
                {
                    return skillCode;
                }
            }
            skillCode = ReadInt(skillCode, "next_skill_code");
        }
        return 0;
    }

    /// <summary>
    /// True when the hero holds every evolve material the skill asks for.
    /// </summary>
    public static bool IsEvolveSkillMaterialItem(int skillCode)
    {
        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        for (int index = 1; index <= 5; ++index)
        {
            int itemCode = ReadInt(skillCode, "evolve_material_item" + index + "_code");
            if (itemCode <= 0)
            {
                continue;
            }
            int needCount = ReadInt(skillCode, "evolve_material_item" + index + "_count");
            if (SingletonBase<ItemManager>.Instance.GetInvenItemCount(heroSeq, itemCode) < needCount)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True for a skill that can still be levelled: its level is below its evolve maximum.
    /// </summary>
    public static bool IsPracticeSkill(int skillCode)
    {
        CharacterSkill skill = SingletonBase<CharacterSkillManager>.Instance.GetSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode);
        return skill != null && skill._Level < ReadInt(skillCode, "evolve_max");
    }

    /// <summary>
    /// The attack ratio of the skill the character has learned, in hundredths.
    /// </summary>
    public static float GetSkillDamage(int charSeq, int skillCode)
    {
        CharacterSkill skill = SingletonBase<CharacterSkillManager>.Instance.GetSkill(charSeq, skillCode);
        int code = (skill != null) ? skill._Code : skillCode;
        return ReadFloat(code, "res_atk") * 0.01f;
    }

    /// <summary>
    /// The status bonuses of the character's passive skills: each passive row gives a status type
    /// and a value.
    /// </summary>
    public static Dictionary<ObjectStatusType, double> GetSkillPassives(int charSeq)
    {
        Dictionary<ObjectStatusType, double> passives = new Dictionary<ObjectStatusType, double>();
        List<CharacterSkill> skills = SingletonBase<CharacterSkillManager>.Instance.GetSkillList(charSeq);
        if (skills == null)
        {
            return passives;
        }
        for (int i = 0; i < skills.Count; ++i)
        {
            int passiveCode = ReadInt(skills[i]._Code, "passive_code");
            if (passiveCode <= 0)
            {
                continue;
            }
            ObjectStatusType statusType = (ObjectStatusType)ReadInt(passiveCode, "status_type");
            double value;
            passives.TryGetValue(statusType, out value);
            passives[statusType] = value + ReadFloat(passiveCode, "status_value");
        }
        return passives;
    }

    public static int GetWeaponForgeLevel(int charSeq)
    {
        EquipmentItem weapon = SingletonBase<ItemManager>.Instance.GetCharacterEquipItem(charSeq, EquipmentParts.Weapon);
        return (weapon != null) ? weapon._EnchantLevel : 0;
    }

    /// <summary>
    /// The effect of a forged weapon: the effect row's prefab for the weapon's item type.
    /// </summary>
    public static int GetStrengthenEffectPathKey(int weaponItemCode, int effectCode, bool isPreview)
    {
        return ReadInt(effectCode, isPreview ? "preview_prefab_key" : "prefab_key");
    }

    public static Proj.EffectProjectileInfo GetDefaultEffectProjectileInfo(ObjectBase owner, List<BuffEvent> buffEvents)
    {
        Proj.EffectProjectileInfo info = new Proj.EffectProjectileInfo();
        info._Owner = owner;
        info._Buffs = buffEvents;
        return info;
    }
    #endregion

    #region Hero
    /// <summary>
    /// The hero strength shown to players: attack, defence and hit points together.
    /// </summary>
    public static int PlayerHS(Player player)
    {
        if (player == null || player._StatusRenewal == null)
        {
            return 0;
        }
        float attack = (player._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalAtkMin) + player._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalAtkMax)) * 0.5f;
        float defense = player._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalDef);
        float hp = player._StatusRenewal.GetResultStatus(ObjectResultStatus.MaxHp);
        return (int)(attack * 2f + defense * 2f + hp * 0.1f);
    }

    public static int GetOffense()
    {
        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        return (int)player._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalAtkMax);
    }

    public static int GetDefense()
    {
        Player player = SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot;
        return (int)player._StatusRenewal.GetResultStatus(ObjectResultStatus.NormalDef);
    }

    /// <summary>
    /// The VIP level of a VIP code: its last two digits.
    /// </summary>
    public static int VipCode2Level(int vipCode)
    {
        return vipCode % 100;
    }

    /// <summary>
    /// The costume codes a reply holds for a character: the equipped ones and the visible ones; a
    /// reply with none gives the three empty parts, as CostumeItemManager.GetRemoteCostume does.
    /// </summary>
    public static void GetCostumeArray(int charSeq, Dictionary<string, object> receivedData, out int[] equipedCostumes, out int[] visibleCostumes)
    {
        equipedCostumes = ToIntArray(receivedData, "costume_equip");
        visibleCostumes = ToIntArray(receivedData, "costume_visible");
    }

    /// <summary>
    /// The number a reply record holds under the key; 0 when the record, the key or the value is missing.
    /// </summary>
    public static int GetInt(Dictionary<string, object> data, string key)
    {
        if (data == null || !data.ContainsKey(key) || data[key] == null)
        {
            return 0;
        }
        return Convert.ToInt32(data[key]);
    }

    private static int[] ToIntArray(Dictionary<string, object> data, string key)
    {
        object value;
        if (data == null || !data.TryGetValue(key, out value) || !(value is System.Collections.IList))
        {
            return new int[3];
        }
        System.Collections.IList list = (System.Collections.IList)value;
        int[] array = new int[list.Count];
        for (int i = 0; i < list.Count; ++i)
        {
            array[i] = Convert.ToInt32(list[i]);
        }
        return array;
    }
    #endregion

    #region Search and geometry
    /// <summary>
    /// The nearest living enemy of owner within distance and the view angle, or null.
    /// </summary>
    public static ObjectBase SearchEnemy(ObjectBase owner, float distance, float angle, bool isNearest)
    {
        List<ObjectBase> objects = SingletonGameObjectBase<ObjectManager>.Instance.FindObjectList(owner, distance, owner._HostileForceGroup, angle, 0.099999994f, ObjectType.All, false);
        ObjectBase found = null;
        float foundDistance = float.MaxValue;
        for (int i = 0; i < objects.Count; ++i)
        {
            ObjectBase target = objects[i];
            if (target == null || target == owner || target._IsDie)
            {
                continue;
            }
            if (!isNearest)
            {
                return target;
            }
            float targetDistance = (target.transform.position - owner.transform.position).sqrMagnitude;
            if (targetDistance < foundDistance)
            {
                found = target;
                foundDistance = targetDistance;
            }
        }
        return found;
    }

    /// <summary>
    /// The angle in degrees between two directions on the ground plane.
    /// </summary>
    public static float ContAngle(Vector3 from, Vector3 to)
    {
        from.y = 0f;
        to.y = 0f;
        return Vector3.Angle(from, to);
    }

    /// <summary>
    /// A move that is not longer than maxLength on the ground plane.
    /// </summary>
    public static Vector3 CorrectMoveDelta(Vector3 delta, float maxLength)
    {
        delta.y = 0f;
        if (delta.magnitude > maxLength)
        {
            delta = delta.normalized * maxLength;
        }
        return delta;
    }

    /// <summary>
    /// True when point lies in front of the plane through planePoint, within distance of it.
    /// </summary>
    public static bool IsInthePlaneStart(Vector3 point, Vector3 planePoint, Vector3 planeNormal, float minDistance, float distance)
    {
        float d = Vector3.Dot(point - planePoint, planeNormal.normalized);
        return d >= -minDistance && d <= distance;
    }

    /// <summary>
    /// The radius of an object's body scaled by the object.
    /// </summary>
    public static float GetRadius(float radius, ObjectBase obj)
    {
        return radius * obj._Scale;
    }

    public static float EaseOutQuart(float start, float end, float value)
    {
        value--;
        end -= start;
        return -end * (value * value * value * value - 1f) + start;
    }

    public static int GetRandomRange(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static float GetRandomRange(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }
    #endregion

    #region Transforms
    public static Transform FindTransformByName(Transform root, string name)
    {
        if (root.name == name)
        {
            return root;
        }
        for (int i = 0; i < root.childCount; ++i)
        {
            Transform found = FindTransformByName(root.GetChild(i), name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public static void FindTransformsByName(Transform root, string name, List<Transform> results)
    {
        if (root.name == name)
        {
            results.Add(root);
        }
        for (int i = 0; i < root.childCount; ++i)
        {
            FindTransformsByName(root.GetChild(i), name, results);
        }
    }

    public static void SetTransformChildrenLayer(Transform root, int layer)
    {
        root.gameObject.layer = layer;
        for (int i = 0; i < root.childCount; ++i)
        {
            SetTransformChildrenLayer(root.GetChild(i), layer);
        }
    }

    /// <summary>
    /// Turns shadow casting and receiving on or off for every renderer under root.
    /// </summary>
    public static void SetAllChildShadowSetting(Transform root, bool isOn)
    {
        Renderer[] renderers = root.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; ++i)
        {
            renderers[i].castShadows = isOn;
            renderers[i].receiveShadows = isOn;
        }
    }

    public static void SetAllChildShadowSetting(GameObject root, bool isOn)
    {
        SetAllChildShadowSetting(root.transform, isOn);
    }

    public static void LocalTranslate(Transform target, float x, float y, float z)
    {
        target.localPosition += new Vector3(x, y, z);
    }

    /// <summary>
    /// Shrinks the text's character size from fontSize toward minFontSize until the text fits in
    /// maxWidth.
    /// </summary>
    public static void AutoChangeSpriteText(SpriteText spriteText, float maxWidth, float fontSize, float minFontSize = 1f)
    {
        if (spriteText == null)
        {
            return;
        }
        float size = fontSize;
        spriteText.SetCharacterSize(size);
        while (size > minFontSize && spriteText.TotalWidth > maxWidth)
        {
            size -= 1f;
            spriteText.SetCharacterSize(size);
        }
    }
    #endregion

    #region Preferences
    public static bool GetBoolPlayerPrefs(string key)
    {
        return PlayerPrefs.GetInt(key, 0) != 0;
    }

    public static void SetBoolPlayerPrefs(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static string GetPlayerPrefsFromString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public static void SetPlayerPrefsFromString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Keeps the numbers as one comma-separated string.
    /// </summary>
    public static void SetPlayerPrefsFromString(string key, List<int> values)
    {
        SetPlayerPrefsFromString(key, string.Join(",", values));
    }

    public static string GetEnvironmentSetting()
    {
        return PlayerPrefs.GetString(EnvironmentSettingKey, DefaultEnvironmentSetting);
    }

    public static void SetEnvironmentSetting(string setting)
    {
        SetPlayerPrefsFromString(EnvironmentSettingKey, setting);
    }
    #endregion

    #region ELO
    public static int GetELO()
    {
        return PlayerPrefs.GetInt(EloKey, 0);
    }

    public static void SetELO(int elo)
    {
        PlayerPrefs.SetInt(EloKey, elo);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The battle grade of a score: the number of grade rows (710110001 on) whose "need_point"
    /// the score reaches, counted from startIndex.
    /// </summary>
    public static int ELOIndex(int elo, int startIndex = 0)
    {
        int grade = 0;
        for (int i = 1; i < EloGradeCount; ++i)
        {
            int gradeCode = EloGradeTableCode + i + 1;
            if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(gradeCode) || elo < ReadInt(gradeCode, "need_point"))
            {
                break;
            }
            grade = i;
        }
        return grade + startIndex;
    }

    /// <summary>
    /// The ELO points lhs gains (or loses) against rhs for a result of 0 win, 1 lose, 2 draw.
    /// </summary>
    public static int ELOValue(PvpRewardInfo lhs, PvpRewardInfo rhs, int resultType)
    {
        double expected = 1.0 / (1.0 + Math.Pow(10.0, (rhs._Score - lhs._Score) / 400.0));
        double score = (resultType == 0) ? 1.0 : ((resultType == 1) ? 0.0 : 0.5);
        return (int)Math.Round(EloFactor * (score - expected));
    }
    #endregion

    #region Text
    /// <summary>
    /// Puts names into a text at {0}, {1} ..., or into its [NAME] marks in order.
    /// </summary>
    public static string InsertName(string text, params string[] names)
    {
        if (string.IsNullOrEmpty(text) || names == null)
        {
            return text;
        }
        StringBuilder builder = new StringBuilder(text);
        for (int i = 0; i < names.Length; ++i)
        {
            builder.Replace("{" + i + "}", names[i]);
        }
        return new Constants.StringReplace(builder.ToString(), names)._NewText;
    }

    public static string MakeString(params object[] parts)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < parts.Length; ++i)
        {
            builder.Append(parts[i]);
        }
        return builder.ToString();
    }

    /// <summary>
    /// A large number as at most four digits and a unit: "1234567" gives 1234 and "K".
    /// </summary>
    public static void SplitScore(string score, out int value, out string unit)
    {
        long number;
        long.TryParse(score, out number);
        int unitIndex = 0;
        while (number >= 10000 && unitIndex < _scoreUnits.Length - 1)
        {
            number /= 1000;
            ++unitIndex;
        }
        value = (int)number;
        unit = _scoreUnits[unitIndex];
    }

    public static void SplitScore(int score, out int value, out string unit)
    {
        SplitScore(score.ToString(), out value, out unit);
    }

    /// <summary>
    /// A reward amount with thousands separators.
    /// </summary>
    public static string GetRewardString(int amount)
    {
        return amount.ToString("N0");
    }

    /// <summary>
    /// Opening hours as "HH:mm ~ HH:mm".
    /// </summary>
    public static string OpenClose24Hour(DateTime open, DateTime close)
    {
        return open.ToString("HH:mm") + " ~ " + close.ToString("HH:mm");
    }

    /// <summary>
    /// Opening period as "MM/dd HH:mm ~ MM/dd HH:mm".
    /// </summary>
    public static string OpenCloseString(DateTime open, DateTime close)
    {
        return open.ToString("MM/dd HH:mm") + " ~ " + close.ToString("MM/dd HH:mm");
    }

    /// <summary>
    /// The colour tag of an option grade, as the sprite texts read it; isOpen gives the opening
    /// tag.
    /// </summary>
    public static string OptionGradeColor(int grade, bool isOpen)
    {
        if (!isOpen)
        {
            return "[-]";
        }
        switch (grade)
        {
            case 1: return "[#ffffff]";
            case 2: return "[#5dff5d]";
            case 3: return "[#4fb4ff]";
            case 4: return "[#c86bff]";
            case 5: return "[#ffc000]";
            default: return "[#ff4040]";
        }
    }

    public static void LogInDebugMode(string message)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log(message);
        }
    }
    #endregion

    #region Protocol and actions
    /// <summary>
    /// A request's base fields, as each request of the mode protocol sends them: the user's
    /// account, sequence and server, and the hero's sequence.
    /// </summary>
    public static ProtocolData AllocSendProtocolData()
    {
        ProtocolData sendData = new ProtocolData();
        sendData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        sendData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        sendData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        sendData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq);
        return sendData;
    }

    /// <summary>
    /// Calls the action once and clears it, so it is not called twice.
    /// </summary>
    public static void SafeCallAction(ref Action action)
    {
        Action call = action;
        action = null;
        if (call != null)
        {
            call();
        }
    }
    #endregion
}
