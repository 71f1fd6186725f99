/*
 * Stage mission enums: DataSet holds mission type, subtypes, check modes and hit or HP target
 * kinds, Reward holds reward unlock state, and the outer eState holds mission progress. The two
 * eState enums are separate types in different namespaces.
 */
using System;
using UnityEngine;
using UIConstants;

namespace StageMission
{
    namespace DataSet
    {
        public enum eType
        {
            None = 0,
            Count,
            Sub,
            Max,
        }

        public enum eSubType1
        {
            None = 0,
            Potion,
            Object,
            Action,
            Etc,
            Max,
        }


        /// <summary>
        /// Each non-None value carries its eSubType1 group in the hundreds digit: Potion, which is
        /// 1, gives 101 to 103, and Etc, which is 4, gives 401 onward.
        /// </summary>
        public enum eSubType2
        {
            None = 0,

            //potion
            HP_Potion               = 101,
            MP_Potion               = 102,
            All_Potion              = 103,

            // object
            TreasureBox             = 201,
            MonsterKill             = 202,
            PropDestroy             = 203,

            // action
            Skill                   = 301,
            /// <summary>
            /// Implicit values follow 301, so Rolling is 302 and Hit is 308.
            /// </summary>
            Rolling,
            Combo,
            Feber,
            PetSkill,
            Death,
            ConditionChange,
            Hit,

            // Etc
            Time                    = 401,
            /// <summary>
            /// Likewise Buff is 402, HpCheck is 403 and PartyPlay is 404.
            /// </summary>
            Buff,
            HpCheck,
            PartyPlay,
        }

        public enum eCheckPattern
        {
            Positive = 1,
            Negative = 2,
        }

        // HitType
        public enum eHitDataType
        {
            None = 0,
            Monster,
            Trap,
            All,
            Max,
        }

        public enum eHpCheckDataType
        {
            MyHero = 0,
            Npc,
            StageObject,
            Max,
        }

        public enum eCheck_Point
        {
            Constantly,
            EndOnly
        }

    }

    namespace Reward
    {
        public enum eState
        {
            Lock = 0,
            UnLock = 1,
            Rewarded = 2,
        }
    }

    public enum eState
    {
        None = 0,
        Process = 1,
        Complete = 2,
        Fail = 3,

        /// <summary>
        /// Max equals the number of the four states above it.
        /// </summary>
        Max = 4,
    }

}
