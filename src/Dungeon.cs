/*
 * Dungeon building whose entry requests boss relay ticket information and shows it on the entrance
 * UI, disabling button 1 while the relay is settling. Its hooks open advanced rune design, boss
 * raid and boss relay content; the fourth does nothing. CheckRaidState turns raid times into state
 * 1 before the start or 2 before the end and passes it to the entrance UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dungeon : BuildingBase
{
    protected float _recordTick;
    protected float _remainTick;
    protected bool _isLock;
    protected bool _isRaidCheck;
    protected int _raidState;
    protected override void InitNpcController()
    {
        int npcCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "npc_code");

        _NpcController = BuildingNpcController.Create(this, npcCode, new Vector3(0.015f, 0f, 0.045f), new Quaternion(0, 0, 0, 0));
    }

    public override void InitStateMachine()
    {
        DungeonActiveState activeState = new DungeonActiveState(this);
        _StateMachine.AddState(Constants.ObjectState.BuildingActive, activeState);

        ChangeState(Constants.ObjectState.BuildingActive);
    }


    protected override void Entering()
    {
        base.Entering();

        // Unlike the Colosseum, no buttons are disabled before the reply; the callback does
        // nothing if the request failed or the entrance UI is gone.
        ProtocolManager.Instance.modeProtocol.RequestInformModeTicket(Constants.ModeType.relay, (isSuccess) =>
        {
            if (isSuccess)
            {

                UIBuildingEntrance entranceUI = null;
               
                entranceUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
                if (entranceUI == null)
                    return;


                ModeTicketInfo bossRelayTicket = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._ModeTickets[ModeTicketInfo.TicketType.BossRelay];

                List<UIBtnModeState.ModeState_Info> infoList = new List<UIBtnModeState.ModeState_Info>();

                if (!bossRelayTicket._IsSettlementing)
                {
                    // Remaining entries are limit minus count, e.g. a limit of 3 with 1 used shows
                    // 2, and the ticket's remaining time is passed along.
                    infoList.Add(new UIBtnModeState.Ticket_Info(ModeInfoManager.ModeType.BossRelay, 920233004, bossRelayTicket._TicketLimit - bossRelayTicket._TicketCount, bossRelayTicket._TicketLimit, 0f, bossRelayTicket._TicketRemain));
                }
                else
                {
                    entranceUI.SetButtonControllEnable(1, false);
                    infoList.Add(new UIBtnModeState.Settlement_Info(ModeInfoManager.ModeType.BossRelay, 920233603, bossRelayTicket._StartTimeToStr, bossRelayTicket._EndTimeToStr, 920233607));
                }

                

                UIBtnModeState ui = UIBtnModeState.Create(infoList);
               
            }
        });

    }

    void CheckRaidState()
    {
        _isRaidCheck = false;
        RaidMonsterInfo raidInfo = SingletonGameObjectBase<ModeInfoManager>.Instance._RaidMonsterInfo;
        if (raidInfo == null)
            return;

        _recordTick = raidInfo._RecordTime;

        // Start and end are offsets from the record time: e.g. recorded at 100 with start 50, at
        // clock 120 the raid has not started (150 > 120) and the state is 1. Once past both, it
        // returns with the state unchanged.
        if (raidInfo._StartTime + _recordTick > Time.realtimeSinceStartup)
        {
            _raidState = 1;
            _remainTick = raidInfo._StartTime;
        }
        else if (raidInfo._EndTime + _recordTick > Time.realtimeSinceStartup)
        {
            _raidState = 2;
            _remainTick = raidInfo._EndTime;
        }
        else
            return;

        // _isRaidCheck only becomes true when the entrance UI exists and received the state.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIBuildingEntrance.GetDefaultName()))
        {
            UIBuildingEntrance entranceUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIBuildingEntrance.GetDefaultName()) as UIBuildingEntrance;
            if (entranceUI != null)
            {
                entranceUI.SetRaidState(_raidState);
                _isRaidCheck = true;
            }
        }
    }
    public override void Update()
    {
        base.Update();        
    }

    protected override void BuildingAction1()
    {
        // The rune design type is set before the content request.
        SingletonBase<RuneManager>.Instance.SetRuneDesignType(RuneConstant.RuneDesignType.DesignAdvancement);
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.CreateItemDesign);
    }

    protected override void BuildingAction2()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRaid);
    }

    protected override void BuildingAction3()
    {
        SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.BossRelay);
    }

    protected override void BuildingAction4()
    {
        // none
    }
}
