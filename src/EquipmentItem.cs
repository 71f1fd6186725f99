/*
 * Holds equipment item state on top of ItemBase: experience, level, enchant code, option codes,
 * option change count and wearing flag. Stats and exp progress are derived on demand from the
 * item's table row. Every constructor with equipment data passes through InitEquipmentInfo, which
 * copies the option array into a new one. Level thresholds follow LevelupExpValue * (level -
 * 1)^LevelCurveCorrection: the exp getters read that curve forward, and AddExp inverts it to turn
 * total exp back into a level.
 */
using System;
using UnityEngine;

public class EquipmentItem : ItemBase, IEquipment
{
    public EquipmentItem()
        : base()
    { }

    /// <summary>
    /// Passes every stored equipment field to the full constructor, so the copy gets its own option
    /// array.
    /// </summary>
    public EquipmentItem(EquipmentItem target)
        : this(target._ItemIdx,
              target._ItemSequence,
              target._ItemSerialCode,
              target._ItemCode,
              target._Amount,
              target._Exp,
              target._Level,
              target._EnchantCode,
              target._options,
              target._optionChangeCount,
              target._ofWearing)
    {
    }

    /// <summary>
    /// Exp, level and enchant stay 0, and _options stays the three-slot zero array from its field
    /// initializer.
    /// </summary>
    public EquipmentItem(int code, int amount)
        : base(code, amount)
    {
    }

    public EquipmentItem(int idx,
                        int seq,
                        string serial,
                        int code,
                        int amount,
                        int exp = 0,
                        int level = 0,
                        int enchant = 0,
                        int[] options = null,
                        int opChangeCount = 0,
                        int ofWearing = 0)
        : base(idx, seq, serial, code, amount)
    {
        InitEquipmentInfo(exp, level, enchant, options, opChangeCount, ofWearing);
    }

    public Constants.EquipmentParts _EquipedParts
    {
        // Looks the row up by code on each call through GetItemInfo rather than through the cached
        // _ItemTableInfo.
        get { return ItemTableInfo.GetItemInfo(_ItemCode).EquipParts; }
    }

    public int _EnchantCode;

    public int _EnchantLevel
    {
        // The table maps the stored enchant code to a level; SetReinforceLv maps a level back to a
        // code.
        get { return _ItemTableInfo.EnchantLevel(_EnchantCode); }
    }

    public int _optionChangeCount
    {
        get;
        protected set;
    }

    public int _ofWearing;

    public bool IsEquiped
    {
        // Only the value 1 counts as worn.
        get { return _ofWearing == 1; }
    }

    public int _Exp
    {
        get;
        protected set;
    }

    public float _MaxExp
    {
        get
        {
            if (_Level >= _ItemTableInfo.MaxLevel)
                return _Exp;

            // Exp still missing to the MaxLevel threshold, e.g. LevelupExpValue 100, curve 2,
            // MaxLevel 10 and _Exp 650 give 100 * 9^2 - 650 = 7450.
            var maxExp = (_ItemTableInfo.LevelupExpValue * Mathf.Pow(_ItemTableInfo.MaxLevel - 1, _ItemTableInfo.LevelCurveCorrection)) - _Exp;
            return Mathf.Ceil(maxExp);
        }
    }

    public int[] _options = new int[3];

    public int GetOptionCode(int idx)
    {
        if (_options == null)
            return 0;

        // idx must lie within 0 to _options.Length - 1.
        return _options[idx];
    }

    public int GetOptionCount()
    {
        if (_options == null)
            return 0;

        int count = 0;
        for (int i = 0; i < _options.Length; ++i)
        {
            // Only positive codes count as filled, e.g. {0, 5, 0} gives 1.
            if (_options[i] > 0)
                ++count;
        }

        return count;
    }

    public float _CurrentLevelNeedExpRatio
    {
        get
        {
            var currentLevel = _Level;

            // Thresholds of the current and next level; LevelupExpValue 100, curve 2 and level 3
            // give 400 and 900.
            var curLvNeedExp = Mathf.Ceil(_ItemTableInfo.LevelupExpValue * Mathf.Pow(currentLevel - 1, _ItemTableInfo.LevelCurveCorrection));
            var nextLvNeedExp = Mathf.Ceil(_ItemTableInfo.LevelupExpValue * Mathf.Pow(currentLevel, _ItemTableInfo.LevelCurveCorrection));

            var result = nextLvNeedExp - curLvNeedExp;
            // With curve 0 both thresholds equal LevelupExpValue, so the span is 0 and the ratio
            // is reported as 0.
            if (result <= 0.0f)
                return 0.0f;

            var currentExpAmount = _Exp;
            // With _Exp 650 in the example above: (650 - 400) / 500 = 0.5.
            var curRatio = ((float)currentExpAmount - curLvNeedExp) / ((float)nextLvNeedExp - curLvNeedExp);
            return curRatio;
        }
    }

    public int CurrentNeedExp
    {
        get
        {
            var currentLevel = _Level;

            var curLvNeedExp = Mathf.Ceil(_ItemTableInfo.LevelupExpValue * Mathf.Pow(currentLevel - 1, _ItemTableInfo.LevelCurveCorrection));
            var currentExpAmount = _Exp;
            // Exp gained inside the current level: 650 - 400 = 250 in the same example.
            return (int)(currentExpAmount - curLvNeedExp);
        }
    }

    public int NextNeedExp
    {
        get
        {
            var currentLevel = _Level;

            var curLvNeedExp = Mathf.Ceil(_ItemTableInfo.LevelupExpValue * Mathf.Pow(currentLevel - 1, _ItemTableInfo.LevelCurveCorrection));
            var nextLvNeedExp = Mathf.Ceil(_ItemTableInfo.LevelupExpValue * Mathf.Pow(currentLevel, _ItemTableInfo.LevelCurveCorrection));
            // Width of the current level: 900 - 400 = 500 in the same example.
            return (int)(nextLvNeedExp - curLvNeedExp);
        }
    }

    public int _Level
    {
        get;
        protected set;
    }

    public int _Offense
    {
        get
        {
            // E.g. StatusValue 50, StatusValue2 10, rank bonus 0.2, level 3, StatusValue3 1,
            // enchant bonus 0.1, data value 2 and EnchantValue 3: 50 + 10 * 1.2 * 2 = 74, times
            // 1.1 = 81.4, plus 6 = 87.4, rounded to 87.
            var statusBase = _ItemTableInfo.StatusValue;
            var statusValue = _ItemTableInfo.StatusValue2;
            var rankBuffValue = _ItemTableInfo.GetRank.BuffValueAtk;
            var levelValue = _Level;
            var rangeValue = _ItemTableInfo.StatusValue3;
            var enchantBuffValue = _ItemTableInfo.EnchantBuffValueAtk(_EnchantCode);
            var enchantCorrection = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800504101, "value");
            var enchantValue = _ItemTableInfo.EnchantValue(_EnchantCode);

            var valueCorrectionByRank = statusValue * (1 + rankBuffValue);
            // At level 1 this is Pow(0, StatusValue3), which is 0 for a positive exponent, leaving
            // only the base value.
            var levelCorrection = Mathf.Pow(levelValue - 1, rangeValue);
            var correction = valueCorrectionByRank * levelCorrection;

            var statusValueResult = statusBase + correction; 
            var statusValueWithEnchant = statusValueResult * (1 + enchantBuffValue);
            var valueByEnchantLevel = enchantCorrection * enchantValue;
            var result = statusValueWithEnchant + valueByEnchantLevel;
            return Mathf.RoundToInt(result);
        }
    }

    public int _OffenseMin
    {
        // With offense 87 and StatusRange 0.1 this gives 78, and _OffenseMax gives 96.
        get { return Mathf.RoundToInt(_Offense * (1.0f - _ItemTableInfo.StatusRange)); }
    }

    public int _OffenseMax
    {
        get { return Mathf.RoundToInt(_Offense * (1.0f + _ItemTableInfo.StatusRange)); }
    }

    public int _Defense
    {
        get
        {
            // Same formula as _Offense, but it reads the defense rank and enchant bonuses.
            var statusBase = _ItemTableInfo.StatusValue;
            var statusValue = _ItemTableInfo.StatusValue2;
            var rankBuffValue = _ItemTableInfo.GetRank.BuffValueDef;
            var levelValue = _Level;
            var rangeValue = _ItemTableInfo.StatusValue3;
            var enchantBuffValue = _ItemTableInfo.EnchantBuffValueDef(_EnchantCode);
            var enchantCorrection = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800504101, "value");
            var enchantValue = _ItemTableInfo.EnchantValue(_EnchantCode);

            var valueCorrectionByRank = statusValue * (1 + rankBuffValue);
            var levelCorrection = Mathf.Pow(levelValue - 1, rangeValue);
            var correction = valueCorrectionByRank * levelCorrection;

            var statusValueResult = statusBase + correction;
            correction = statusValueResult * (1 + enchantBuffValue);
            var valueByEnchantLevel = enchantCorrection * enchantValue;
            var result = correction + valueByEnchantLevel;
            return Mathf.RoundToInt(result);
        }
    }

    public float GetOptionValue(EquipItemOption option)
    {
        return option.GetBuffValue + Mathf.Pow(option.GetBuffValue2 * _ItemTableInfo.GradeOptionCorrection, option.GetBuffValue3);
    }

    public float GetOptionValue(int optionCode)
    {
        var option = EquipItemOption.GetOptionData(optionCode);
        float value = option.GetBuffValue + Mathf.Pow(option.GetBuffValue2 * _ItemTableInfo.GradeOptionCorrection, option.GetBuffValue3);
        // Type 1 rounds to a whole number and other types round to four decimals, so 12.34567
        // becomes 12 or 12.3457.
        return option.GetBuffValueType == 1 ? Mathf.RoundToInt(value) : (float)Math.Round(value,4);
    }

    public virtual void Equip()
    {
        ProtocolManager.Instance.itemProtocol.RequestEquipItem(_ItemSequence, (int)_ItemTableInfo.EquipParts, null);
    }

    public bool IsMaxCompose()
    {
        if (_Level >= _ItemTableInfo.MaxLevel)
            return true;

        return false;
    }


    /// <summary>
    /// 레벨 상승에 필요한 경험치 요구량 계산
    /// </summary>
	public int GetNeedExp(int level)
    {
        if (_Level >= _ItemTableInfo.MaxLevel)
            return _Exp;

        // 최대레벨보다 높을 경우 최대레벨에 필요한 경험치로 계산
        if (_Level + level > _ItemTableInfo.MaxLevel)
            level = _ItemTableInfo.MaxLevel - _Level;

        // E.g. _Level 3, level 2, LevelupExpValue 100 and curve 2 give 100 * 4^2 = 1600, minus
        // _Exp 650 = 950.
        var nextLvNeedExp = _ItemTableInfo.LevelupExpValue * Mathf.Pow(_Level + level - 1, _ItemTableInfo.LevelCurveCorrection);
        var currentExpAmount = _Exp;
        float needExp = nextLvNeedExp - currentExpAmount;
        return Mathf.CeilToInt(needExp);
    }

    public void AddExp(float exp)
    {
        var totalExp = _Exp + exp;
        // Inverts the threshold curve: 650 exp with 100 and curve 2 gives floor(2.55) + 1 = 3.
        _Level = (int)Mathf.Pow(totalExp / _ItemTableInfo.LevelupExpValue, 1 / _ItemTableInfo.LevelCurveCorrection) + 1;
        // Any fraction is dropped, so 650.7 is stored as 650.
        _Exp = (int)totalExp;
    }

    public bool IsEvolutionAbleItem()
    {
        return _ItemTableInfo.EvolutionItemCode > 0;
    }

    public override ItemBase Clone()
    {
        EquipmentItem target = new EquipmentItem(this);
        return target;
    }

    public void SetComposeInfo(int level, int exp)
    {
        // Both values are taken as given, without checking them against the exp curve.
        SetLevel(level);
        _Exp = exp;
    }

    public void SetLevel(int lv)
    {
        _Level = lv;
    }

    private void InitEquipmentInfo(int exp,
                                int level,
                                int enchant,
                                int[] options,
                                int opChangeCount,
                                int ofWearing)
    {
        _Exp = exp;
        _Level = level;
        _EnchantCode = enchant;
        _optionChangeCount = opChangeCount;
        _ofWearing = ofWearing;

        // With null options, the existing array is kept.
        if (options == null)
            return;

        _options = new int[options.Length];
        for (int i = 0; i < options.Length; ++i)
            _options[i] = options[i];
    }

    public int GetMaxGearValue()
    {
        // Weapons report their upper offense; every other item reports defense.
        return _ItemTableInfo.IsWeapon() ? _OffenseMax : _Defense;
    }

    public void SetReinforceLv(int reinforceLevel)
    {
        _EnchantCode = _ItemTableInfo.EnchantCode(reinforceLevel);
    }
}
