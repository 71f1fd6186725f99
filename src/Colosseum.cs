/*
 * Colosseum building that, on entry, asks the server for PVP ticket information and fills the
 * entrance UI with PVP and async PVP states. Both mode buttons are disabled as soon as the
 * entrance UI opens, and the reply handler enables each again only when its mode is not settling.
 * The first two entrance hooks start PVP and async PVP content.
 */
using System.Collections.Generic;
using UnityEngine;


public class Colosseum : BuildingBase
{
    protected bool _isBossrelay;

    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.017f, 0f, 0.05f), new Quaternion(0f, 0f, 0f, 0f));
    }


    public override void InitStateMachine()
    {
        ColosseumActiveState activeState = new ColosseumActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }


    protected override void Entering()
    {
        base.Entering();

        // Buttons 0 and 1 stay off until OnModeStateReceived decides their state from the ticket
        // reply.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
        {
            UIBuildingEntrance entranceUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
            if (entranceUI != null)
            {
                entranceUI.SetButtonControllEnable(0, false);
                entranceUI.SetButtonControllEnable(1, false);
            }
        }

        ProtocolManager.Instance.modeProtocol.RequestInformModeTicket(Constants.ModeType.pvp, OnModeStateReceived);        
    }

    protected override void BuildingAction1()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.PVP);
    }

    protected override void BuildingAction2()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.AsyncPvp);
    }

    void OnModeStateReceived(bool isSuccess)
    {
        // A failed request, or an entrance UI that is no longer open, leaves both buttons disabled
        // and creates no mode display.
        if (!isSuccess)
            return;

        UIBuildingEntrance entranceUI = null;

        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
        {
            entranceUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
            if (entranceUI == null)
                return;
        }

        if (entranceUI == null)
            return;

       
        List<UIBtnModeState.ModeState_Info> infoList = new List<UIBtnModeState.ModeState_Info>();

        // While PVP is settling the entry shows the settlement period; otherwise it shows
        // remaining and maximum entries.
        if (PVPSystem.EnteringState._isSettlementing)
        {
            infoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.Pvp, 920233601, PVPSystem.EnteringState._settlementStartTime, PVPSystem.EnteringState._settlementEndTime, 920233605));
        }
        else
        {
            infoList.Add(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.Pvp, 920233002, PVPSystem.EnteringState._remainEnterCount, PVPSystem.EnteringState._maxEnterCount, 0f, 0f));
        }

        entranceUI.SetButtonControllEnable(0, !PVPSystem.EnteringState._isSettlementing);


        

        // A _Settlement of zero means the async arena is open; with no daily info at all, the else
        // branch adds no async entry and keeps the button disabled.
        if (SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo != null && SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Settlement == 0)
        {
            // Seconds left on the async ticket timer: record time plus remaining time minus the
            // current clock, e.g. recorded at 100 with 60 remaining, at 130 this gives 30.
            float tick = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._RecordTime + SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetRemain - Time.realtimeSinceStartup;

            int limit = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetLimit;
            // Entries left, clamped at zero: a limit of 5 with 2 used gives 3, while 7 used gives
            // 0.
            int remainValue = ((limit - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target) > 0) ? (limit - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target) : 0;

            infoList.Add(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.AsyncPvp, 920233005, remainValue, SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetLimit, tick, 0f));
            entranceUI.SetButtonControllEnable(1, true);
        }
        else
        {
            if (SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo != null)
                infoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.AsyncPvp, 920233604, SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Start, SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._End, 920233608));
            entranceUI.SetButtonControllEnable(1, false);
        }         

        
        // The list holds one PVP entry and, when daily info exists, one async entry.
        UIBtnModeState ui = UIBtnModeState.Create(infoList);
    }
}
