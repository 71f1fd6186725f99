/*
 * Represents one learned skill (sequence key, table code, level, equip flag and slot) and reads
 * category, type, number and required level from the data tables by code;
 * SortEquipIndexCharacterSkill orders skills by slot ascending.
 */
using Constants;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharacterSkill
{
	public int _Sequence { get; protected set; }

	public int _Code { get; protected set; }

	public int _EquipIndex { get; protected set; }

	public int _Level { get; protected set; }

	public bool _IsEquip { get; protected set; }

	public int _EvolveGrade
	{
		get
		{
			int levelType = GenericTable<SkillColum>.GetTable<int>(_Code, SkillColum.effect_level);
			// An effect_level above 1 is reduced by one, so 3 gives 2, while 1 or lower is
			// returned unchanged, so both 1 and 2 give 1.
			int evolveGrade = (levelType - 1 > 0) ? (levelType - 1) : levelType;
			return evolveGrade;
		}
	}

	public CharacterSkill(int skillSeq, int code, int level, int equipIndex)
	{
		_Sequence = skillSeq;
		_Code = code;
		_Level = level;
		_EquipIndex = equipIndex;
	}

	public CharacterSkill(int skillSeq, int code, int level, int equipIndex, bool isEquip)
	{
		_Sequence = skillSeq;
		_Code = code;
		_Level = level;
		_EquipIndex = equipIndex;
		_IsEquip = isEquip;
	}

	/// <summary>
	/// Reads positional entries in the order sequence, code, level, equip flag, slot; missing
	/// trailing entries become -1 or false, and a null or empty array leaves every field at its
	/// default of 0 or false.
	/// </summary>
	public CharacterSkill(ArrayList skillArray)
	{
		if (skillArray != null && skillArray.Count > 0)
		{
			_Sequence = ((skillArray.Count <= 0) ? (-1) : Convert.ToInt32(skillArray[0]));
			_Code = ((skillArray.Count <= 1) ? (-1) : Convert.ToInt32(skillArray[1]));
			_Level = ((skillArray.Count <= 2) ? (-1) : Convert.ToInt32(skillArray[2]));
			_IsEquip = ((skillArray.Count <= 3) ? false : Convert.ToBoolean(skillArray[3]));
			_EquipIndex = ((skillArray.Count <= 4) ? (-1) : Convert.ToInt32(skillArray[4]));
		}
	}

	/// <summary>
	/// Replaces only the code, so level and slot stay and every later table lookup follows the new
	/// code.
	/// </summary>
	public void Upgrade(int code)
	{
		_Code = code;
	}

	public void SetEquip(bool equiped)
	{
		_IsEquip = equiped;
	}

	public void SetEquipSlot(int equipIndex)
	{
		_EquipIndex = equipIndex;
	}

	public CodeTableCategory GetCategory()
	{
		return Constans.GetCategory(_Code);
	}

	public int GetCategory2()
	{
		return Constans.GetCategory2(_Code);
	}

	/// <summary>
	/// Logs an error and returns 0 when the data table lacks the code, so 0 also means not found;
	/// GetSkillNumber and GetNeedSkillLevel work the same way.
	/// </summary>
	public int GetSkillType()
	{
		int skillType = 0;
		if (!SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.HasCode(_Code))
		{
			Debug.LogError("ERROR: Not Found Skill \"" + _Code + "\" not found!");
			return skillType;
		}
		skillType = GenericTable<SkillColum>.GetTable<int>(_Code, SkillColum.skill_type);
		return skillType;
	}

	public int GetSkillNumber()
	{
		int skillNumber = 0;
		if (!SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.HasCode(_Code))
		{
			Debug.LogError("ERROR: Not Found Skill \"" + _Code + "\" not found!");
			return skillNumber;
		}
		skillNumber = GenericTable<SkillColum>.GetTable<int>(_Code, SkillColum.skill_number);
		return skillNumber;
	}

	public int GetNeedSkillLevel()
	{
		int skillLevel = 0;
		if (!SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.HasCode(_Code))
		{
			Debug.LogError("ERROR: Not Found Skill \"" + _Code + "\" not found!");
			return skillLevel;
		}
		skillLevel = GenericTable<SkillColum>.GetTable<int>(_Code, SkillColum.need_skill_level);
		return skillLevel;
	}
}

public class SortEquipIndexCharacterSkill : IComparer<CharacterSkill>
{
	/// <summary>
	/// Compares only _EquipIndex, so skills sharing a slot value, such as unequipped ones at 0,
	/// compare equal.
	/// </summary>
	public int Compare(CharacterSkill x, CharacterSkill y)
	{
		if (x._EquipIndex > y._EquipIndex)
		{
			return 1;
		}
		if (x._EquipIndex < y._EquipIndex)
		{
			return -1;
		}
		return 0;
	}
}
