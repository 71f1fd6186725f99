using System.Collections.Generic;

namespace Constants
{
    /// <summary>
    /// The record of one stage play, kept by FieldPlayManager from the start of the field to the
    /// clear: the stage, how it was started (alone, with puppets of a party or with AI heroes), the
    /// event rates in force, the play and clear time, and the counts and totals the play gathers.
    /// </summary>
    public class StagePlayingInfo
    {
        public enum StartMatchingType
        {
            Random,
            Friend,
        }

        public enum StartRemoteType
        {
            None,
            Puppet,
            FakeHero,
        }

        public enum SubMissionState
        {
            None,
            Clear,
            Fail,
        }

        public int _stageCode;
        public SubMissionState _SubMissionClear;
        public List<int> _killMonsterList = new List<int>();

        public int _useSkillCount;
        public int _useRollingCount;
        public int _useFeverCount;
        public int _useBuffCount;
        public int _TrapHitCount;
        public int _MonsterHitCount;

        private bool _isParagon;
        private StartMatchingType _startMatchingType;
        private StartRemoteType _startRemoteType;
        private int _startLevel;
        private int _startExp;
        private float _playTime;
        private float _clearTime;
        private bool _isStageClear;
        private float _goldRateUp;
        private float _expRateUp;
        private float _dropEvolveRateUp;
        private float _dropEquipRateUp;
        private int _totalGold;
        private int _totalExp;
        private int _maximumCombo;
        private int _useRageCount;
        private int _useAutoBattleCount;
        private Dictionary<int, int> _attackDamages = new Dictionary<int, int>();

        public bool _IsParagon { get { return _isParagon; } }
        public StartMatchingType _StartMatchingType { get { return _startMatchingType; } }
        public StartRemoteType _StartRemoteType { get { return _startRemoteType; } }
        public int _StartLevel { get { return _startLevel; } }
        /// <summary>
        /// The play time at the clear, in seconds.
        /// </summary>
        public float _ClearTime { get { return _clearTime; } }
        public bool _IsStageClear { get { return _isStageClear; } }
        public float _DropEvolveRateUp { get { return _dropEvolveRateUp; } }
        public float _DropEquipRateUp { get { return _dropEquipRateUp; } }
        public int _TotalGold { get { return _totalGold; } }

        /// <summary>
        /// Starts the counts of a new play; the stage and the way it was started stay.
        /// </summary>
        public void Init()
        {
            _SubMissionClear = SubMissionState.None;
            _killMonsterList.Clear();
            _useSkillCount = 0;
            _useRollingCount = 0;
            _useFeverCount = 0;
            _useBuffCount = 0;
            _TrapHitCount = 0;
            _MonsterHitCount = 0;
            _clearTime = 0f;
            _isStageClear = false;
            _goldRateUp = 0f;
            _expRateUp = 0f;
            _dropEvolveRateUp = 0f;
            _dropEquipRateUp = 0f;
            _totalGold = 0;
            _totalExp = 0;
            _maximumCombo = 0;
            _useRageCount = 0;
            _useAutoBattleCount = 0;
            _attackDamages.Clear();
        }

        public void SetStageCode(int stageCode)
        {
            _stageCode = stageCode;
        }

        public void SetParagon(bool isParagon)
        {
            _isParagon = isParagon;
        }

        public void SetStartMatchingType(StartMatchingType matchingType)
        {
            _startMatchingType = matchingType;
        }

        public void SetStartRemoteType(StartRemoteType remoteType)
        {
            _startRemoteType = remoteType;
        }

        public void SetStartLevel(int level)
        {
            _startLevel = level;
        }

        public void SetStartExp(int exp)
        {
            _startExp = exp;
        }

        public void ClearPlayTime()
        {
            _playTime = 0f;
        }

        public void UpdatePlayTime(float deltaTime)
        {
            _playTime += deltaTime;
        }

        /// <summary>
        /// The stage is cleared: the play time so far becomes the clear time.
        /// </summary>
        public void SetClearTime()
        {
            _clearTime = _playTime;
            _isStageClear = true;
        }

        public void SetGoldRateUp(float rate)
        {
            _goldRateUp = rate;
        }

        public void SetExpRateUp(float rate)
        {
            _expRateUp = rate;
        }

        public void SetDropEvolveRateUp(float rate)
        {
            _dropEvolveRateUp = rate;
        }

        public void SetDropEquipRateUp(float rate)
        {
            _dropEquipRateUp = rate;
        }

        public void AddGoldRateUP(float rate)
        {
            _goldRateUp += rate;
        }

        public void AddExpRateUp(float rate)
        {
            _expRateUp += rate;
        }

        public void AddTotalGold(int gold)
        {
            _totalGold += gold;
        }

        public void AddTotalExp(int exp)
        {
            _totalExp += exp;
        }

        /// <summary>
        /// Adds damage an object dealt to its total for this play.
        /// </summary>
        public void UpdateAttackDamage(int uniqueCode, int damage)
        {
            int total;
            _attackDamages.TryGetValue(uniqueCode, out total);
            _attackDamages[uniqueCode] = total + damage;
        }

        public void UpdateMonsterKillCount(int objectCode)
        {
            _killMonsterList.Add(objectCode);
        }

        public void UpdateMaximumCombo(int combo)
        {
            if (combo > _maximumCombo)
                _maximumCombo = combo;
        }

        public void AddUseRageCount()
        {
            _useRageCount++;
        }

        public void AddUseAutoBattle()
        {
            _useAutoBattleCount++;
        }
    }
}
