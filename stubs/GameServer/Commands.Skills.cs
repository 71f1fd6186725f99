// Stand-in for the game's servers: the skill commands (60001-60005). A skill travels as the array
// CharacterSkill reads (sequence, code, level, equip flag, slot); the costs and the conditions come
// from the skill rows (table 32): a skill is learned for its price_gold by a character of its class
// and level, practised for its price_gold up to evolve_max, and evolved into its next_skill_code for
// its evolve_price_gold from need_skill_level on.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public partial class Commands
    {
        private const int SkillNotAllowed = 6001;

        private static object SkillRecord(State.Skill s)
        {
            return List(s.Seq, s.Code, s.Level, s.Slot > 0 ? 1 : 0, s.Slot);
        }

        private object Money(State.Character c)
        {
            return List(_state.FindUser(c.UserSeq).Gem, c.Gold, c.HeroCoin, 0);
        }

        // 60001: the character's skills.
        private Reply InformSkills(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            return Data(Map("skills", c.Skills.Select(SkillRecord).ToList()));
        }

        // 60002: learns skill_code; a skill of another class, above the character's level or
        // already learned is refused.
        private Reply LearnSkill(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            int code = request.Int("skill_code");
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            if (_gameData.Int(code, "need_cha_class_code") != c.ClassCode || _gameData.Int(code, "need_cha_level") > c.Level
                || c.Skills.Any(s => _gameData.Int(s.Code, "skill_number") == _gameData.Int(code, "skill_number")))
            {
                return Refuse(SkillNotAllowed);
            }
            return PaySkill(c, _gameData.Int(code, "price_gold"), () => _state.AddSkill(c, code));
        }

        // 60003: one practice level more for the character's skill of skill_code, up to evolve_max.
        private Reply LevelUpSkill(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Skill skill = c == null ? null : _state.FindSkill(c, request.Int("skill_code"));
            if (skill == null || skill.Level >= _gameData.Int(skill.Code, "evolve_max"))
            {
                return Refuse(SkillNotAllowed);
            }
            return PaySkill(c, _gameData.Int(skill.Code, "price_gold"), () => { skill.Level++; return skill; });
        }

        // 60004: the character's skill of skill_code becomes its next form, keeping level and slot.
        private Reply EvolveSkill(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            State.Skill skill = c == null ? null : _state.FindSkill(c, request.Int("skill_code"));
            int next = skill == null ? 0 : _gameData.Int(skill.Code, "next_skill_code");
            if (next <= 0 || skill.Level < _gameData.Int(skill.Code, "need_skill_level"))
            {
                return Refuse(SkillNotAllowed);
            }
            return PaySkill(c, _gameData.Int(skill.Code, "evolve_price_gold"), () => { skill.Code = next; return skill; });
        }

        /// <summary>Takes the gold and makes the change; the reply gives the skill as it now is and the money.</summary>
        private Reply PaySkill(State.Character c, int gold, System.Func<State.Skill> change)
        {
            if (gold > c.Gold)
            {
                return Refuse(NotEnoughGold);
            }
            c.Gold -= gold;
            return Data(Map("skill", SkillRecord(change()), "money", Money(c)));
        }

        // 60005: the changed skills' equip flag and slot, as sent (skill_idx names each).
        private Reply EquipSkill(Request request)
        {
            State.Character c = _state.FindCharacter(request.Int("CharacterSeq"));
            if (c == null)
            {
                return Refuse(NotExistCharacter);
            }
            foreach (JsonElement sent in request.Array("skills"))
            {
                State.Skill skill = c.Skills.FirstOrDefault(s => s.Seq == sent.GetProperty("skill_idx").GetInt32());
                if (skill != null)
                {
                    skill.Slot = sent.GetProperty("equip").GetInt32() != 0 ? sent.GetProperty("equip_slot").GetInt32() : 0;
                }
            }
            return Data(Map("skills", c.Skills.Select(SkillRecord).ToList()));
        }
    }
}
