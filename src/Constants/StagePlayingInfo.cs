using System.Collections.Generic;

namespace Constants
{
    /// <summary>
    /// The record of the stage being played: which stage, how it was started (alone, with a party,
    /// against puppets; how the party was matched), the hero's level and experience at the start,
    /// the event rates that raise the rewards, the play time and clear time, and the counts the
    /// stage's missions and logs read (kills, hits, skills, rolls, fevers, buffs, combo, damage).
    /// </summary>
    public class StagePlayingInfo
    {
        /// <summary>
        /// Who else plays the stage with the hero: None when the hero plays alone.
        /// </summary>
        public enum StartRemoteType
        {
            None = 0,
            Puppet,
            FakeHero,
        }

        /// <summary>
        /// How the party was put together: a solo run keeps the default, Bot (no other player),
        /// which StageManager.ReTryStage asks for before a retry.
        /// </summary>
        public enum StartMatchingType
        {
            Bot = 0,
            Random,
            Friend,
        }

        /// <summary>
        /// The result of the stage's sub mission.
        /// </summary>
        public enum SubMissionState
        {
            None = 0,
            Clear,
            Fail,
        }

        public int _stageCode { get; private set; }
        public bool _IsParagon { get; private set; }
        public StartRemoteType _StartRemoteType { get; private set; }
        public StartMatchingType _StartMatchingType { get; private set; }
        public int _StartLevel { get; private set; }
        public long _StartExp { get; private set; }
        public bool _IsStageClear { get; private set; }

        public SubMissionState _SubMissionClear;

        public float _PlayTime { get; private set; }
        public float _ClearTime { get; private set; }

        public float _GoldRateUp { get; private set; }
        public float _ExpRateUp { get; private set; }
        public float _DropEvolveRateUp { get; private set; }
        public float _DropEquipRateUp { get; private set; }

        public int _TotalGold { get; private set; }
        public int _TotalExp { get; private set; }

        /// <summary>
        /// Monsters killed, by monster code.
        /// </summary>
        public Dictionary<int, int> _killMonsterList = new Dictionary<int, int>();

        /// <summary>
        /// Damage dealt, by the unique code of the dealer.
        /// </summary>
        public Dictionary<int, int> _AttackDamages = new Dictionary<int, int>();

        public int _useSkillCount;
        public int _useRollingCount;
        public int _useFeverCount;
        public int _useBuffCount;
        public int _TrapHitCount;
        public int _MonsterHitCount;
        public int _MaximumCombo { get; private set; }
        public int _UseRageCount { get; private set; }
        public int _UseAutoBattleCount { get; private set; }

        /// <summary>
        /// Starts the record over for a new stage; the stage code and the start types stay.
        /// </summary>
        public void Init()
        {
            _IsParagon = false;
            _IsStageClear = false;
            _SubMissionClear = SubMissionState.None;
            _ClearTime = 0f;
            _GoldRateUp = 0f;
            _ExpRateUp = 0f;
            _DropEvolveRateUp = 0f;
            _DropEquipRateUp = 0f;
            _TotalGold = 0;
            _TotalExp = 0;
            _killMonsterList.Clear();
            _AttackDamages.Clear();
            _useSkillCount = 0;
            _useRollingCount = 0;
            _useFeverCount = 0;
            _useBuffCount = 0;
            _TrapHitCount = 0;
            _MonsterHitCount = 0;
            _MaximumCombo = 0;
            _UseRageCount = 0;
            _UseAutoBattleCount = 0;
        }

        public void SetStageCode(int stageCode)
        {
            _stageCode = stageCode;
        }

        public void SetParagon(bool isParagon)
        {
            _IsParagon = isParagon;
        }

        public void SetStartRemoteType(StartRemoteType remoteType)
        {
            _StartRemoteType = remoteType;
        }

        public void SetStartMatchingType(StartMatchingType matchingType)
        {
            _StartMatchingType = matchingType;
        }

        public void SetStartLevel(int level)
        {
            _StartLevel = level;
        }

        public void SetStartExp(long exp)
        {
            _StartExp = exp;
        }

        public void SetGoldRateUp(float rate)
        {
            _GoldRateUp = rate;
        }

        public void AddGoldRateUP(float rate)
        {
            _GoldRateUp += rate;
        }

        public void SetExpRateUp(float rate)
        {
            _ExpRateUp = rate;
        }

        public void AddExpRateUp(float rate)
        {
            _ExpRateUp += rate;
        }

        public void SetDropEvolveRateUp(float rate)
        {
            _DropEvolveRateUp = rate;
        }

        public void SetDropEquipRateUp(float rate)
        {
            _DropEquipRateUp = rate;
        }

        public void ClearPlayTime()
        {
            _PlayTime = 0f;
        }

        public void UpdatePlayTime(float deltaTime)
        {
            _PlayTime += deltaTime;
        }

        /// <summary>
        /// The stage is cleared now: the play time so far is its clear time.
        /// </summary>
        public void SetClearTime()
        {
            _ClearTime = _PlayTime;
            _IsStageClear = true;
        }

        public void AddTotalGold(int gold)
        {
            _TotalGold += gold;
        }

        public void AddTotalExp(int exp)
        {
            _TotalExp += exp;
        }

        public void UpdateMonsterKillCount(int monsterCode)
        {
            int count;
            _killMonsterList.TryGetValue(monsterCode, out count);
            _killMonsterList[monsterCode] = count + 1;
        }

        /// <summary>
        /// Adds the damage to the dealer's total (0 only makes the dealer known).
        /// </summary>
        public void UpdateAttackDamage(int uniqueCode, int damage)
        {
            int total;
            _AttackDamages.TryGetValue(uniqueCode, out total);
            _AttackDamages[uniqueCode] = total + damage;
        }

        public void UpdateMaximumCombo(int combo)
        {
            if (combo > _MaximumCombo)
            {
                _MaximumCombo = combo;
            }
        }

        public void AddUseRageCount()
        {
            _UseRageCount++;
        }

        public void AddUseAutoBattle()
        {
            _UseAutoBattleCount++;
        }
    }
}
