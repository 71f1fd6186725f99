/*
 * Side panel that lists the current stage's missions in up to three rows and slides between a
 * closed and an open position with a 0.3 s tween. When a mission is newly cleared or failed, the
 * panel opens on its own, Update counts down the show time, and then the panel slides shut. The
 * open button ends that timed show early or otherwise toggles the panel. While a slide is running,
 * _isMoving makes further toggles return without doing anything.
 */
using UnityEngine;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class UIStageAchieve : UIContainerBase
{
    const int _MaxItemCount = 3;

    PackedSprite _imgBg;

    UIButton _ChkBtnUIOpen;

    AchieveItem[] _AchieveItems;

    /// <summary>
    /// These are local positions of the background for the closed and open states.
    /// </summary>
    Vector3 vecClosePos = new Vector3(-150f, 0f, 0f);
    Vector3 vecOpenPos = new Vector3(185f, 0f, 0f);

    /// <summary>
    /// SetUpdateStageAchieveInfo passes this show time, not ShowUI's default of 5.
    /// </summary>
    float _ShowTime = 2f;
    float _fCurShowRemainTime;
    bool _bStartStage = false;
    bool _isAutoUIOpen = false;
    bool _isMoving = false;        // 이동중인가?

    public static string GetDefaultName()
    {
        return "UIStageAchieve";
    }

    public static UIStageAchieve Create()
    {
        UIStageAchieve instance = Create<UIStageAchieve>(GetDefaultName(), 351252);
        return instance;
    }

    public void ShowUI(float ShowTime = 5.0f)
    {
        _bStartStage = true;
        _fCurShowRemainTime = ShowTime;
        // Passing false means open. If a slide is already running, only the timer is reset.
        ToggleTranslation(false);
    }

    public void EndStartShow()
    {
        _bStartStage = false;
        _fCurShowRemainTime = 0f;

        ToggleTranslation(true);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        // The rows are looked up under this background as _AchieveItem0 to _AchieveItem2. If the
        // background is missing, _AchieveItems stays null.
        _imgBg = FindChildComponent<PackedSprite>(transform, "_bgAchieve");

        if (_imgBg != null)
        {
            _ChkBtnUIOpen = AddInputDelegate<UIButton>(_imgBg.transform, "_BtnOpen", OnClickOpen);

            StringBuilder name = new StringBuilder();

            _AchieveItems = new AchieveItem[_MaxItemCount];
            for (int i = 0; i < _MaxItemCount; ++i)
            {
                name.Length = 0;
                name.AppendFormat("_AchieveItem{0}", i);

                _AchieveItems[i] = new AchieveItem(_imgBg.transform, name.ToString());
            }
        }
    }

    public void SetUpdateStageAchieveInfo()
    {
        var missionData = SingletonGameObjectBase<StageMissionManager>.Instance.GetStageMissionData(SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode);

        if (missionData == null)
        {
            return;
        }

        AchiveState tempState;
        bool isShowStateUI = false;
        // Missions past the third row are still checked, but SetAchieveItem and UpdateAchieve
        // ignore their indices.
        for (int i = 0; i < missionData.Count; ++i)
        {
            // The count text is left empty for every row.
            SetAchieveItem(i, missionData[i].GetMissionName(), string.Empty);

            if (missionData[i].IsClear())
            {
                if (missionData[i].IsNewClear())
                {
                    tempState = AchiveState.eState_Complete;
                    isShowStateUI = true;
                }
                else
                {
                    tempState = AchiveState.eState_AlreadyCompleted;
                }
            }
            else if (missionData[i].IsFailMission())
            {
                tempState = AchiveState.eState_Failed;
                isShowStateUI = true;
            }
            else
            {
                tempState = AchiveState.eState_None;
            }

            // isShowStateUI is not reset inside the loop. Once one mission is newly cleared or
            // failed, ShowUI runs for it and again for each later mission, and every call restarts
            // the timer at _ShowTime.
            if (isShowStateUI)
            {
                ShowUI(_ShowTime);
            }

            UpdateAchieve(i, string.Empty, tempState);
        }
    }

    public void Update()
    {
        if (_bStartStage == false)
        {
            return;
        }

        // With a show time of 2, roughly two seconds of frames pass. The first frame at or below
        // zero then calls EndStartShow, which slides the panel closed.
        if (_fCurShowRemainTime > 0.0f)
        {
            _fCurShowRemainTime -= UnityEngine.Time.deltaTime;
        }
        else
        {
            EndStartShow();
        }
    }


    protected void OnClickOpen(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
        {
            UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);

            // During a timed show, a press ends it and closes the panel. Otherwise a true
            // _isAutoUIOpen means the panel is open, so passing it minimizes the panel, and false
            // opens it.
            if (_bStartStage)
            {
                EndStartShow();
            }
            else
            {
                ToggleTranslation(_isAutoUIOpen);
            }
        }
    }

    /// <summary>
    /// 왼쪽 end UI 토클 효과
    /// </summary>
    public void ToggleTranslation(bool bMinimize)
    {
        if (_imgBg == null)
            return;

        // A call made mid-slide also leaves _isAutoUIOpen unchanged.
        if (_isMoving)
            return;


        //bMinimize가 true이면 닫는 것이고, 여기에 자동 열림 여부는 반대이다.
        _isAutoUIOpen = !bMinimize;
        _isMoving = true;

        Vector3 pos = Vector3.zero;

        if (_isAutoUIOpen)
            pos = vecOpenPos;
        else
            pos = vecClosePos;

        // CompleteTranslation clears _isMoving when the slide finishes, which allows the next
        // toggle.
        var tweener = HOTween.To(_imgBg.transform, 0.3f, new TweenParms()
            .Prop("localPosition", pos)
            .Ease(EaseType.EaseInOutExpo).OnComplete(CompleteTranslation));

        _hotweenList.Add(tweener);
    }

    public void CompleteTranslation()
    {
        _isMoving = false;
    }

    public void SetAchieveItem(int index, string ment, string count)
    {
        // Out-of-range indices and rows that were never built are ignored.
        if (index < 0 || index >= _AchieveItems.Length)
            return;

        if (_AchieveItems[index] == null)
            return;

        _AchieveItems[index].SetInfo(ment, count);
    }

    public void UpdateAchieve(int index, string strUpdate, AchiveState state)
    {
        if (index < 0 || index >= _AchieveItems.Length)
            return;

        if (_AchieveItems[index] == null)
            return;

        _AchieveItems[index].UpdateInfo(strUpdate, state);

    }
}
