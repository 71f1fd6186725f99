/*
 * Builds and sends the hero's skill requests and applies the replies. Every request starts from
 * the same identity fields plus the character sequence, and its handler number is tied to the
 * caller's callback; Process later routes each reply by its command number. A list reply replaces
 * the hero's whole skill set, while learn, level-up and evolve replies add a single skill and then
 * apply the money fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Skill requests of the hero: the list, learning, training, evolving and the equipped slots.
/// A skill travels as an array in SkillPacket order (sequence, code, level, equip flag, slot).
/// </summary>
public class SkillProtocol : ProtocolBase
{
    public override void Error(Dictionary<string, object> receivedData)
    {
        base.Error(receivedData);
    }

    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);
        // The command arrives as a loosely typed value, so Convert.ToInt32 turns whatever numeric
        // type the parser produced into the enum's number; a command with no case below is
        // ignored.
        Constants.Networks.Protocols.Skill protocol = (Constants.Networks.Protocols.Skill)Convert.ToInt32(receivedData[Constants.Networks.ProtocolKey.Command]);
        switch (protocol)
        {
            case Constants.Networks.Protocols.Skill.InformSkills:
                ReceiveInformSkills(receivedData);
                break;
            case Constants.Networks.Protocols.Skill.LearnSkill:
            case Constants.Networks.Protocols.Skill.LevelUpSkill:
            case Constants.Networks.Protocols.Skill.EvolveSkill:
                ReceiveChangeSkill(receivedData);
                break;
            // An EquipSkill reply is matched here but changes no local state.
            case Constants.Networks.Protocols.Skill.EquipSkill:
                break;
        }
    }

    /// <summary>
    /// Every skill request carries the user's ID, sequence and server ID from GameInfo plus the
    /// character sequence; each request method adds its own fields on top of these.
    /// </summary>
    private ProtocolData MakeSkillData(int charSeq)
    {
        ProtocolData protocolData = new ProtocolData();
        protocolData.AddData(Constants.Networks.ProtocolKey.ZenvalorID, SingletonBase<GameInfo>.Instance._userInfo._ZenvalorID);
        protocolData.AddData(Constants.Networks.ProtocolKey.UserSeq, SingletonBase<GameInfo>.Instance._userInfo._Sequence);
        protocolData.AddData(Constants.Networks.ProtocolKey.ServerID, SingletonBase<GameInfo>.Instance._userInfo._ServerID);
        protocolData.AddData(Constants.Networks.ProtocolKey.CharacterSeq, charSeq);
        return protocolData;
    }

    public void RequestInformSkills(int charSeq, Action<bool> afterEvent = null)
    {
        // SendRequest returns a handler number, and SetProcessAfterEvent ties afterEvent to that
        // number.
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Skill.InformSkills, MakeSkillData(charSeq), true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// Replaces the hero's skills with the reply's "skills" list.
    /// </summary>
    private void ReceiveInformSkills(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveInformSkills DataField null");
        // A reply with no skills entry, or one that is not an ArrayList, returns early and leaves
        // the hero's current skills as they were.
        if (dataField == null || !dataField.ContainsKey("skills"))
        {
            return;
        }
        ArrayList skillArray = dataField["skills"] as ArrayList;
        if (skillArray == null)
        {
            return;
        }
        // Skills are keyed by their sequence, so when two entries share one the later overwrites
        // the earlier; an empty array still goes on as an empty dictionary.
        Dictionary<int, CharacterSkill> skillList = new Dictionary<int, CharacterSkill>();
        for (int i = 0; i < skillArray.Count; i++)
        {
            CharacterSkill skill = new CharacterSkill(skillArray[i] as ArrayList);
            skillList[skill._Sequence] = skill;
        }
        // The dictionary is handed to the hero only after every entry is built, so the skill
        // controller never receives a partly filled list.
        SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.SetSkillList(skillList);
    }

    public void RequestLearnSkill(int charSeq, int skillCode, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeSkillData(charSeq);
        protocolData.AddData("skill_code", skillCode);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Skill.LearnSkill, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    public void RequestLevelUpSkill(int charSeq, int skillCode, SkillPractice type, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeSkillData(charSeq);
        protocolData.AddData("skill_code", skillCode);
        protocolData.AddData("practice_type", (int)type);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Skill.LevelUpSkill, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// Same request shape as learning, identity fields plus skill_code, sent under the EvolveSkill
    /// command.
    /// </summary>
    public void RquestEvolveSkill(int charSeq, int skillCode, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeSkillData(charSeq);
        protocolData.AddData("skill_code", skillCode);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Skill.EvolveSkill, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }

    /// <summary>
    /// A learnt, trained or evolved skill comes back as "skill"; the cost comes back as "money".
    /// </summary>
    private void ReceiveChangeSkill(Dictionary<string, object> receivedData)
    {
        Dictionary<string, object> dataField = Constants.Networks.ProtocolUtil.GetProtocolDataField(receivedData, "ReceiveChangeSkill DataField null");
        if (dataField == null)
        {
            return;
        }
        // With no skill entry nothing is added, but SetMoney below still runs on the same data
        // field.
        if (dataField.ContainsKey("skill"))
        {
            ArrayList skillArray = dataField["skill"] as ArrayList;
            if (skillArray != null)
            {
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._SkillController.AddSkill(new CharacterSkill(skillArray));
            }
        }
        SingletonBase<GameInfo>.Instance.SetMoney(dataField);
    }

    /// <summary>
    /// Sends the changed skills (skill_idx, skill_code, skill_level, equip, equip_slot each).
    /// </summary>
    public void RequestEquipSkill(int charSeq, ArrayList skillArrayList, Action<bool> afterEvent = null)
    {
        ProtocolData protocolData = MakeSkillData(charSeq);
        // The caller's ArrayList is added as it is; its entries are not checked here.
        protocolData.AddData("skills", skillArrayList);
        int handler = NetworkManager.instance.SendRequest((int)Constants.Networks.Protocols.Skill.EquipSkill, protocolData, true);
        SetProcessAfterEvent(handler, afterEvent);
    }
}
