/*
 * Holds one training mission. SetData fills the reward, description and completion condition, and
 * Init sets only the sequence number. Mission state, the today flag and progress stay writable for
 * other code to update.
 */
using UnityEngine;

public class TrainingAssignment : MonoBehaviour
{	
    public int _seq
    {
        get;set;
    }

    public enum CompensationType//보상타입
    {
        coin,//재화
        gem,
        item,//아이템
        /// <summary>
        /// max comes after item, so its value is 3.
        /// </summary>
        max
    }

    public CompensationType _compensationType//보상타입
    {
        get;private set;
    }

    public string _desc
    {
        get; private set;
    }

    public int _compensationItemIndex//보상아이템 인덱스
    {
        get;private set;
    }
    

    public int _compensationItemCount//보상개수
    {
        get;private set;
    }

    public int _compensationItemImgPathKey
    {
        get;private set;
    }

    public int _completeCode//조건타입
    {
        get;private set;
    }

    public enum MissionState
    {
        /// <summary>
        /// none is -1, so failed is 0, complete 1 and ing 2.
        /// </summary>
        none = -1,
        failed,
        complete,
        ing
    }

    public MissionState _missionState//조건 상태
    {
        get;set;
    }

    public bool _isToday//오늘 조건인가
    {
        get;set;
    }
       
    public int _completeValue//조건 완료 수치
    {
        get;private set;
    }

    public int _progressValue;

    /// <summary>
    /// Public field with a fixed default; neither SetData nor Init changes it.
    /// </summary>
    public int _dayOfNumPathKey = 920282005;

    /// <summary>
    /// Leaves _seq, _missionState, _isToday and _progressValue untouched, so these must be set on
    /// their own.
    /// </summary>
    public void SetData(CompensationType compensationType, string desc, int compensationItemIndex, int compensationItemCount, 
        int compensationItemImgPathKey, int completeCode, int completeValue)
    {
        _compensationType = compensationType;
        _desc = desc;
        _compensationItemIndex = compensationItemIndex; 
        _compensationItemCount = compensationItemCount;
        _compensationItemImgPathKey = compensationItemImgPathKey;
        _completeCode = completeCode;
        _completeValue = completeValue;
    }

    public void Init(int seq)
    {
        _seq = seq;
    }
}
