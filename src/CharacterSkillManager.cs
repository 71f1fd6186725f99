using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The skills of every character the client knows, one CharacterSkillController per character
/// sequence: the player's heroes and the party members, AI partners and PVP opponents.
/// </summary>
public class CharacterSkillManager : SingletonBase<CharacterSkillManager>
{
    private Dictionary<int, CharacterSkillController> _controllers = new Dictionary<int, CharacterSkillController>();

    /// <summary>
    /// The character's controller, made on first use.
    /// </summary>
    public CharacterSkillController GetSkillController(int charSeq)
    {
        CharacterSkillController controller;
        if (!_controllers.TryGetValue(charSeq, out controller))
        {
            controller = new CharacterSkillController();
            _controllers.Add(charSeq, controller);
        }
        return controller;
    }

    public void SetSkillList(int charSeq, Dictionary<int, CharacterSkill> skills)
    {
        GetSkillController(charSeq).SetSkillList(skills);
    }

    /// <summary>
    /// Skills as the server lists them: each entry is the array CharacterSkill reads.
    /// </summary>
    public void SetSkillList(int charSeq, ArrayList skills)
    {
        Dictionary<int, CharacterSkill> dict = new Dictionary<int, CharacterSkill>();
        if (skills != null)
        {
            for (int i = 0; i < skills.Count; i++)
            {
                ArrayList entry = skills[i] as ArrayList;
                if (entry == null)
                    continue;
                CharacterSkill skill = new CharacterSkill(entry);
                dict[skill._Sequence] = skill;
            }
        }
        SetSkillList(charSeq, dict);
    }

    public void AddSkill(int charSeq, CharacterSkill skill)
    {
        GetSkillController(charSeq).AddSkill(skill);
    }

    public List<CharacterSkill> GetSkillList(int charSeq)
    {
        return GetSkillController(charSeq).GetSkillList();
    }

    /// <summary>
    /// The skill by code, else by sequence; null when the character has neither.
    /// </summary>
    public CharacterSkill GetSkill(int charSeq, int codeOrSeq)
    {
        CharacterSkillController controller = GetSkillController(charSeq);
        return controller.FindSkill(codeOrSeq) ?? controller.GetSkill(codeOrSeq);
    }

    /// <summary>
    /// Code of the skill the character has in the same skill line as skillCode, or 0.
    /// </summary>
    public int GetSkillCode(int charSeq, int skillCode)
    {
        CharacterSkill skill = GetSkillController(charSeq).FindOrizinSkill(skillCode);
        return skill != null ? skill._Code : 0;
    }

    public int GetOrizinSkill(int charSeq, int skillCode)
    {
        return GetSkillCode(charSeq, skillCode);
    }

    public void EquipSkill(int charSeq, int skillCode, bool equiped, int equipIndex)
    {
        CharacterSkillController controller = GetSkillController(charSeq);
        CharacterSkill skill = controller.FindSkill(skillCode);
        if (skill != null)
            controller.EquipSkill(skill._Sequence, equiped, equipIndex);
    }

    /// <summary>
    /// Codes of the equipped skills in slot order.
    /// </summary>
    public List<int> GetEquipSkillCodeList(int charSeq)
    {
        List<CharacterSkill> skills = GetSkillList(charSeq).FindAll(s => s._IsEquip);
        skills.Sort(new SortEquipIndexCharacterSkill());
        return skills.ConvertAll(s => s._Code);
    }

    /// <summary>
    /// Forgets every character's skills except the hero's.
    /// </summary>
    public void RemoveNonHeroSkillAll()
    {
        int heroSeq = SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq;
        List<int> keys = new List<int>(_controllers.Keys);
        for (int i = 0; i < keys.Count; i++)
        {
            if (keys[i] != heroSeq)
                _controllers.Remove(keys[i]);
        }
    }
}
