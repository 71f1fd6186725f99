/*
 * Tracks one character's learned skills by sequence, a table mapping equip slots 1 to 5 to skill
 * sequences, and a set of sequences whose equip state changed locally. Equip and unequip calls
 * update the skill objects and the slot table together and record each touched skill;
 * SendEquipChangedSkillProtocol sends those skills to the server in one request and empties the
 * set. Learning, leveling and evolving only check gold and send a request, without changing the
 * skill list here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Constants;
using UnityEngine;

public class CharacterSkillController
{
	/// <summary>
	/// Keyed by CharacterSkill._Sequence, not by code.
	/// </summary>
	protected Dictionary<int, CharacterSkill> _skillList = new Dictionary<int, CharacterSkill>();

	/// <summary>
	/// Index i holds the sequence of the skill in slot i + 1; 0 marks an empty slot.
	/// </summary>
	protected int[] _equipSkillList = new int[5];

	/// <summary>
	/// Used as a set: key and value are both the sequence, so a skill changed several times is sent
	/// once.
	/// </summary>
	protected Dictionary<int, int> _changedSkillList = new Dictionary<int, int>();

	public List<CharacterSkill> GetSkillList()
	{
		List<CharacterSkill> skillList = new List<CharacterSkill>();
		Dictionary<int, CharacterSkill>.Enumerator enumerator = _skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			skillList.Add(enumerator.Current.Value);
		}
		return skillList;
	}

	/// <summary>
	/// Linear scan by code rather than by key; returns the first match in dictionary order, or
	/// null.
	/// </summary>
	public CharacterSkill FindSkill(int code)
	{
		Dictionary<int, CharacterSkill>.Enumerator enumerator = _skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (enumerator.Current.Value._Code == code)
			{
				return enumerator.Current.Value;
			}
		}
		return null;
	}

	public List<CharacterSkill> GetActiveSkillList()
	{
		List<CharacterSkill> activeSkillList = new List<CharacterSkill>();
		Dictionary<int, CharacterSkill>.Enumerator enumerator = _skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			// Passive (category 0) skills are skipped; every other learned skill is added.
			switch (GameUtil.GetCategory(enumerator.Current.Value._Code))
			{
			case 0:
				continue;
			case 1:
				break;
			}
			activeSkillList.Add(enumerator.Current.Value);
		}
		return activeSkillList;
	}

	public List<CharacterSkill> GetPassiveSkillList()
	{
		List<CharacterSkill> passiveSkillList = new List<CharacterSkill>();
		Dictionary<int, CharacterSkill>.Enumerator enumerator = _skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			switch (GameUtil.GetCategory(enumerator.Current.Value._Code))
			{
			case 0:
				passiveSkillList.Add(enumerator.Current.Value);
				break;
			}
		}
		return passiveSkillList;
	}

	/// <summary>
	/// Only non-passive skills that are flagged equipped and also sit in slot 1 or higher.
	/// </summary>
	public List<CharacterSkill> GetEquipedActiveSkillList()
	{
		List<CharacterSkill> activeSkillList = new List<CharacterSkill>();
		Dictionary<int, CharacterSkill>.Enumerator enumerator = _skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			switch (GameUtil.GetCategory(enumerator.Current.Value._Code))
			{
			case 0:
				break;
			default:
				if (enumerator.Current.Value._EquipIndex > 0 && enumerator.Current.Value._IsEquip)
				{
					activeSkillList.Add(enumerator.Current.Value);
				}
				break;
			}
		}
		return activeSkillList;
	}

	/// <summary>
	/// Passive skills are always included; others only while equipped in a slot, matching
	/// GetPassiveSkillList plus GetEquipedActiveSkillList.
	/// </summary>
	public List<CharacterSkill> GetApplySkillList()
	{
		List<CharacterSkill> applySkillList = new List<CharacterSkill>();
		Dictionary<int, CharacterSkill>.Enumerator enumerator = _skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			switch (GameUtil.GetCategory(enumerator.Current.Value._Code))
			{
			case 0:
				applySkillList.Add(enumerator.Current.Value);
				break;
			default:
				if (enumerator.Current.Value._EquipIndex > 0 && enumerator.Current.Value._IsEquip)
				{
					applySkillList.Add(enumerator.Current.Value);
				}
				break;
			}
		}
		return applySkillList;
	}

	/// <summary>
	/// Slots are zeroed first because AddSkill writes only slots of skills with an index of 1 or
	/// more, so a slot no incoming skill claims stays empty; the UI is refreshed once per added
	/// skill.
	/// </summary>
	public void SetSkillList(Dictionary<int, CharacterSkill> skillList)
	{
		_skillList.Clear();
		for (int i = 0; i < _equipSkillList.Length; i++)
		{
			_equipSkillList[i] = 0;
		}
		Dictionary<int, CharacterSkill>.Enumerator enumerator = skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			AddSkill(enumerator.Current.Value);
		}
	}

	public bool IsExsitSkill(int skillSeq)
	{
		return _skillList.ContainsKey(skillSeq);
	}

	/// <summary>
	/// An existing entry with the same sequence is overwritten; the slot table is written only for
	/// a slot of 1 or more, then the skill info UI is refreshed.
	/// </summary>
	public void AddSkill(CharacterSkill skillInfo)
	{
		if (_skillList.ContainsKey(skillInfo._Sequence))
		{
			_skillList[skillInfo._Sequence] = skillInfo;
		}
		else
		{
			_skillList.Add(skillInfo._Sequence, skillInfo);
		}
		SetEquipSkill(skillInfo._Sequence, skillInfo._IsEquip, skillInfo._EquipIndex);
		SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UISkillInfo.GetDefaultName());
	}

	/// <summary>
	/// Only equipIndex is used; indexes below 1 are skipped, and one above 5 throws
	/// IndexOutOfRangeException. Slot 3 writes array index 2.
	/// </summary>
	public void SetEquipSkill(int skillSeq, bool equiped, int equipIndex)
	{
		if (equipIndex >= 1)
		{
			_equipSkillList[equipIndex - 1] = skillSeq;
		}
	}

	public CharacterSkill GetSkill(int skillSeq)
	{
		if (!IsExsitSkill(skillSeq))
		{
			return null;
		}
		return _skillList[skillSeq];
	}

	/// <summary>
	/// Out-of-range slots return 0, the same value as an empty slot.
	/// </summary>
	public int GetEquipSkillSeq(int equipIndex)
	{
		if (equipIndex >= 1 && equipIndex <= _equipSkillList.Length)
		{
			return _equipSkillList[equipIndex - 1];
		}
		return 0;
	}

	public bool IsExistEquipSkill(int equipIndex)
	{
		int skillSeq = GetEquipSkillSeq(equipIndex);
		if (skillSeq != 0)
		{
			return true;
		}
		return false;
	}

	public CharacterSkill GetEquipSkill(int equipIndex)
	{
		int skillSeq = GetEquipSkillSeq(equipIndex);
		if (_skillList.ContainsKey(skillSeq))
		{
			return _skillList[skillSeq];
		}
		return null;
	}

	/// <summary>
	/// Returns the first free slot number from 1 to 5, or 0 when all are taken; with slots 1 and 2
	/// filled it returns 3.
	/// </summary>
	public int GetEmptyIndexEquipSkill()
	{
		for (int i = 0; i < _equipSkillList.Length; i++)
		{
			if (_equipSkillList[i] == 0)
			{
				return i + 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Too little gold shows a popup whose action opens the gold shop and returns false without
	/// sending; otherwise the request is sent and the hero's _Gs recomputed, and true means only
	/// that the request went out.
	/// </summary>
	public bool EvolveSkill(int skillCode, int gold, int gem, Action<bool> afterAction = null)
	{
		CharacterInfo heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
		if (heroInfo._Gold._Value < gold)
		{
			UISystemPopUp.ShowNotEnoughGold(delegate
			{
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
			});
			return false;
		}
		ProtocolManager.Instance.skillProtocol.RquestEvolveSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode, afterAction);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
		return true;
	}

	/// <summary>
	/// Same gold check and flow as EvolveSkill, with type passed through to the request.
	/// </summary>
	public bool LevelUpSkill(int skillCode, SkillPractice type, int gold, int gem, Action<bool> afterAction = null)
	{
		CharacterInfo heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
		if (heroInfo._Gold._Value < gold)
		{
			UISystemPopUp.ShowNotEnoughGold(delegate
			{
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
			});
			return false;
		}
		ProtocolManager.Instance.skillProtocol.RequestLevelUpSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode, type, afterAction);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
		return true;
	}

	/// <summary>
	/// Same gold check and flow as EvolveSkill, requesting by skill code.
	/// </summary>
	public bool LearnSkill(int skillSeq, int skillCode, int gold, int gem, Action<bool> afterAction = null)
	{
		CharacterInfo heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
		if (heroInfo._Gold._Value < gold)
		{
			UISystemPopUp.ShowNotEnoughGold(delegate
			{
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GoldShop);
			});
			return false;
		}
		ProtocolManager.Instance.skillProtocol.RequestLearnSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillCode, afterAction);
		SingletonGameObjectBase<CharacterManager>.Instance._Hero.RefreshGs();
		return true;
	}

	/// <summary>
	/// The skill's current slot is emptied first, then the target slot's occupant is moved to slot
	/// 0, so moving a skill from slot 2 to 4 leaves slot 2 empty and unequips whatever held 4.
	/// Unknown sequences are ignored.
	/// </summary>
	public void EquipSkill(int skillSeq, bool equiped, int equipIndex)
	{
		if (_skillList.ContainsKey(skillSeq))
		{
			if (_skillList[skillSeq]._EquipIndex > 0)
			{
				UnequipSkill(_skillList[skillSeq]._EquipIndex);
			}
			UnequipSkill(equipIndex);
			SetEquipSkill(skillSeq, equiped, equipIndex);
			_skillList[skillSeq].SetEquip(equiped);
			_skillList[skillSeq].SetEquipSlot(equipIndex);
			AddChangedSkill(skillSeq);
		}
	}

	/// <summary>
	/// Sets equip state without recording a change, so nothing from here is sent by
	/// SendEquipChangedSkillProtocol; a sequence of 0 is marked unequipped.
	/// </summary>
	public void ConfirmChioseSkill(int skillSeq, int equipIndex)
	{
		if (_skillList.ContainsKey(skillSeq))
		{
			_skillList[skillSeq].SetEquip((skillSeq != 0) ? true : false);
			_skillList[skillSeq].SetEquipSlot(equipIndex);
			SetEquipSkill(skillSeq, (skillSeq != 0) ? true : false, equipIndex);
		}
	}

	/// <summary>
	/// An empty or out-of-range slot does nothing; otherwise the occupant gets slot 0 and is
	/// recorded as changed.
	/// </summary>
	public void UnequipSkill(int equipIndex)
	{
		if (IsExistEquipSkill(equipIndex))
		{
			CharacterSkill skill = GetEquipSkill(equipIndex);
			if (skill != null)
			{
				skill.SetEquip(false);
				skill.SetEquipSlot(0);
				SetEquipSkill(0, false, equipIndex);
				AddChangedSkill(skill._Sequence);
			}
		}
	}

	protected void AddChangedSkill(int skillSeq)
	{
		if (!_changedSkillList.ContainsKey(skillSeq))
		{
			_changedSkillList.Add(skillSeq, skillSeq);
		}
	}

	/// <summary>
	/// Each recorded sequence still in the skill list becomes one dictionary of five fields, with
	/// equip sent as 0 or 1; the set is cleared even when nothing was sent.
	/// </summary>
	public void SendEquipChangedSkillProtocol()
	{
		if (_changedSkillList.Count > 0)
		{
			ArrayList skillArrayList = new ArrayList();
			Dictionary<int, int>.Enumerator enumerator = _changedSkillList.GetEnumerator();
			while (enumerator.MoveNext())
			{
				if (_skillList.ContainsKey(enumerator.Current.Value))
				{
					Dictionary<string, object> skillDic = new Dictionary<string, object>();
					skillDic.Add("skill_idx", _skillList[enumerator.Current.Value]._Sequence);
					skillDic.Add("skill_code", _skillList[enumerator.Current.Value]._Code);
					skillDic.Add("skill_level", _skillList[enumerator.Current.Value]._Level);
					skillDic.Add("equip", Convert.ToInt32(_skillList[enumerator.Current.Value]._IsEquip));
					skillDic.Add("equip_slot", _skillList[enumerator.Current.Value]._EquipIndex);
					skillArrayList.Add(skillDic);
				}
			}
			ProtocolManager.Instance.skillProtocol.RequestEquipSkill(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, skillArrayList);
		}
		_changedSkillList.Clear();
	}

	/// <summary>
	/// Returns the first learned skill whose category, second category, skill number and skill type
	/// all equal those of skillCode, whatever its own code; null if none matches or the code is not
	/// in the table.
	/// </summary>
	public CharacterSkill FindOrizinSkill(int skillCode)
	{
		if (!SingletonGameObjectBase<global::OBTARIX.DataTable>.Instance.HasCode(skillCode))
		{
			Debug.LogError("ERROR: Not Found Skill \"" + skillCode + "\" not found!");
			return null;
		}
		CodeTableCategory category = Constans.GetCategory(skillCode);
		int category2 = Constans.GetCategory2(skillCode);
		int skillNumber = GenericTable<SkillColum>.GetTable<int>(skillCode, SkillColum.skill_number);
		int skillType = GenericTable<SkillColum>.GetTable<int>(skillCode, SkillColum.skill_type);
		Dictionary<int, CharacterSkill>.Enumerator enumerator = _skillList.GetEnumerator();
		while (enumerator.MoveNext())
		{
			if (category != enumerator.Current.Value.GetCategory())
			{
				continue;
			}
			if (category2 != enumerator.Current.Value.GetCategory2())
			{
				continue;
			}
			if (skillNumber != enumerator.Current.Value.GetSkillNumber())
			{
				continue;
			}
			if (skillType != enumerator.Current.Value.GetSkillType())
			{
				continue;
			}
			return enumerator.Current.Value;
		}
		return null;
	}

	/// <summary>
	/// Clears only the skill dictionary; the slot table and change set keep their contents.
	/// </summary>
	public void ClearSkill()
	{
		_skillList.Clear();
	}

	public void RemoveSkill(int skillSeq)
	{
		if (_skillList.ContainsKey(skillSeq))
		{
			_skillList.Remove(skillSeq);
		}
	}
}
