/*
 * Data carriers for upper-center popups. Each concrete class's constructor calls its own protected
 * Init, which sets _PathKey to a fixed number for that class and copies the caller's values into
 * public fields for the popup code to read. The two base classes only provide the shared _PathKey
 * field and empty constructors, so a GamePopupInfoBase or UpperCenterPopupInfo built directly
 * keeps _PathKey at 0.
 */
using UnityEngine;

namespace Constants
{
    public class GamePopupInfoBase
    {
        /// <summary>
        /// Stays 0 until a subclass Init assigns that class's fixed key.
        /// </summary>
        public int _PathKey;

        public GamePopupInfoBase()
        {

        }
    }

    public class UpperCenterPopupInfo : GamePopupInfoBase
    {
        public UpperCenterPopupInfo()
        {

        }
    }

    public class RootPopupInfo : UpperCenterPopupInfo
    {
        public string _ItemName;
        public int _Grade;
        public int _Amount;
        public int _ItemCode;

        public RootPopupInfo(string itemName, int itemCode, int grade, int amount)
        {
            Init(itemName, itemCode, grade, amount);
        }

        protected void Init(string itemName, int itemCode, int grade, int amount)
        {
            _PathKey = 351127;
            _ItemName = itemName;
            _Grade = grade;
            _Amount = amount;
            _ItemCode = itemCode;
        }
    }

    public class EnterStagePopupInfo : UpperCenterPopupInfo
    {
        public string _StageName;

        public EnterStagePopupInfo(int stageCode)
        {
            // A stage code of zero or below skips Init, so _PathKey stays 0 and _StageName stays
            // null.
            if (stageCode <= 0)
                return;

            Init(LocalizationUtil.FindName(stageCode));
        }

        public EnterStagePopupInfo(string stageName)
        {
            Init(stageName);
        }

        protected void Init(string stageName)
        {
            _PathKey = 351104;
            _StageName = stageName;
        }
    }

    public class LevelupPopupInfo : UpperCenterPopupInfo
    {
        public string _Level;
        public LevelType _LevelType;

        public LevelupPopupInfo(LevelType levelType, int level)
        {
            Init(levelType, level);
        }

        protected void Init(LevelType levelType, int level)
        {
            _PathKey = 351092;
            _LevelType = levelType;
             // Paragon levels take the localized template 920208102, hand it to StringReplace with
             // the level number and keep its _NewText. Every other level type appends a space and
             // the localized text 920205008, so level 7 becomes "7 " followed by that text.
             switch(levelType)
            {
                case LevelType.Paragon:
                    //hardcore 모드 달성 팝업 케이스 추가
                    _Level = new Constants.StringReplace(LocalizationUtil.GetMent(920208102), level.ToString())._NewText;
                    break;

                default:
                    _Level = level.ToString() + " " + LocalizationUtil.GetMent(920205008);
                    break;
            }
            
        }
    }

    public class QuestProgressPopupInfo : UpperCenterPopupInfo
    {
        public string _ProgressMent;
        public int _CurrentProgress;
        public int _CompleteCount;

        /// <summary>
        /// Formatted as current/complete, so progress 3 of 10 gives "3/10".
        /// </summary>
        public string _ProgressCount { get { return _CurrentProgress.ToString() + "/" + _CompleteCount.ToString(); } }
        public bool _IsComplete
        {
            // True once progress reaches or passes the target, so a completeCount of 0 or below
            // counts as complete from the start.
            get { return ((_CurrentProgress >= _CompleteCount) ? true : false); }
        }

        public QuestProgressPopupInfo(string progressMent, int currentProgress, int completeCount)
        {
            Init(progressMent, currentProgress, completeCount);
        }

        protected void Init(string progressMent, int currentProgerss, int completeCount)
        {
            _PathKey = 351161;
            _ProgressMent = progressMent;
            _CurrentProgress = currentProgerss;
            _CompleteCount = completeCount;
        }
    }
}
