/*
 * Holds one rune's identifying numbers, copied from explicit values or from an EquipRune, and
 * sorts runes from highest rank to lowest. Most other members read a DataTable row keyed by _Code
 * for the rune's base data or by _OptionCode for its option. GetOptionValue reads three option
 * columns and passes them through OptionCalculator, which scales the base value by rank and then
 * rounds it according to the option value type. GetOptionMent inserts that value into the
 * localized option text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Rune : System.IComparable<Rune>
{
    protected Rune()
    {
        
    }

    public Rune(int sequence, int code , int rank, int optionCode, int shapeType, int equip, int pos)
    {
        _Sequence = sequence;
        _Code = code;
        _Rank = rank;
        _OptionCode = optionCode;
        _ShapeType = shapeType;
        _Equip = equip;
        _Pos = pos;
    }

    public Rune(EquipRune equipRune)
    {
        _Sequence = equipRune._Sequence;
        _Code = equipRune._Code;
        _Rank = equipRune._Rank;
        _OptionCode = equipRune._OptionCode;
        _ShapeType = equipRune._ShapeType;
        _Equip = equipRune._Equip;
        _Pos = equipRune._Pos;
    }

    public int _Sequence { get; protected set; }
    public int _Code { get; protected set; }
    public int _Rank { get; protected set; }
    public int _OptionCode { get; protected set; }
    public int _ShapeType { get; protected set; }
    public int _Equip { get; protected set; }
    public int _Pos { get; protected set; }

    /// <summary>
    /// Higher rank sorts first. For example, List.Sort puts a rank 5 rune before a rank 3 one, and
    /// equal ranks compare as 0. rune must not be null.
    /// </summary>
    public int CompareTo(Rune rune)
    {
        if (_Rank < rune._Rank)
        {
            return 1;
        }
        else if (_Rank > rune._Rank)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// Only the value 1 counts as equipped.
    /// </summary>
    public bool IsEquip()
    {
        return _Equip == 1 ? true : false;
    }

    public RuneConstant.RuneRank GetRank()
    {
        return (RuneConstant.RuneRank)_Rank;
    }

    public Color GradeColor()
    {
        return UIConstants.UIConst.GetRuneGradeColor(_Rank, true);
    }

    public int GetRankIndex()
    {
        return _Rank;
    }

    public RuneConstant.RuneOption GetOption()
    {
        return (RuneConstant.RuneOption)_OptionCode;
    }

    public virtual List<int> GetSocketIndexList(int line)
    {
        List<int> retVal = new List<int>();

        // Copies the shape's socket indexes for the given line into a new list, so callers can
        // change the list.
        int[] socketArray = RuneManager.Instance.GetRuneShapeIndexs(line, _ShapeType);
        for(int i = 0; i < socketArray.Length; ++i)
        {
            retVal.Add(socketArray[i]);
        }

        return retVal;
    }

    public virtual List<int> GetSocketIndexLineList()
    {
        List<int> retVal = new List<int>();

        // Each line-3 socket index is integer-divided by 3; for example 7 gives 2 and 8 gives 2.
        List<int> socketArray = GetSocketIndexList((int)RuneConstant.RuneLine.Line3);
        for (int i = 0; i < socketArray.Count; ++i)
        {
            retVal.Add(socketArray[i] / 3);
        }

        return retVal;     
    }
    /// <summary>
    /// The base shape reports 0; subclasses can override it.
    /// </summary>
    public virtual int GetShapeCenterIndex()
    {
        return 0;
    }

    // 룬 기초 정보는 룬 테이블에서, 옵션은 별도의 룬옵션 테이블을 참조 합니다.
    public int GetOptionValueType()
    {
        int type = 0;
        try
        {
            // Any exception from the lookup or from unboxing to int is caught and logged, and 0 is
            // returned.
            type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_OptionCode, "buff_value_type");
        }
        catch
        {
            Debug.LogError("Not Exist ColumnName Rune Table Code is = " + _Code + " Rune Table OptionCode is = " + _OptionCode);
        }
        return type;
    }
    // 옵션 값 계산식 (룬 등급에 따른 옵션 값 상승)
    public float GetOptionValue()
    {
        float value = 0.0f;
        float buffValue = 0.0f;
        float buffValue2 = 0.0f;
        float buffValue3 = 0.0f;

        try
        {
            // A failure in any of the three reads or in the calculation logs the codes and returns
            // 0.
            buffValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_OptionCode, "buff_value");
            buffValue2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_OptionCode, "buff_value2");
            buffValue3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_OptionCode, "buff_value3");

            value = OptionCalculator(_Rank, GetOptionValueType(), buffValue, buffValue2, buffValue3);
        }
        catch
        {
            Debug.LogError("Not Exist ColumnName Rune Table Code is = " + _Code + " Rune Table OptionCode is = " + _OptionCode);
        }
        return value;
    }

    public string GetRankIconPath()
    {
        return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "rune_rank_icon_img");
    }

    public int GetOptionImageKey()
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "rune_option_img_key");
    }
    public string GetRankImgPath()
    {
        return (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "rune_rank_img");
    }

    public string GetOptionName()
    {
        // The name comes from the option_code column of the _Code row, not from _OptionCode
        // directly.
        int optionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "option_code");
        return LocalizationUtil.FindName(optionCode);
    }

    public int GetOptionBuffCode()
    {
        // Unlike the option value methods, this and the getters below have no catch, so exceptions
        // from GetData or the cast reach the caller.
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_OptionCode, "buff_code");
    }

    public int GetAddUpgradeRate()
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "add_upgrade_rate");
    }

    public int GetUpgradeRate()
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "uprade_rate");
    }

    public string GetRuneName()
    {
        string name = LocalizationUtil.FindName(_Code);
        return name;
    }

    public string GetOptionMent()
    {
        string optionMent = string.Empty;
        // Type 1 inserts the value as is, and type 2 inserts it times 100; for example 0.15
        // becomes 15. Any other type yields an empty string.
        if( GetOptionValueType() == 1 )
        {
            optionMent =  GameUtil.InsertName(LocalizationUtil.FindName(_OptionCode), new string[] { System.Convert.ToString(GetOptionValue()) });
        }
        else if(GetOptionValueType() == 2)
        {
            optionMent =  GameUtil.InsertName(LocalizationUtil.FindName(_OptionCode), new string[] { System.Convert.ToString(GetOptionValue() * 100) });
        }

        return optionMent;
    }

    public string GetOptionMentNoValue()
    {
        string optionMent = LocalizationUtil.FindName(_OptionCode);
        if(string.IsNullOrEmpty(optionMent) == false)
        {
            // The form with the percent sign is removed first; removing "+[NAME]" first would
            // leave a stray "%".
            optionMent = optionMent.Replace("+[NAME]%", string.Empty);
            optionMent = optionMent.Replace("+[NAME]", string.Empty);
        }
        else
        {
            optionMent = string.Empty;
        }

        return optionMent;
    }

    public int GetOutPrice()
    {
        int price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "out_price_herocoin");
        return price;
    }
    public int GetSellAble()
    {
        return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "sell_able");
    }

    public int GetSellPrice()
    {
        int price = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_Code, "sell_price_gold");
        return price;
    }

    //룬 개별마다 가격정보가 있던 테이블은 없어지고 별도의 테이블에 레어리티별로 체크
    public float GetComposePrice()
    {
        // The row is chosen by rank alone: rank 1 reads row 800209001 and rank 3 reads row
        // 800209003.
        int value = this._Rank - 1;
        return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800209001 + value, "value");
    }

    // 옵션 값 계산식 (룬 등급에 따른 옵션 값 상승)
    public float OptionCalculator(int runeRank, int bufftype, float buffValue1, float buffValue2, float buffValue3)
    {
        //기본수치 + (증감수치 * (룬등급 - 1) ^ 기하계수);
        float result = buffValue1 + (buffValue2 * Mathf.Pow(runeRank -1 , buffValue3));
        // At rank 1, Mathf.Pow(0, value3) gives 0 for a positive exponent but 1 for an exponent of
        // 0. For example, values 10, 2, 1 at rank 3 give 10 + 2 × 2 = 14.
        string originalStr = result.ToString();

        if(bufftype == 1)
        {
            // Type 1 adds 0.5 when the printed result is at least three characters long, then
            // truncates. For example, 14.6 prints as "14.6", becomes 15.1 and then 15, while "14"
            // is only truncated and stays 14.
            if(originalStr.Length >= 3)     // 1000 , 100.1, 99.9 일때
            {
                result += 0.5f;
            }
            result = (int)result;
        }
        else if(bufftype == 2)
        {
            // Type 2 adds 0.00005 when the printed result is at least seven characters long; for
            // example 0.14999 becomes 0.15004. It is not truncated.
            if(originalStr.Length >= 7)     // 99.99999, 100.00001 같은 부동소수점 오차 보정
            {
                result += 0.00005f;
            }
        }

        return result;
    }
}
