/*
 * Collects display data for one skill code: current and maximum level, table values, and the cost
 * and effect text of the next level. SetInfo must run first, since it fills the fields that
 * GetStringValue, the level getters and EnableLearnNextSkill read. The current level comes from
 * the hero's owned skill through CharacterSkillManager; other values come from the skill table.
 */
using Constants;
using OBTARIX;
public class SkillDetailInfo
{
    public enum InfoType
    {
        SkillName,          //스알 이름
        NeedMp,             //소모MP
        UnLockLevel,        //해금 레벨
        CoolTime,           //쿨타임
        SkillDesc,          //스킬 설명
        LearnEffectTitle,   //다음 레벨에서의 변경점 타이틀
        LearnEffectMent,   //다음 레벨에서의 변경점 멘트
        Gold,           //다음 레벨로 가는데 필요한 골드
        Gem,            //다음 레벨로 가는데 필요한 젬
        LevelInfo,      //스킬 현재 레벨정보
    }

    private int _curSkillCode;
    private int _curLevel;
    private int _maxLevel;
    private int _skillNameCode;
    private int _needMp;
    private float _coolTime;
    private int _skillDescriptionCode;
    /// <summary>
    /// The code learned next: the skill itself when the level is 0 or less, otherwise the table's
    /// next_skill_code; 0 or less means there is no next level.
    /// </summary>
    private int _nextSkillCode;

    //다음 레벨 정보 >
    private int _learnEffectCode;
    private int _gold;
    private int _gem;
    /// <summary>
    /// Stays 1 until SetInfo reads need_cha_level.
    /// </summary>
    private int _needCharLevel = 1;
    //<

    public void SetInfo(int curSkillCode)
    {
        SetInfo(curSkillCode, 0);
    }

    public void SetInfo(int curSkillCode, int curLevel)
    {
        _curSkillCode = curSkillCode;
        // Replaced below in every case: 1 when the hero lacks the skill or it is not found,
        // otherwise the owned skill's level.
        _curLevel = curLevel;

        SetMaxLevel();

        int heroSeq = CharacterManager.Instance._HeroSeq;
        int haveSkillCode = CharacterSkillManager.Instance.GetSkillCode(heroSeq, _curSkillCode);

        if (haveSkillCode <= 0)
        {
            _curLevel = 1;
        }
        else
        {
            CharacterSkill skill = CharacterSkillManager.Instance.GetSkill(heroSeq, haveSkillCode);

            if (skill == null)
                _curLevel = 1;
            else
                _curLevel = skill._Level;
        }


        GenericTable<SkillColum> genetic = new GenericTable<SkillColum>();
        _needCharLevel = genetic.GetValue<int>(_curSkillCode, SkillColum.need_cha_level);
        _skillNameCode = genetic.GetValue<int>(_curSkillCode, SkillColum.name_code);
        _needMp = (int)genetic.GetValue<float>(_curSkillCode, SkillColum.need_mp_value);
        _coolTime = genetic.GetValue<float>(_curSkillCode, SkillColum.cooltime_value);
        _skillDescriptionCode = genetic.GetValue<int>(_curSkillCode, SkillColum.description_code);

        // Reached only if the owned skill reports level 0 or less.
        if (_curLevel <= 0)
        {
            _nextSkillCode = _curSkillCode;
        }
        else
        {
            _nextSkillCode = genetic.GetValue<int>(_curSkillCode, SkillColum.next_skill_code);
        }

        // With no next skill the effect text code and gold are both 0.
        if (_nextSkillCode > 0)
        {
            _learnEffectCode = GenericTable<SkillColum>.GetTable<int>(_nextSkillCode, SkillColum.skill_ment_code);
            _gold = GenericTable<SkillColum>.GetTable<int>(_nextSkillCode, SkillColum.price_gold);
        }
        else
        {
            _learnEffectCode = 0;
            _gold = 0;
        }
    }

    /// <summary>
    /// Counts entries of the same group with matching skill_type and skill_number, in the order
    /// GetCodes returns them, and stops after the first match with no next skill. Example: matching
    /// entries A, B, C, where C has next_skill_code 0, give a maximum of 3.
    /// </summary>
    private void SetMaxLevel()
    {
        int skillCodeForCount = Constants.Constans.GetCategory2(_curSkillCode);    //1,2,3 으로 스킬 번쩨

        int curSkillType = GenericTable<SkillColum>.GetTable<int>(_curSkillCode, SkillColum.skill_type);        //1: 평타, 2:스킬
        int curSkillNumber = GenericTable<SkillColum>.GetTable<int>(_curSkillCode, SkillColum.skill_number);    //1:1타... 2:2타

        System.Collections.Generic.List<int> coreList = DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(CodeTableCategory.CharacterSkill), skillCodeForCount);

        int maxCount = 0;
        for (int i = 0; i < coreList.Count; ++i)
        {
            int nextSkill = GenericTable<SkillColum>.GetTable<int>(coreList[i], SkillColum.next_skill_code);

            int tempSkillType = GenericTable<SkillColum>.GetTable<int>(coreList[i], SkillColum.skill_type);        //1: 평타, 2:스킬
            int tempSkillNumber = GenericTable<SkillColum>.GetTable<int>(coreList[i], SkillColum.skill_number);    //1:1타... 2:2타

            if (curSkillType != tempSkillType)
                continue;

            if (curSkillNumber != tempSkillNumber)
                continue;

            ++maxCount;

            if (nextSkill <= 0)
                break;
        }

        _maxLevel = maxCount;
    }

    public string GetStringValue(InfoType info)
    {
        string value = string.Empty;
        switch (info)
        {
            case InfoType.SkillName:
                {
                    value = GameUtil.MakeString(LocalizationUtil.GetName(_skillNameCode), "  ",LocalizationUtil.GetMent(920250011), _curLevel);
                }
                break;
            case InfoType.NeedMp:
                {
                    value = _needMp.ToString();
                }
                break;
            case InfoType.UnLockLevel:
                {
                    // Reads need_cha_level again from the table, giving for example "Lv.30".
                    int unLockLevel = GenericTable<SkillColum>.GetTable<int>(_curSkillCode, SkillColum.need_cha_level);
                    value = "Lv." + unLockLevel.ToString();
                }
                break;
            case InfoType.CoolTime:
                {
                    value = GameUtil.MakeString(_coolTime, " ", LocalizationUtil.GetMent(920250008));
                }
                break;
            case InfoType.SkillDesc:
                {
                    value = LocalizationUtil.GetMent(_skillDescriptionCode);
                }
                break;
            case InfoType.LearnEffectTitle:
                {
                    string lev = LocalizationUtil.GetMent(920250011);
                    // Shows the current level and the one after it, without clamping to _maxLevel.
                    value = GameUtil.MakeString(LocalizationUtil.GetMent(920251001), "(", lev, _curLevel, " >> ", lev, _curLevel + 1, ")");
                }
                break;
            case InfoType.LearnEffectMent:
                {
                    value = LocalizationUtil.GetMent(_learnEffectCode);
                }
                break;
            case InfoType.Gold:
                {
                    // N0 adds group separators, so 12000 becomes "12,000" under an English
                    // culture.
                    value = _gold.ToString("N0");
                }
                break;
            case InfoType.Gem:
                {
                    value = _gem.ToString("N0");
                }
                break;
            case InfoType.LevelInfo:
                {
                    // Side effect: at level 1 or less, a hero with no original skill for this code
                    // gets _curLevel 0, which CurrentLevel and NextLevel then report; the text
                    // reads e.g. "0 / 5".
                    if (_curLevel <= 1)
                    {
                        int heroSeq = CharacterManager.Instance._HeroSeq;
                        int haveSkillCode = CharacterSkillManager.Instance.GetOrizinSkill(heroSeq, _curSkillCode);

                        if (haveSkillCode <= 0)
                        {
                            _curLevel = 0;
                        }
                    }

                    string levelInfo = GameUtil.MakeString(_curLevel + " / " + _maxLevel);
                    value = levelInfo;
                }
                break;
        }

        return value;
    }

    public int NeedCharLevel()
    {
        return _needCharLevel;
    }

    public int CurrentLevel()
    {
        return _curLevel;
    }

    public int MaxLevel()
    {
        return _maxLevel;
    }

    public int NextLevel()
    {
        // Clamps to the maximum: level 5 of 5 gives 5, level 0 gives 1.
        if (_curLevel + 1 > _maxLevel)
            return _maxLevel;
        else
            return _curLevel + 1;
    }

    /// <summary>
    /// 다음 스킬을 배울수있는가
    /// </summary>
    public bool EnableLearnNextSkill(int chaLv)
    {
        bool rv = false;

        // 다음 스킬이 없는 경우
        if (_nextSkillCode <= 0)
        {
            return false;
        }

        // Example: with need_cha_level 30, chaLv 30 passes and 29 fails.
        int needCharLevel = GenericTable<SkillColum>.GetTable<int>(_nextSkillCode, SkillColum.need_cha_level);
        if (chaLv >= needCharLevel)
            return true;

        return rv;
    }
}
