/*
 * Keeps training assignments in a dictionary keyed by seq, which is _start_index plus a position.
 * AddTrainingData reads row seq of OBTARIX.DataTable and adds a TrainingAssignment component to
 * this GameObject. It picks the first reward column with a value above 0, then registers the
 * assignment. UpdateTrainingInfo advances in-progress assignments whose complete code matches. It
 * requests training progress from the protocol once progress reaches the complete value, but only
 * while the remaining time from SetRemainTime is above 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TrainingAssignmentManager : SingletonGameObjectBase<TrainingAssignmentManager>
{
    public static readonly int _start_index = 525101001;

    private int _today = 0;
    private int _remain = 0;

    private Dictionary<int, TrainingAssignment> _trainingAssignments = new Dictionary<int, TrainingAssignment>();

    public int GetDataCount()
    {
        return _trainingAssignments.Count;
    }

    public TrainingAssignment CreateAndAddAssignment(ArrayList assignmentArray)
    {
        TrainingAssignment assignment = null;

        return assignment;
    }

    public void ClearTrainingData()
    {
        _trainingAssignments.Clear();
    }

    public void AddTrainingData(int pos, TrainingAssignment.MissionState state, bool today = false)
    {
        int seq = _start_index + pos;

        // A repeated position returns before any component is added.
        if (IsExistAssignment(seq))
            return;

        int templateCode = 0;
        int rewardcount = 0;
        int progressvalue = 0;

        // Indexed by casting CompensationType, so the order coin, gem, item must match the enum.
        string[] missionKey = new string[] { "get_coin", "get_gem", "get_item" };
        TrainingAssignment.CompensationType type = TrainingAssignment.CompensationType.coin;
        // The component is added to this GameObject before the table is read.
        TrainingAssignment assignment = base.gameObject.AddComponent<TrainingAssignment>();

        {
            templateCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, "description_code");

            type = TrainingAssignment.CompensationType.coin;
            // Stops at the first reward column above 0. If none is above 0, type ends at max, and
            // rewardcount and progressvalue stay 0.
            for (; type < TrainingAssignment.CompensationType.max; ++type)
            {
                rewardcount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, missionKey[(int)type]);
                // 코인에서 보상 갯수가 0보다 크면 요걸로 사용
                if (rewardcount > 0)
                {
                    switch (type)
                    {
                        case TrainingAssignment.CompensationType.coin:
                            // Coin and gem move the amount into progressvalue and zero the count.
                            // For example, get_coin 0 and get_gem 50 give gem, 50 and 0.
                            progressvalue = rewardcount;
                            rewardcount = 0;
                            break;
                        case TrainingAssignment.CompensationType.gem:
                            progressvalue = rewardcount;
                            rewardcount = 0;
                            break;
                        case TrainingAssignment.CompensationType.item:
                            {
                                // Item keeps the get_item value as the count and takes
                                // progressvalue from get_item_count.
                                progressvalue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, "get_item_count");
                            }
                            break;
                    }
                    // Leaves the for loop, so later columns are not read once one has matched.
                    break;
                }
            }

        }
        assignment.Init( seq );
        assignment.SetData(type, LocalizationUtil.GetMent( templateCode ) , rewardcount, progressvalue,
                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, "item_img_key"),
                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, "complete_code"), 
                            (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, "complete_value"));
        // State and today flag are set after SetData, so these values are the ones that remain.
        assignment._missionState = state;
        assignment._isToday = today;

        AddAssignment(assignment);

        seq++;
    }

    public void UpdateTrainingInfo(int completeCode)
    {
        // 다음날까지 기다림.
        if (_remain <= 0)
        {
            return;
        }

        // Only fields of the values change during the loop, never the dictionary, so enumeration
        // stays valid.
        var assignment = _trainingAssignments.GetEnumerator();
        while (assignment.MoveNext())
        {
            if (assignment.Current.Value._missionState != TrainingAssignment.MissionState.ing)
                continue;

            if (assignment.Current.Value._completeCode != completeCode)
                continue;

            assignment.Current.Value._progressValue++;
            // For example, with complete_value 3 the third matching call sends the request.
            // Further matching calls send it again while the state stays ing.
            if (assignment.Current.Value._progressValue >= assignment.Current.Value._completeValue)
            {
                ProtocolManager.Instance.achievementProtocol.RequestProgressTraining(1);
            }
        }
    }

    // 훈련소 갱신(퀘스트처럼 훈련소가 초기화 되는 시간에 반동기화 시켜줌..)
    public void SetRemainTime(int remain)
    {
        _remain = remain;
    }

    public int GetRemainTime()
    {
        return _remain;
    }

    public List<int> GetAssignmentList()
    {
        List<int> list = new List<int>();
        return list;
    }

    public bool IsExistAssignment(int seq)
    {
        return _trainingAssignments.ContainsKey(seq);
    }

    public void AddAssignment(TrainingAssignment assignment)
    {
        if (assignment == null)
            return;

        // Duplicates are ignored, so the first assignment for a seq is kept.
        if (IsExistAssignment(assignment._seq))
            return;

        _trainingAssignments.Add(assignment._seq, assignment);
    }

    public TrainingAssignment GetAssingment(int assignmentCode)
    {
        if (_trainingAssignments.ContainsKey(assignmentCode))
            return _trainingAssignments[assignmentCode];

        return null;
    }

    public TrainingAssignment GetAssingmentByIndex(int index)
    {
        // Uses the same key rule as AddTrainingData, so position 0 finds the assignment added with
        // pos 0.
        return GetAssingment(index + _start_index);
    }
}
