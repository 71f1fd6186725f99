/*
 * Works out the accomplishment level the player can claim next, from an accumulated score and
 * per-level thresholds. _CurrentAccomplishmentLevel is one above the rewarded level, capped by a
 * data-table maximum. Its threshold comes from GetNeedAccomplishment, and
 * IsRewardCondition_Accomplishment compares it against the accumulated score.
 * GetProgressMent_Accomplishment picks a localized message from the rewarded level and that
 * comparison. A dictionary of daily assignments receives Update ticks and forwarded messages.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Constants;

public class DailyAssignmentManager : SingletonGameObjectBase<DailyAssignmentManager>
{
    //------------------------------------------------------------------------
    // Member Variable
    // Declaration, Definition.
    //------------------------------------------------------------------------

    // Mission
    // 달라진 업적 보상 시스템으로의 대응
    private ProtectedInt _accumulateAccomplishment;

    // daily mission 에 대한 사항
    private Dictionary<int, DailyAssignment>    _dailyAssignments = new Dictionary<int, DailyAssignment>();
    

    //------------------------------------------------------------------
    // Property
    // ex) commonly used operation
    //------------------------------------------------------------------

    public int _AccumulateAccomplishment
    {
        // Read through ProtectedInt's _Value; no code in this file writes it.
        get { return this._accumulateAccomplishment._Value; }
    }

    /// <summary>
    /// Only the class or its subclasses can set this; GetProgressMent_Accomplishment handles values
    /// 0 to 3.
    /// </summary>
    public int _RewardAccomplishmentLevel
    {
        get;
        protected set;
    }

    /// <summary>
    /// 최대의 업적 레벨
    /// </summary>
    public int _MaxAccomplishmentLevel
    {
        get
        {
            // Read from the data table on every access and cast to int.
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800800008, "value");
        }
    }

    /// <summary>
    /// 최대 누적 업적치
    /// </summary>
    public int _MaxAccumulateAccomplishment
    {
        get
        {
            return (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800800003, "value");
        }
    }

    /// <summary>
    /// 현재 업적 레벨
    /// </summary>
    public int _CurrentAccomplishmentLevel
    {
        get
        {
            // The level after the last rewarded one, capped at the maximum; for example, rewarded
            // 0 gives 1, and rewarded 3 with a maximum of 3 stays 3.
            return Mathf.Min(this._RewardAccomplishmentLevel + 1, this._MaxAccomplishmentLevel);
        }
    }

    /// <summary>
    /// 다음 업적 레벨을 받기 위함 누적 업적치
    /// </summary>
    public int _NeedAccumulateAccomplishment
    {
        get
        {
            // Returns -1 when the current level falls outside 1 to 3.
            return GetNeedAccomplishment(this._CurrentAccomplishmentLevel);
        }
    }

    /// <summary>
    /// 현재 업적 레벨을 받을 수 있는가
    /// </summary>
    private bool IsRewardCondition_CurrentAccomplishmentLevel
    {
        get
        {
            // Checks whether the accumulated score already meets the current level's threshold.
            return IsRewardCondition_Accomplishment(this._CurrentAccomplishmentLevel);
        }
    }

    //------------------------------------------------------------------
    // Function
    // ex) commonly used operation
    //------------------------------------------------------------------

    /// <summary>
    /// 업적의 렙업 활동에 대한 글귀
    /// </summary>
    /// <returns></returns>
    public string GetProgressMent_Accomplishment()
    {
        string progressMent = string.Empty;
        // Levels 0 to 2 choose between a "reward ready" message and an "in progress" message;
        // level 3 has one fixed message; any other value returns an empty string.
        switch(this._RewardAccomplishmentLevel)
        {
            case 0:
                {
                    if (IsRewardCondition_CurrentAccomplishmentLevel)
                    {
                        progressMent = LocalizationUtil.GetMent(920280004);
                    }
                    else
                    {
                        progressMent = LocalizationUtil.GetMent(920280007);
                    }
                }
                break;
            case 1:
                {
                    if (IsRewardCondition_CurrentAccomplishmentLevel)
                    {
                        progressMent = LocalizationUtil.GetMent(920280005);
                    }
                    else
                    {
                        progressMent = LocalizationUtil.GetMent(920280008);
                    }
                }
                break;
            case 2:
                {
                    if (IsRewardCondition_CurrentAccomplishmentLevel)
                    {
                        progressMent = LocalizationUtil.GetMent(920280006);
                    }
                    else
                    {
                        progressMent = LocalizationUtil.GetMent(920280009);
                    }
                }
                break;
            case 3:
                {
                    progressMent = LocalizationUtil.GetMent(920280010);
                }
                break;
        }

        return progressMent;
    }

    /// <summary>
    /// 업적의 보상 조건을 목록별로 만족하는가
    /// </summary>
    /// <param name="accomplishmentlevel"></param>
    /// <returns></returns>
    public bool IsRewardCondition_Accomplishment(int accomplishmentlevel)
    {
        // Because GetNeedAccomplishment returns -1 for levels outside 1 to 3, any non-negative
        // accumulated score passes for such levels.
        if (_AccumulateAccomplishment >= GetNeedAccomplishment(accomplishmentlevel))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 업적상 필요한 업적치를 알려준다 (주의, level : 1, 2, 3)
    /// </summary>
    /// <param name="accomplishmentLevel"></param>
    /// <returns></returns>
    public int GetNeedAccomplishment(int accomplishmentLevel)
    { 
        // Only levels 1, 2 and 3 map to a lookup code; the threshold value itself comes from
        // LocalizationUtil.GetValue.
        int ItemCode = -1;
        switch (accomplishmentLevel)
        {
            case 1:
                ItemCode = 800800001;
                break;
            case 2:
                ItemCode = 800800002;
                break;
            case 3:
                ItemCode = 800800003;
                break;

            default:
                // Returns without a lookup, so callers receive -1 for an unsupported level.
                return -1;
        }

        // The looked-up value is cast to int.
        int resultNeedAccomplishment = (int)LocalizationUtil.GetValue(ItemCode);
        return resultNeedAccomplishment;
    }
    /// <summary>
    /// 데일리 퀘스트를 만든다.
    /// </summary>
    /// <param name="assignmentArray"></param>
    /// <returns></returns>
    public DailyAssignment CreateAndAddAssignment(ArrayList assignmentArray)
    {

        DailyAssignment assignment = null;
        return assignment;
    }

    /// <summary>
    /// 새로 보여주어야 할 퀘스트 코드 리스트
    /// </summary>
    /// <returns></returns>
    public List<int> GetNewAssignmentCodeList()
    {
        List<int> codes = new List<int>();
        return codes;
    }

    /// <summary>
    /// 이미 갖고 있는 데일리 퀘스트인가
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public bool IsExistAssignmentCode(int code)
    {
        return false;
    }
    
    public void AddAssignment(DailyAssignment assignment)
    {

    }

    //------------------------------------------------------------------
    // Message
    // etc) MonoBehaviour, System related works.
    //------------------------------------------------------------------


    private void Update()
    {
        // Looks up keys 0 to Count-1 in turn, so it assumes the assignments are stored under
        // consecutive keys starting at 0.
        for(int i = 0; i < this._dailyAssignments.Count; i++)
        {
            this._dailyAssignments[i].HandleUpdate();
        }        
    }

    public void OnMessage(System.Object sender, BaseEvent evt)
    {
        for (int i = 0; i < this._dailyAssignments.Count; i++)
        {
            this._dailyAssignments[i].OnMessage(sender, evt);
        }
    }

    // Assignment 찾기
    public DailyAssignment FindAssingment(int assignmentCode)
    {
        // Uses the same key walk as Update and returns the first assignment whose _Code matches,
        // or null.
        for (int i = 0; i < this._dailyAssignments.Count; i++)
        {
            if (this._dailyAssignments[i]._Code == assignmentCode)
            {
                return this._dailyAssignments[i];
            }
        }

        return null;
    }
}
