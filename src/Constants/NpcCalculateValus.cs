/*
 * Holds per-skill timing and indicator settings for NPCs in NpcSkillInfo, and counts down a skill
 * cooldown in NpcCalculateValus; Calculate must be called once per frame with that frame's elapsed
 * time for the countdown to advance.
 */
using UnityEngine;

/// <summary>
/// NpcCalculateValus
/// </summary>
namespace Constants
{
    public class NpcSkillInfo
    {
        public float _SkillCoolTime = 0;
        public float _SkillAtferDelayMin = 0;
        public float _SkillAtferDelayMax = 0;
        public float _startDelay = 0;
        public float _targetDelay = 0;

        public int _indicator_key = 0;
        public int _indicator_target = 0;
        public float _indicator_scaleX = 0;
        public float _indicator_scaleY = 0;
        public float _indicator_offset = 0;
        public float _indicator_time = 0;       
    }
    
    public class NpcCalculateValus
    {
        public float _CurSkillCoolTime = 0;


        /// <summary>
        /// Subtracts deltaTime only while the cooldown is positive, so it can end slightly below
        /// zero: 0.5 with a deltaTime of 0.7 becomes -0.2 and then stays there.
        /// </summary>
        public void Calculate(float deltaTime)
        {
            if( _CurSkillCoolTime > 0 )
            {
                _CurSkillCoolTime -= deltaTime;
            }
        }
    }
}
