/*
 * Models owned pets and the equipped set. PetInfo is built from server dictionaries through
 * CreatePetInfo or CreatePetInfoList, and its two parameterised constructors pull skill codes,
 * option values, cooldown, type and level-scaled stats from the shared data table, keyed by the
 * pet code. Eligibility checks, stat getters and passive values re-read that table and the hero's
 * inventory on each call. PetInfoList keeps pets in a dictionary keyed by sequence and a separate
 * list of equipped sequences, and GetEquipedPets joins the two and orders the result by equip
 * slot.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

#region PetInfo
/// <summary>
/// Each instance is one owned pet. _petCode selects the data-table row that every lookup in this
/// class reads, so it must be set before any stat, skill or eligibility call.
/// </summary>
public class PetInfo
{
	/// <summary>
	/// Leaves the pet empty with no skill codes loaded; the stat setters still run, with _petCode 0
	/// and level argument 0.
	/// </summary>
	public PetInfo()
	{
		_petSeq = 0;
		_petCode = 0;
		_activeSkillCode = 0;
		_petLevel = 0;
		_petRank = 0;
		_petGrade = 0;
		_petPieceCount = 0;
		PetEquipSlot = -1;
		_petType = enumPetType.UnDefined;

		Health = 0;
		Mana = 0;
		Attack = 0;
		Defense = 0;
	}

	/// <summary>
	/// Builds a new level-1, unequipped pet with no experience. The codes are assigned first
	/// because every table lookup below is keyed by _petCode.
	/// </summary>
	public PetInfo(int petSeq, int petCode, bool bEquip = false)
	{
		_petSeq = petSeq;
		_petCode = petCode;

		_petLevel = 1;
		_petRank = 0;
		_petGrade = 0;
		_petPieceCount = 0;

		PetEquipSlot = -1;

		SetSkillCode();
		SetOptionSkillValue();
		ReSetActiveSkillCoolTime();

		_petType = (enumPetType)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_type");

		// Stats are set after the level because each setter takes the level as its argument. At
		// level 1 the curve term is Pow(0, curve), so each stat equals its table base value when
		// the curve is positive.
		Health = _petLevel;
		Mana = _petLevel;
		Attack = _petLevel;
		Defense = _petLevel;
	}

	/// <summary>
	/// Restores a pet from saved data. The level is derived from total experience, and an equipSlot
	/// of -1 means the pet is not equipped.
	/// </summary>
	public PetInfo(int petSeq, int petCode, int petExp, int petGrade = 0, int petPieceCount = 0, int equipSlot = -1)
	{
		_petSeq = petSeq;
		_petCode = petCode;

		// Rank is the offset of this code from its original pet's code; for example, code 1005
		// with original 1000 gives rank 5. The grade colour and passive formulas both read this
		// rank.
		_petRank = petCode - (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "original_pet_code");
		_petGrade = petGrade;
		_petPieceCount = petPieceCount;
		// Assigned through the property so _petLevel is computed here, before the stat setters
		// below read it.
		PetExp = petExp;
		PetEquipSlot = equipSlot;

		SetSkillCode();
		SetOptionSkillValue();
		ReSetActiveSkillCoolTime();

		_petType = (enumPetType)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_type");

		Health = _petLevel;
		Mana = _petLevel;
		Attack = _petLevel;
		Defense = _petLevel;
	}

	/// <summary>
	/// Setting experience also recomputes _petLevel through PetManager. Writing _petLevel directly,
	/// as LevelUpPet does, leaves experience unchanged.
	/// </summary>
	public int PetExp
	{
		get { return _petExp; }
		set
		{
			_petExp = value;
			_petLevel = SingletonGameObjectBase<PetManager>.Instance.GetPetLevelFromExp(value);
		}
	}

	/// <summary>
	/// The slot index and the equipped flag change together: 0 or more marks the pet equipped, -1
	/// or below clears it. Writing _equipSlot directly bypasses this.
	/// </summary>
	public int PetEquipSlot
	{
		get { return _equipSlot; }
		set
		{
			_equipSlot = value;
			_bEquip = value > -1 ? true : false;
		}
	}

	/// <summary>
	/// The colour follows rank, not grade.
	/// </summary>
	public Color GradeColor()
	{
		return UIConstants.UIConst.GetPetGradeColor(_petRank, true);
	}

	public bool IsPetSummon
	{
		get { return _petGrade > 0; }
	}

	public enumPetType _petType
	{
		get;
		private set;
	}

	/// <summary>
	/// The setter takes a level, not a health amount, and stores base + value2 * (level -
	/// 1)^value3, rounded. For example, base 100, value2 10, curve 2 and level 3 give 100 + 10 * 4
	/// = 140.
	/// </summary>
	public int Health
	{
		get { return _health; }
		private set
		{
			int temp = value;

			float baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_hp_value");
			float valueMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_hp_value2");
			float valueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_hp_value3");

			int final = Mathf.RoundToInt(baseValue + valueMax * Mathf.Pow((float)(temp - 1), valueCurve));
			_health = final;
		}
	}

	/// <summary>
	/// Same level-to-stat curve as Health, using the mp columns.
	/// </summary>
	public int Mana
	{
		get { return _mana; }
		private set
		{
			int temp = value;

			float baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_mp_value");
			float valueMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_mp_value2");
			float valueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_mp_value3");

			int final = Mathf.RoundToInt(baseValue + valueMax * Mathf.Pow((float)(temp - 1), valueCurve));
			_mana = final;
		}
	}

	/// <summary>
	/// Same curve as Health, using the atk columns.
	/// </summary>
	public int Attack
	{
		get { return _attack; }
		private set
		{
			int temp = value;

			float baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_atk_value");
			float valueMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_atk_value2");
			float valueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_atk_value3");

			int final = Mathf.RoundToInt(baseValue + valueMax * Mathf.Pow((float)(temp - 1), valueCurve));
			_attack = final;
		}
	}

	/// <summary>
	/// Same curve as Health, using the def columns.
	/// </summary>
	public int Defense
	{
		get { return _defense; }
		private set
		{
			int temp = value;

			float baseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_def_value");
			float valueMax = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_def_value2");
			float valueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_def_value3");

			int final = Mathf.RoundToInt(baseValue + valueMax * Mathf.Pow((float)(temp - 1), valueCurve));
			_defense = final;
		}
	}

	/// <summary>
	/// Accepts two dictionary shapes. If a pet_seq key is present, grade is fixed at 0; otherwise
	/// the idx, code, exp, enchant, slot and piece keys are all read.
	/// </summary>
	public static PetInfo CreatePetInfo(Dictionary<string, object> dic)
	{
		if (dic.ContainsKey("pet_seq") == true)
		{
			int petSeq = System.Convert.ToInt32(dic["pet_seq"]);
			int petCode = System.Convert.ToInt32(dic["pet_code"]);
			int petExp = System.Convert.ToInt32(dic["pet_exp"]);

			int petGrade = 0;
			int petPieceCount = 0;
			int equipSlot = System.Convert.ToInt32(dic["pet_equip"]);

			// In the pet_seq shape, piece is passed as 0, so petPieceCount goes unused; the level
			// comes from the parsed pet_exp.
			return new PetInfo(petSeq, petCode, petExp, petGrade, 0, equipSlot);
		}


		int idx = System.Convert.ToInt32(dic["idx"]);
		int code = System.Convert.ToInt32(dic["code"]);
		int exp = System.Convert.ToInt32(dic["exp"]);

		int enchant = System.Convert.ToInt32(dic["enchant"]);
		// The server slot is 1-based. A stored 0 becomes -1, which PetEquipSlot treats as not
		// equipped.
		int slot = System.Convert.ToInt32(dic["slot"]) - 1;
		int piece = System.Convert.ToInt32(dic["piece"]);

		return new PetInfo(idx, code, exp, enchant, piece, slot);
	}

	/// <summary>
	/// Parses each entry in the idx shape and skips entries that are not dictionaries. When
	/// equipedSeqs is given, each equipped pet's sequence is appended in list order, and its slot
	/// is renumbered to its position there; for example, pets at server slots 3 then 1 end up with
	/// slots 0 and 1.
	/// </summary>
	public static List<PetInfo> CreatePetInfoList(ArrayList petInfoList, ref List<int> equipedSeqs)
	{
		List<PetInfo> pets = new List<PetInfo>();

		for (int index = 0; index < petInfoList.Count; ++index)
		{
			Dictionary<string, object> petDic = petInfoList[index] as Dictionary<string, object>;
			if (petDic == null)
				continue;

			int idx = System.Convert.ToInt32(petDic["idx"]);
			int code = System.Convert.ToInt32(petDic["code"]);
			int exp = System.Convert.ToInt32(petDic["exp"]);

			int enchant = System.Convert.ToInt32(petDic["enchant"]);
			int slot = System.Convert.ToInt32(petDic["slot"]) - 1;
			int piece = System.Convert.ToInt32(petDic["piece"]);

			PetInfo pet = new PetInfo(idx, code, exp, enchant, piece, slot);
			if (pet == null)
				continue;

			pets.Add(pet);

			// 장착된 정보 
			if (equipedSeqs != null && pet._bEquip == true)
			{
				// Writes the field directly, so _bEquip keeps the value set from the server slot.
				// PetInfoEquipSort orders by this renumbered slot.
				pet._equipSlot = equipedSeqs.Count;
				equipedSeqs.Add(pet._petSeq);
			}
		}

		return pets;
	}

	/// <summary>
	/// Loads the active, buff and passive codes. Passive columns are numbered from 1, so index 0
	/// reads passive1_code. The array's field initializer has already sized it to MaxPassiveCount
	/// before the constructor body calls this.
	/// </summary>
	private void SetSkillCode()
	{
		_activeSkillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "active_skill_code");
		_buffSkillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "buff_skill_code");

		StringBuilder str = new StringBuilder();
		for (int index = 0; index < PetManager.MaxPassiveCount; ++index)
		{
			_passiveSkillCode[index] = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, string.Concat("passive", index + 1, "_code"));
		}
		str.Length = 0;
	}

	/// <summary>
	/// Option columns likewise start at option1_value, so index 0 reads option1_value.
	/// </summary>
	private void SetOptionSkillValue()
	{
		StringBuilder str = new StringBuilder();
		for (int index = 0; index < PetManager.MaxOptionCount; ++index)
		{
			_optionSkillValue[index] = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, string.Concat("option", index + 1, "_value"));
		}
		str.Length = 0;
	}

	/// <summary>
	/// Updates the cooldown only when the active code exists in the table; otherwise the previous
	/// value stays, which is 0 on a new instance.
	/// </summary>
	public void ReSetActiveSkillCoolTime()
	{
		if (_activeSkillCode > 0 && SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(_activeSkillCode))
		{
			_activeSkillCoolTime = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_activeSkillCode, "cooltime_value");
		}
	}

	/// <summary>
	/// The hero's normal level caps the pet level, so a hero at 30 with a pet at 30 returns false.
	/// With materials checked, it returns true as soon as one held exp item's amount times its
	/// use_value exceeds the experience left to the next level. Each slot is checked on its own,
	/// not summed.
	/// </summary>
	public bool IsLevelUpAble(bool isCheckMaterial = true)
	{
		int maxLevel = CharacterManager.Instance._Hero._LevelDatas[LevelType.Normal]._CurrentLevel;
		if (maxLevel <= _petLevel)
			return false;

		if (isCheckMaterial == false)
			return true;

		for (int index = 0; index < PetManager.MaxExpItemSlotCount; ++index)
		{
			// Exp item codes are consecutive, one per slot index from the base code.
			int expItemCode = 100250001 + index;

			ItemBase petExpItem = SingletonBase<ItemManager>.Instance.FindItem(
				CharacterManager.Instance._HeroSeq, expItemCode);
			if (petExpItem == null)
				continue;

			int itemAmount = petExpItem._Amount;
			float itemExp = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(expItemCode, "use_value");

			int curExp = SingletonGameObjectBase<PetManager>.Instance.GetPetCurExpFromTotalExp(PetExp);
			int maxExp = SingletonGameObjectBase<PetManager>.Instance.GetPetExpForNextLevelFromExp(PetExp);

			int remainExp = maxExp - curExp;
			int useExp = (int)(itemAmount * itemExp);

			// remainExp > 0 excludes a pet with no experience left to gain at this level.
			if (remainExp > 0 && remainExp < useExp)
				return true;
		}

		return false;
	}

	/// <summary>
	/// Rank 10 and above cannot evolve. The price is in gold unless the gold column is 0; in that
	/// case hero coins are compared with the herocoin price instead. Every material slot up to
	/// MaxEvolveMaterialCount must be held, with at least the required count.
	/// </summary>
	public bool IsEvolveEnable()
	{
		if (_petRank >= 10)
			return false;

		int curGold = CharacterManager.Instance._Hero._Info._Gold._Value;
		int needGold = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "evolve_price_gold");
		if (needGold == 0)
		{
			curGold = CharacterManager.Instance._Hero._Info._HeroCoin._Value;
			needGold = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "evolve_price_herocoin");
		}

		if (curGold < needGold)
			return false;

		for (int index = 0; index < PetManager.MaxEvolveMaterialCount; ++index)
		{
			StringBuilder str = new StringBuilder();
			string code = string.Concat("evolve_material_item", index + 1, "_code");

			int itemCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, code);
			ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(CharacterManager.Instance._HeroSeq, itemCode);

			// A missing item counts as 0 and fails the check, even when the required count is 0.
			int curItemCount = item == null ? 0 : item._Amount;
			if (curItemCount <= 0)
				return false;

			int needItemCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, string.Concat("evolve_material_item", index + 1, "_count"));
			if (curItemCount < needItemCount)
				return false;
		}

		return true;
	}

	/// <summary>
	/// Picks the piece-count column for the next grade. A pet at grade 0 or less uses the table's
	/// start_grade; otherwise grade + 1 is used, so grade 2 reads need_piece3_count. Returns true
	/// when held pieces meet or exceed that count.
	/// </summary>
	public bool IsReinforceEnable()
	{
		StringBuilder str = new StringBuilder();

		// 진화한 펫(_petGrade)이 강화에 필요한 조각
		int petGrade = _petGrade <= 0 ? (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "start_grade") : _petGrade + 1;
		string code = string.Concat("need_piece", petGrade, "_count");
		str.Length = 0;

		int needPetPieceCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, code);
		if (_petPieceCount >= needPetPieceCount)
			return true;

		return false;
	}

	/// <summary>
	/// Same curve as the Attack setter, but evaluated from the current _petLevel on each call, so
	/// it reflects level changes made after construction. Negative levels are treated as 0.
	/// </summary>
	public int GetPetAtk()
	{
		int curLevel = _petLevel < 0 ? 0 : _petLevel;

		float atkBaseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_atk_value");
		float atkMaxValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_atk_value2");
		float atkValueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_atk_value3");

		float petAtk = atkBaseValue + atkMaxValue * Mathf.Pow((float)(curLevel - 1), atkValueCurve);
		return Mathf.RoundToInt(petAtk);
	}

	/// <summary>
	/// Same as GetPetAtk using the def columns.
	/// </summary>
	public int GetPetDef()
	{
		int curLevel = _petLevel < 0 ? 0 : _petLevel;

		float defBaseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_def_value");
		float defMaxValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_def_value2");
		float defValueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_def_value3");

		float petDef = defBaseValue + defMaxValue * Mathf.Pow((float)(curLevel - 1), defValueCurve);
		return Mathf.RoundToInt(petDef);
	}

	/// <summary>
	/// Same as GetPetAtk using the hp columns.
	/// </summary>
	public int GetPetHp()
	{
		int curLevel = _petLevel < 0 ? 0 : _petLevel;

		float hpBaseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_hp_value");
		float hpMaxValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_hp_value2");
		float hpValueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_hp_value3");

		float petHp = hpBaseValue + hpMaxValue * Mathf.Pow((float)(curLevel - 1), hpValueCurve);
		return Mathf.RoundToInt(petHp);
	}

	/// <summary>
	/// Same as GetPetAtk using the mp columns.
	/// </summary>
	public int GetPetMp()
	{
		int curLevel = _petLevel < 0 ? 0 : _petLevel;

		float mpBaseValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_mp_value");
		float mpMaxValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_mp_value2");
		float mpValueCurve = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "pet_mp_value3");

		float petMp = mpBaseValue + mpMaxValue * Mathf.Pow((float)(curLevel - 1), mpValueCurve);
		return Mathf.RoundToInt(petMp);
	}

	/// <summary>
	/// Returns a grade-dependent percentage of the current attack. Grade 4 adds option1_value,
	/// grade 5 or more also adds option2_value, and below 4 the result is 0. For example, attack
	/// 200 with options 10 and 5 at grade 5 gives 200 * 0.15 = 30.
	/// </summary>
	public int GetPetConversionAtk()
	{
		float curAtk = GetPetAtk();

		float value1 = (_petGrade >= 4) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option1_value") : 0.0f;
		float value2 = (_petGrade >= 5) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option2_value") : 0.0f;

		float petAtk = curAtk * ((value1 + value2) * 0.01f);
		return Mathf.RoundToInt(petAtk);
	}

	/// <summary>
	/// Same grade-gated percentage as GetPetConversionAtk, applied to defense.
	/// </summary>
	public int GetPetConversionDef()
	{
		float curDef = GetPetDef();

		float value1 = (_petGrade >= 4) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option1_value") : 0.0f;
		float value2 = (_petGrade >= 5) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option2_value") : 0.0f;

		float petDef = curDef * ((value1 + value2) * 0.01f);
		return Mathf.RoundToInt(petDef);
	}

	/// <summary>
	/// Same grade-gated percentage, applied to health.
	/// </summary>
	public int GetPetConversionHp()
	{
		float curHp = GetPetHp();

		float value1 = (_petGrade >= 4) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option1_value") : 0.0f;
		float value2 = (_petGrade >= 5) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option2_value") : 0.0f;

		float petHp = curHp * ((value1 + value2) * 0.01f);
		return Mathf.RoundToInt(petHp);
	}

	/// <summary>
	/// Same grade-gated percentage, applied to mana.
	/// </summary>
	public int GetPetConversionMp()
	{
		float curMp = GetPetMp();

		float value1 = (_petGrade >= 4) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option1_value") : 0.0f;
		float value2 = (_petGrade >= 5) ? (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "option2_value") : 0.0f;

		float petMp = curMp * ((value1 + value2) * 0.01f);
		return Mathf.RoundToInt(petMp);
	}

	/// <summary>
	/// Reads the passive codes from the table on each call, not from _passiveSkillCode, and returns
	/// one entry per passive slot.
	/// </summary>
	public List<int> GetPassiveCodes()
	{
		List<int> passiveCodes = new List<int>();
		for (int index = 0; index < PetManager.MaxPassiveCount; ++index)
		{
			passiveCodes.Add((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "passive" + (index + 1) + "_code"));
		}
		return passiveCodes;
	}

	/// <summary>
	/// Index is 0-based and maps to column passive(index + 1). The value grows with rank, not
	/// level: buff_value + buff_value2 * rank^buff_value3. It is rounded to a whole number when
	/// buff_value_type is 1 and to 4 decimals otherwise; for example, 5 + 2 * 3^1 = 11 at rank 3.
	/// </summary>
	public float GetPassiveValueWithIndex(int index)
	{
		double value = 0.0;
		int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_petCode, "passive" + (index + 1) + "_code");

		int buffValueType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buff_value_type");
		float buffValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buff_value");
		float buffValue2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buff_value2");
		float buffValue3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(code, "buff_value3");

		value = buffValue + buffValue2 * Mathf.Pow((float)_petRank, buffValue3);
		value = System.Math.Round(value, buffValueType == 1 ? 0 : 4);

		return (float)value;
	}

	/// <summary>
	/// Same rank formula as GetPassiveValueWithIndex, for a passive code the caller already has.
	/// </summary>
	public float GetPassiveValueWithPassiveCode(int passiveCode)
	{
		double value = 0.0;

		int buffValueType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "buff_value_type");
		float buffValue = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "buff_value");
		float buffValue2 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "buff_value2");
		float buffValue3 = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(passiveCode, "buff_value3");

		value = buffValue + buffValue2 * Mathf.Pow((float)_petRank, buffValue3);
		value = System.Math.Round(value, buffValueType == 1 ? 0 : 4);

		return (float)value;
	}

	/// <summary>
	/// Server-side sequence and the key PetInfoList stores pets under.
	/// </summary>
	public int _petSeq;
	public int _petCode;
	/// <summary>
	/// Derived from experience by PetExp. It is public, so direct writes can leave it out of step
	/// with _petExp and the cached stats.
	/// </summary>
	public int _petLevel;
	int _petExp;
	public int _petRank;
	public int _petGrade;
	public int _petPieceCount;
	/// <summary>
	/// Kept in step with _equipSlot only when written through PetEquipSlot.
	/// </summary>
	public bool _bEquip;
	int _equipSlot;

	/// <summary>
	/// Cached at construction from the level at that time; GetPetHp and the other getters recompute
	/// instead.
	/// </summary>
	int _health;
	int _mana;
	int _attack;
	int _defense;

	public int _activeSkillCode;
	public int _activeSkillCoolTime;

	// buff , passive skill
	public int _buffSkillCode;
	public int _buffSkillValue;

	public int[] _passiveSkillCode = new int[PetManager.MaxPassiveCount];
	public int[] _passiveSkillValue = new int[PetManager.MaxPassiveCount];

	// 옵션 값
	public float[] _optionSkillValue = new float[PetManager.MaxOptionCount];
}
#endregion PetInfo

#region PetInfoList
public class PetInfoList
{
	public const int _MaxEquipedPetCount = 2;

	public PetInfoList()
	{
	}

	/// <summary>
	/// Keeps the given list of equipped sequences itself, not a copy. The other constructors leave
	/// _equipedSeqs null until SetEquipPet is called.
	/// </summary>
	public PetInfoList(List<int> equipedSeqs, List<PetInfo> petList)
	{
		_equipedSeqs = equipedSeqs;
		SetPetList(petList);
	}

	public PetInfoList(List<PetInfo> petList)
	{
		SetPetList(petList);
	}

	/// <summary>
	/// Pets keyed by _petSeq, so there is at most one entry per sequence.
	/// </summary>
	private Dictionary<int, PetInfo> _pets = new Dictionary<int, PetInfo>();
	public List<int> _equipedSeqs
	{
		get;
		private set;
	}

	/// <summary>
	/// Replaces all pets. When a sequence repeats, the first entry is kept and later ones are
	/// dropped.
	/// </summary>
	public void SetPetList(List<PetInfo> petList)
	{
		_pets.Clear();
		for (int index = 0; index < petList.Count; ++index)
		{
			if (_pets.ContainsKey(petList[index]._petSeq) == false)
			{
				_pets.Add(petList[index]._petSeq, petList[index]);
			}
		}
	}

	/// <summary>
	/// Scans all stored pets for the sequence, whether equipped or not. It gives the same result as
	/// GetPet, but by linear search.
	/// </summary>
	public PetInfo GetEquipedPet(int petSeq)
	{
		var same = _pets.GetEnumerator();
		while (same.MoveNext())
		{
			if (same.Current.Value._petSeq == petSeq)
				return same.Current.Value;
		}
		return null;
	}

	/// <summary>
	/// Returns one entry per equipped sequence, with null for a sequence of 0 or less or one no
	/// longer stored, then orders them by PetEquipSlot with nulls last. For example, sequences [7,
	/// 0] give [pet7, null]. The result is empty when no equipped list is set.
	/// </summary>
	public List<PetInfo> GetEquipedPets()
	{
		List<PetInfo> dic = new List<PetInfo>();

		if (_equipedSeqs == null)
			return dic;

		if (_pets == null)
			return dic;

		for (int index = 0; index < _equipedSeqs.Count; ++index)
		{
			int petSeq = _equipedSeqs[index];

			if (0 < petSeq && _pets.ContainsKey(petSeq))
				dic.Add(_pets[petSeq]);
			else
				dic.Add(null);
		}

		dic.Sort(new PetInfoEquipSort());

		return dic;
	}

	/// <summary>
	/// Drops the null placeholders, so the result can be shorter than the equipped list.
	/// </summary>
	public List<int> GetEquipedPetCodes()
	{
		List<PetInfo> dic = GetEquipedPets();
		List<int> petCodes = new List<int>();

		for (int index = 0; index < dic.Count; ++index)
		{
			if (dic[index] != null)
				petCodes.Add(dic[index]._petCode);
		}

		return petCodes;
	}

	/// <summary>
	/// Stores the caller's list itself, so later changes the caller makes to it show here.
	/// </summary>
	public void SetEquipPet(List<int> petSeqs)
	{
		_equipedSeqs = petSeqs;
	}

	/// <summary>
	/// Removes one occurrence of the sequence. _equipedSeqs must already be set, or the Contains
	/// call throws.
	/// </summary>
	public void UnEquipPet(int petSeq)
	{
		if (_equipedSeqs.Contains(petSeq))
		{
			_equipedSeqs.Remove(petSeq);
		}
	}

	/// <summary>
	/// Adds the pet, or replaces the stored pet with the same sequence.
	/// </summary>
	public void AddPet(PetInfo petInfo)
	{
		if (_pets.ContainsKey(petInfo._petSeq))
		{
			_pets.Remove(petInfo._petSeq);
		}

		_pets.Add(petInfo._petSeq, petInfo);
	}

	public PetInfo GetPet(int petSeq)
	{
		if (_pets.ContainsKey(petSeq))
			return _pets[petSeq];

		return null;
	}

	public List<PetInfo> GetPets()
	{
		List<PetInfo> pets = new List<PetInfo>();

		var enumerator = _pets.GetEnumerator();
		while (enumerator.MoveNext())
		{
			pets.Add(enumerator.Current.Value);
		}

		return pets;
	}

	#region [DebugMode]

	/// <summary>
	/// Returns the first pet with that code in dictionary enumeration order; several pets can share
	/// a code.
	/// </summary>
	public PetInfo FindPet(int petCode)
	{
		var same = _pets.GetEnumerator();
		while (same.MoveNext())
		{
			if (same.Current.Value._petCode == petCode)
				return same.Current.Value;
		}
		return null;
	}

	#endregion [DebugMode]

	public void DelPet(int petSeq)
	{
		if (_pets.ContainsKey(petSeq) == true)
			_pets.Remove(petSeq);
	}

	/// <summary>
	/// Copies only the level onto the stored pet matched by sequence. Experience and the cached
	/// stats stay as they were, while GetPetAtk and the other getters pick up the new level.
	/// </summary>
	public void LevelUpPet(PetInfo pet)
	{
		if (_pets.ContainsKey(pet._petSeq) == true)
			_pets[pet._petSeq]._petLevel = pet._petLevel;
	}

	public class PetInfoEquipSort : IComparer<PetInfo>
	{
		/// <summary>
		/// Nulls sort after real pets: x null with y set gives 1, and both null gives 0. Otherwise
		/// pets sort by ascending equip slot.
		/// </summary>
		public int Compare(PetInfo x, PetInfo y)
		{
			if (x == null || y == null)
				return (x == null ? 1 : 0) - (y == null ? 1 : 0);

			return x.PetEquipSlot.CompareTo(y.PetEquipSlot);
		}
	}
}
#endregion PetInfoList
