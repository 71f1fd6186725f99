/*
 * Shows a countdown once its start trigger has fired, or right away when no trigger is set, and
 * completes when the countdown stops playing. The UITimer gets a command chosen by _EndAction;
 * Stage_Fail shows the stage fail popup through StageManager.
 */
using UnityEngine;

public class Qualification_Timer : QualificationBase
{
    public Qualification_Timer()
    {
    }

    public float _TimeOut;
    public ObjectTrigger _StartPosTrigger;
    public eTIMER_END_TYPE _EndAction;

    [HideInInspector]
    private bool _IsStartTimer = false;

    private UITimer _uiTimer = null;

    private void OnDisable()
    {
        if (_uiTimer != null)
        {
            // Disabling the component closes the timer UI, passing true only for Link_Achieve.
            _uiTimer.CloseUI(_EndAction == eTIMER_END_TYPE.Link_Achieve? true : false);
        }
    }

    private void CreateUI()
    {
        if (_uiTimer == null)
        {
            CommandPattern cmd = null;

            // End types other than these two leave the command null.
            switch (_EndAction)
            {
                case eTIMER_END_TYPE.Stage_Fail:
                    cmd = new CmdStageFail();
                    break;
                case eTIMER_END_TYPE.Link_Achieve:
                    cmd = new CmdAchieveCheck();
                    break;
            }

            _uiTimer = UITimer.Create(_TimeOut, cmd);
            _uiTimer.TimerStart();
        }
    }

    protected override void CheckQualification()
    {
        // Once the start is seen it is not checked again, so the trigger's later state cannot undo
        // it.
        if (_IsStartTimer == false)
        {
            if( _StartPosTrigger == null)
            {
                _IsStartTimer = true;
            }
            else
            {
                _IsStartTimer = _StartPosTrigger._IsTriggerOn;
            }

            if (_IsStartTimer)
            {
                CreateUI();
            }
        }
        else
        {
            // Completion follows the UI's own play flag, so it is reached only after TimerStart
            // has run and the timer has stopped.
            if (_uiTimer != null && _uiTimer._IsPlaying == false)
            {
                Complete();
            }
        }
    }

    private class CmdStageFail : CommandPattern
    {
        public CmdStageFail()
        {
        }

        public override void execute()
        {
            SingletonGameObjectBase<StageManager>.Instance.ShowStageFailPopup();
        }

    }

    private class CmdAchieveCheck : CommandPattern
    {
        public CmdAchieveCheck()
        {
        }

        public override void execute()
        {
        }
    }
}
