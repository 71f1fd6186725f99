/*
 * Pops up a stage's main mission title and description while the stage is paused. Create reads the
 * mission code from the data table for the stage and builds nothing when that code is not
 * positive. _Awake pauses the stage, and CloseProccess resumes it and destroys the container.
 * LateUpdate waits until a field scene has finished loading before starting a two-second real-time
 * timer that closes the popup, and a tap on the background closes it early.
 */
using Holoville.HOTween;

public class UIStageMissionPopUp : UIContainerBase
{
    private const float _showTime = 2.0f;

    private BTButton _btnPopUpBg;
    private UIButton _btnBg;

    private UIText _txtMission;
    private UIText _txtMent;

    private float _openTime;

    private bool _show;

    protected override void _Awake()
    {
        // Runs when the container is created, so the stage stays paused until CloseProccess calls
        // StagePlay.
        SingletonGameObjectBase<StageManager>.Instance.StagePause();
    }

    public static string GetDefaultName()
    {
        return "UIStageMissionPopUp";
    }

    public static UIStageMissionPopUp Create(int StageCode)
    {
        // 미션 코드 가져오기
        int missionCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(StageCode, "main_mission_ment_code");

        // A code of zero or less means the stage has no mission to show, so the caller gets null
        // and the stage is never paused.
        if (missionCode <= 0)
            return null;

        UIStageMissionPopUp ui = UIContainerBase.Create<UIStageMissionPopUp>(UIStageMissionPopUp.GetDefaultName(), 351260, false, null);

        ui.Setup(missionCode);
        
        return ui;
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();

        _btnPopUpBg = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnPopUpBg");
        _btnBg = UIContainerRoot.AddInputDelegate<UIButton>(transform, "_btnBg", this.OnClickOk);

        // Text lookups are skipped when the background is missing, and Setup then leaves the texts
        // unset.
        if (_btnPopUpBg != null)
        {
            _txtMission = UIContainerRoot.FindChildComponent<UIText>(_btnPopUpBg.transform, "_txtMission");
            _txtMent = UIContainerRoot.FindChildComponent<UIText>(_btnPopUpBg.transform, "_txtMent");
        }
    }


    public void Setup(int missionCode)
    {
        if (_txtMission != null)
            _txtMission.SetText(missionCode, "title");
        
        if (_txtMent != null)
            _txtMent.SetText(missionCode, "description");

        Open();
    }

    void LateUpdate()
    {
        if (_isOpened && _show)
        {
            // Uses real time since startup, so the two seconds still pass while the stage is
            // paused.
            if (UnityEngine.Time.realtimeSinceStartup - _openTime > _showTime)
            {
                Close();
            }
        }

        if (!_show)
        {
            // In a field scene the timer does not start until field loading completes; elsewhere
            // it starts on the first LateUpdate.
            if (SingletonGameObjectBase<SceneManager>.Instance.IsFieldScene() && !SingletonGameObjectBase<FieldPlayManager>.Instance._FieldLoadingComplete)
            {
                _show = false;
            }
            else
            {
                _show = true;
                _openTime = UnityEngine.Time.realtimeSinceStartup;
            }
        }
    }

    protected void OnClickOk(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            // Detargets all other pointers except this one before closing.
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
            OnClickOk();
        }
    }

    private void OnClickOk()
    {
        PlayClickAction(_btnBg.transform);
        PlayUISound(UIConstants.UISound.button_basic);
        Close();
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<StageManager>.Instance.StagePlay();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
    }
}
