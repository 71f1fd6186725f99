/*
 * Rolls, tracks and settles one optional mission for the current field stage. SetFieldMission uses
 * the stage's data to decide whether a mission appears, picks one by weighted chance, and binds a
 * check delegate for its type. Play code reports events through OnMissionMessage and polls
 * MissionUpdate, and each resulting progress goes through MissionProgressResult. The first Success
 * or Fail shows the result UI and clears both delegates, so later reports are ignored. StageClear
 * settles any mission still undecided when the stage ends.
 */
using UnityEngine;
using System;

public class FieldMissionManager
{
    /// <summary>
    /// Seed code from which the group and category of stage-mission codes are read.
    /// </summary>
    const int DungeonMissionStartCode = 550101001;

    const string ColumnCreateRate = "mission_rate";
    const string ColumnCreateType = "mission_type";

    public int _MissionCode { get; protected set; }
    public int _MissionNameCode { get; protected set; }
    public float _MissionValue { get; protected set; }
    public int _BonusValue { get; protected set; }
    public FieldMissionType _MissionType { get; protected set; }
    public MissionProgress _Progress { get; protected set; }

    /// <summary>
    /// Check run when a message of the mission's type arrives; it is null before a mission is bound
    /// and after the mission is settled.
    /// </summary>
    private Func<MissionProgress> _missionFunc;
    /// <summary>
    /// Polled check, bound only for TimeAttack missions.
    /// </summary>
    private Func<MissionProgress> _missionUpdateFunc;

    /// <summary>
    /// Number of ObjectDestroy messages counted toward _MissionValue.
    /// </summary>
    private int _curProgressCount;

    /// <summary>
    /// stageCode에 있는 확률에 따라 미션을 배치하는 함수
    /// </summary>
    /// <param name="seed">난수 시드값</param>
    /// <returns>배치성공/실패에 대한 반환값</returns>
    public bool SetFieldMission(int seed = -1)
    {
        // -1 means reuse the generator's current seed.
        if(seed == -1)
        {
            seed = UnityEngine.Random.seed;
        }

        int stageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;

        // A stage code of 0 means there is no current stage; this return happens before the seed
        // is touched.
        if (stageCode == 0)
        {
            return false;
        }

        // Saved so the global generator can be restored on each later return, which keeps the
        // mission seed from affecting other random use.
        int curSeed = UnityEngine.Random.seed;

        UnityEngine.Random.seed = seed;

        // The roll, from 0 to 99, must not exceed rate. With rate 30, rolls 0 through 30 create a
        // mission and 31 through 99 do not; a rate of 0 or less never creates one.
        int random = UnityEngine.Random.Range(0, 100);

        // 데이터 테이블에서 확률과 미션 타입을 받아옴.
        int rate = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, ColumnCreateRate);
        int type = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(stageCode, ColumnCreateType);

        // 확률이 0이면, 미션 생성 X
        if (rate <= 0 || rate < random)
        {
            // Restores the caller's seed before reporting that no mission was placed.
            UnityEngine.Random.seed = curSeed;
            return false;
        }

        // 미션 코드를 뽑아오기 위한 구문
        int groupCode = (int)Constants.Constans.GetCategory(DungeonMissionStartCode);
        int category = Constants.Constans.GetCategory2(DungeonMissionStartCode);

        // 카테고리 둘을 사용해서 코드를 얻어옴
        var missionCodeTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(
            Constants.CodeTableCategory.StageMission), category);

        // 미션의 전체 수
        int tableCodeCount = 0;

        // --> Data Tabel에서 받아올 Item의 정보 씻기
        System.Collections.Generic.List<DungeonMissionRate> dungeonMissionList = new System.Collections.Generic.List<DungeonMissionRate>();

        // Only entries whose use_able is present and equal to 1 join the pool, and each adds its
        // rate to tableCodeCount as its weight.
        for (int i = 0; i < missionCodeTable.Count; i++)
        {
            object useAble = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCodeTable[i], "use_able");
            if (useAble != null)
            {

                if ((int)useAble == 1)
                {
                    int missionRate = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCodeTable[i], "rate");

                    DungeonMissionRate missionTableRate;
                    missionTableRate = new DungeonMissionRate();
                    missionTableRate._code = missionCodeTable[i];
                    missionTableRate._rate = missionRate;
                    dungeonMissionList.Add(missionTableRate);
                    tableCodeCount += missionRate;
                }
            }
        }

        // 수치로 나온 미션을 Dungeon Mission Rate로 변환 해주기 위한 수식...
        // 이렇지 않으면 다른 수치와 비교가 힘듬.
        random = UnityEngine.Random.Range(0, tableCodeCount);
        // Weighted pick over cumulative rates. With weights 50, 30 and 20 the roll runs from 0 to
        // 99: 0–49 picks the first entry, 50–79 the second and 80–99 the third. An empty pool
        // leaves missionCode at 0.
        int count = 0;
        int missionCode = 0;
        for (int i = 0; i < dungeonMissionList.Count; ++i)
        {
            count += dungeonMissionList[i]._rate;
            if (random < count)
            {
                missionCode = dungeonMissionList[i]._code;
                break;
            }
        }
        // <--
        _MissionCode = missionCode;
        _MissionNameCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MissionCode, "name_code");
        // The stage's mission_type chooses which typeN_value column of the mission supplies the
        // target.
        _MissionValue = GetTypeValue(_MissionCode, type);
        _BonusValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MissionCode, "bonus_value");
        // The mission code itself is cast to the enum, so the FieldMissionType member values are
        // mission codes.
        _MissionType = (FieldMissionType)(_MissionCode);

        // A type without a case binds no new check, and the return value is not used here.
        SetMissionFunc(_MissionType);

        UnityEngine.Random.seed = curSeed;

        return true;
    }

    /// <summary>
    /// 테이블에서 Mission타입을 받아와서 Float형으로 변환하는 함수
    /// </summary>
    /// <param name="missionCode"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private float GetTypeValue(int missionCode, int type)
    {
        // The (float) unboxing requires the column to hold a float. A type outside 1 to 4 gives a
        // target of 0.
        switch (type)
        {
            // type값이 테이블에 적힌 타입과 다르면 0값이 됨.
            case 1:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type1_value");
            case 2:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type2_value");
            case 3:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type3_value");
            case 4:
                return (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(missionCode, "type4_value");
        }
        return 0;
    }

    /// <summary>
    /// 미션 타입에 맞춰 미션을 체크하는 함수를 정해주는 함수
    /// </summary>
    /// <param name="type">미션 타입</param>
    /// <returns>미션 설정 성공/실패에 대한 반환값</returns>
    private bool SetMissionFunc(FieldMissionType type)
    {
        switch (type)
        {
            case FieldMissionType.Combo:
                _missionFunc = MissionCombo;
                return true;

            case FieldMissionType.Die:
                _missionFunc = MissionDie;
                return true;

            case FieldMissionType.ObjectDestroy:
                _missionFunc = MissionObjectDestroy;
                return true;

            case FieldMissionType.Potion:
                _missionFunc = MissionPotion;
                return true;

            case FieldMissionType.Skill:
                _missionFunc = MissionSkill;
                return true;

            case FieldMissionType.TimeAttack:
                _missionFunc = MissionTimeAttack;
                _missionUpdateFunc = MissionTimeAttackUpdate;
                return true;

            case FieldMissionType.Trap:
                _missionFunc = MissionTrap;
                return true;

            default:
                return false;
        }
    }

    /// <summary>
    /// 필드에서 왔다갔다하는 특정 메세지 시그널을 보면 설정된 함수를 호출하여 
    /// 미션의 성공/실패를 결정하는 함수.
    /// </summary>
    public void OnMissionMessage(FieldMissionType type)
    {
        // Messages for another type, or any message after the mission is settled, do nothing.
        if (_MissionType != type || _missionFunc == null)
        {
            return;
        }
        MissionProgressResult(_missionFunc());
    }

    public void MissionUpdate()
    {
        // Only TimeAttack has a polled check, so other missions return immediately.
        if (_missionUpdateFunc == null)
        {
            return;
        }

        MissionProgressResult(_missionUpdateFunc());
    }

    /// <summary>
    /// 미션 성공/실패 결과를 체크해 주는 함수
    /// </summary>
    /// <param name="progress"></param>
    private void MissionProgressResult(MissionProgress progress)
    {
        // None leaves the mission open.
        switch (progress)
        {
            case MissionProgress.Success:
                MissionSuccess();
                break;
            case MissionProgress.Fail:
                MissionFail();
                break;
        }
    }

    /// <summary>
    /// 필드 스테이지에서 클리어됐을 때 실행, 아직 미션이 진행중이었으면 결과를 딱 짜준다.
    /// 몇몇 미션은 끝나야 결과를 결정지을 수 있는 미션이 있음.
    /// </summary>
    public void StageClear()
    {
        // 이미 성공/실패했으면 걸러짐.
        if (_Progress != MissionProgress.None)
        {
            return;
        }

        // Count-based missions still open at clear have failed. Missions that fail on their first
        // message succeed if no such message arrived. TimeAttack is judged on the final clear
        // time.
        switch (_MissionType)
        {
            case FieldMissionType.Combo:
            case FieldMissionType.ObjectDestroy:
                MissionFail();
                break;

            case FieldMissionType.Skill:
            case FieldMissionType.Potion:
            case FieldMissionType.Die:
            case FieldMissionType.Trap:
                MissionSuccess();
                break;

            case FieldMissionType.TimeAttack:
                MissionProgressResult(_missionFunc());
                break;
        }
    }

    /// <summary>
    /// 미션이 성공했을 때 실행해주는 함수(성공 ui체크, 조건체크)
    /// </summary>
    void MissionSuccess()
    {
        // Clearing both delegates makes this the only settlement, so later messages and polls are
        // ignored.
        _Progress = MissionProgress.Success;
        _missionFunc = null;
        _missionUpdateFunc = null;
        UIFieldMissionResult.Create(true);

        // 업적 시스템 체크
        SingletonGameObjectBase<AchievementManager>.Instance.UpdateAchieveInfo(AchieveType.ClearFieldMission, 1, false);

        // 필드 스테이지 클리어 시그널
        UIBtnFieldMission fieldMissionBtn = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnFieldMission.GetDefaultName()) as UIBtnFieldMission;
        // The button image index is the numeric value of the progress enum.
        fieldMissionBtn.SetMissionImage((int)MissionProgress.Success);
    }

    /// <summary>
    /// 미션이 실페했을 때 실행해주는 함수
    /// </summary>
    void MissionFail()
    {
        _Progress = MissionProgress.Fail;
        _missionFunc = null;
        _missionUpdateFunc = null;
        UIFieldMissionResult.Create(false);

        // 필드 스테이지 클리어 시그널
        UIBtnFieldMission fieldMissionBtn = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBtnFieldMission.GetDefaultName()) as UIBtnFieldMission;
        fieldMissionBtn.SetMissionImage((int)MissionProgress.Fail);
    }

    #region Mission Check
    private MissionProgress MissionCombo()
    {
        // Succeeds once the current combo count reaches the target; otherwise the mission stays
        // open until StageClear fails it.
        if (_MissionValue <= SingletonGameObjectBase<FieldPlayManager>.Instance._ComboManager._CurComboCount)
        {
            return MissionProgress.Success;
        }
        return MissionProgress.None;
    }

    private MissionProgress MissionDie()
    {
        // Any reported death fails the mission at once, and the potion, skill and trap checks
        // below behave the same way.
        return MissionProgress.Fail;
    }

    private MissionProgress MissionObjectDestroy()
    {
        // Each message counts one; with a target of 5, the fifth message succeeds.
        ++_curProgressCount;

        if (_MissionValue <= _curProgressCount)
        {
            return MissionProgress.Success;
        }
        return MissionProgress.None;
    }

    private MissionProgress MissionPotion()
    {
        return MissionProgress.Fail;
    }

    private MissionProgress MissionSkill()
    {
        return MissionProgress.Fail;
    }

    private MissionProgress MissionTimeAttack()
    {
        // Final judgement: a clear time at or under the target succeeds.
        return (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._ClearTime <= _MissionValue) ? MissionProgress.Success : MissionProgress.Fail;
    }

    /// <summary>
    /// Fails as soon as the running clear time passes the target, for example time 61 against a
    /// target of 60. Otherwise it leaves the result to StageClear.
    /// </summary>
    private MissionProgress MissionTimeAttackUpdate()
    {
        // 성공후, 실패처리.
        return (SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._ClearTime <= _MissionValue) ? MissionProgress.None : MissionProgress.Fail;
    }

    private MissionProgress MissionTrap()
    {
        return MissionProgress.Fail;
    }
    #endregion

    /// <summary>
    /// One weighted pool entry: a mission code and its rate.
    /// </summary>
    struct DungeonMissionRate
    {
        public int _code;
        public int _rate;
    }
}
