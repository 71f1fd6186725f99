/*
 * Drives one zone of a stage through setup, wake-up, completion and an optional sub-mission. Init
 * registers the zone as a stage commander and prepares its spawn groups and block triggers. Later
 * transitions are not applied directly; they are queued as stage commands carrying _UID, and
 * OnMessage runs them when a matching command comes back. Wake-up loads map and zone assets in a
 * coroutine, waits for party members in party play, and then starts the qualifications and
 * directions. Completion marks the zone, sends ZoneClear to live spawned objects, buffs the hero
 * and escort NPCs, and hands the zone index to the stage controller.
 */
using UnityEngine;
using Constants;
using OBTARIX;
using System.Collections.Generic;
using System.Collections;

[ExecuteInEditMode]
public class ZoneController : MonoBehaviour, IStageCommander
{
    public int _ZoneExpIndex;
    public int _EachExp;
    /// <summary>
    /// Set in the inspector. Null entries are skipped while assets are registered and when the
    /// load-complete callback runs.
    /// </summary>
    public MapObjectController[] _MapObjectControllers;

    public StageController _StageController { get; protected set; }
    public bool _IsInit { get; protected set; }
    public bool _IsWakeUp { get; protected set; }
    /// <summary>
    /// Set only by ZoneComplete. After that, the three send methods stop queuing completion and
    /// mission commands.
    /// </summary>
    public bool _IsZoneComplete { get; protected set; }
    /// <summary>
    /// Set by CheckEnterPlayers when it gets a used block trigger. IsComplete needs both this flag
    /// and _IsZoneComplete.
    /// </summary>
    public bool _IsEnteredAllPlayer{ get; protected set; }
    /// <summary>
    /// Filled from child components by InitSpawnGroup, so it stays null until Init runs.
    /// StageEventActionExecute returns early while it is null.
    /// </summary>
    public SpawnGroupController[] _SpawnObjectGroupList { get; protected set; }

	[HideInInspector]
	public int _UID;

    /// <summary>
    /// Set once a mission succeeds or fails. After that, the other outcome is ignored.
    /// </summary>
    private bool _IsZoneMissionResult;
    private QualificationController _zoneCompleteQualificationController;
    private QualificationController _MissionCompleteController;
    private QualificationController _MissionFailController;
    /// <summary>
    /// Handed back to the stage controller on completion so it can pick the next zone.
    /// </summary>
    private int _zoneIndex;


    public void Init(StageController stageController, int zoneIndex)
    {
        // Registering lets the StageCommandController deliver commands to OnMessage, which acts
        // only on those addressed to _UID.
        SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommander(this);

        _IsInit = true;
        _IsWakeUp = false;
        _IsZoneComplete = false;
        _StageController = stageController;
        _zoneIndex = zoneIndex;
        _IsEnteredAllPlayer = false;

        // Spawn groups must be filled here, because StartSpawnGroupWakeUpQualification walks the
        // array after wake-up.
        InitSpawnGroup();
        InitBlockGates();
    }

    private void InitSpawnGroup()
    {
        _SpawnObjectGroupList = gameObject.GetComponentsInChildren<SpawnGroupController>();
        for (int i = 0; i < _SpawnObjectGroupList.Length; i++)
        {
            _SpawnObjectGroupList[i].Init(this);
        }
    }

    /// <summary>
    /// Requests wake-up by queuing a ZoneWakeUp command instead of waking at once; the work happens
    /// when OnMessage receives the command. WakeUp checks the flag again because several requests
    /// can be queued before the first is handled.
    /// </summary>
    public void WakeUpEvent()
    {
        if (_IsWakeUp)
        {
            return;
        }

		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneWakeUp);
    }

    public void WakeUp()
    {
        // Unity's overloaded equality makes this true once the component is destroyed, so a
        // command that arrives late does nothing.
        if (this == null)
        {
            return;
        }

        if (_IsWakeUp)
        {
            return;
        }

        // The flag is set before the coroutine starts, so a duplicate ZoneWakeUp command returns
        // at the check above.
        _IsWakeUp = true;
        StartCoroutine(LoadSpawnGroupAssets());
    }

    /// <summary>
    /// Runs once the assets are loaded and, in party play, the other players are ready. Spawn-group
    /// qualifications start first, then directions and the three qualification controllers; last,
    /// the zone is made FieldPlayManager's current one.
    /// </summary>
    private void ZoneWakeUp()
	{
        StartSpawnGroupWakeUpQualification();
        InitZoneDirection();
        InitZoneCompleteQualification();
        InitZoneMissionCompleteController();
        InitZoneMissionFailController();

        SingletonGameObjectBase<FieldPlayManager>.Instance.SetCurrentZoneController(this);
	}

    private void InitZoneCompleteQualification()
    {
		// The child is looked up by exact name. If there is no such child, nothing is set up here.
		// If the child exists but has no QualificationController, completion is queued at once.
		Transform qualificationObject = transform.FindChild("ZoneCompleteQualification");
		if (qualificationObject != null)
        {
            _zoneCompleteQualificationController = qualificationObject.GetComponent<QualificationController>();
			if (_zoneCompleteQualificationController != null)
			{
				_zoneCompleteQualificationController.Init(SendZoneCompleteEvent);
			}
			else
			{
				SendZoneCompleteEvent();
			}
        }
    }

    private void InitZoneMissionCompleteController()
    {
		// Same pattern for the mission-success child: it has a controller, or success is queued at
		// once, or it is missing and nothing happens.
		Transform qualificationObject = transform.FindChild("MissionCompleteQualification");
		if (qualificationObject != null)
        {
            _MissionCompleteController = qualificationObject.GetComponent<QualificationController>();
			if (_MissionCompleteController != null)
			{
				_MissionCompleteController.Init(SendZoneMissionCompleteEvent);
			}
			else
			{
				SendZoneMissionCompleteEvent();
			}
        }
    }

    private void InitZoneMissionFailController()
    {
		// Same pattern again, for the mission-failure child.
		Transform qualificationObject = transform.FindChild("MissionFailQualification");
		if (qualificationObject != null)
        {
            _MissionFailController = qualificationObject.GetComponent<QualificationController>();
			if (_MissionFailController != null)
			{
				_MissionFailController.Init(SendZoneMissionFailEvent);
			}
			else
			{
				SendZoneMissionFailEvent();
			}
        }
    }

	private void InitZoneDirection()
	{
		Direction_ZoneBase[] direction_ZoneList = transform.GetComponentsInChildren<Direction_ZoneBase>();
		for (int i = 0; i < direction_ZoneList.Length; i++)
		{
			direction_ZoneList[i].Init();
		}
	}

    private void InitBlockGates()
    {
        // This overload skips inactive children, unlike the includeInactive call in ZoneComplete.
        ZoneBlockTrigger[] blockGates = (ZoneBlockTrigger[])transform.GetComponentsInChildren<ZoneBlockTrigger>();

        for (int i = 0; i < blockGates.Length; i++)
        {
            blockGates[i].Init(this);
        }
    }

    /// <summary>
    /// Returns the first unused trigger in hierarchy order, or null if every trigger is used or
    /// there are none. The children are searched again on each call.
    /// </summary>
    public ZoneBlockTrigger GetNextBlockTrigger()
    {
        ZoneBlockTrigger[] blockGates = (ZoneBlockTrigger[])transform.GetComponentsInChildren<ZoneBlockTrigger>();

        for (int i = 0; i < blockGates.Length; i++)
        {
            if (!blockGates[i]._IsUsed)
            {
                return blockGates[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Matches triggers by GetHashCode, so the argument must come from that same trigger's
    /// GetHashCode. Returns null if no trigger matches.
    /// </summary>
    public ZoneBlockTrigger GetBlockTrigger(int hashCode)
    {
        ZoneBlockTrigger[] blockGates = (ZoneBlockTrigger[])transform.GetComponentsInChildren<ZoneBlockTrigger>();

        for (int i = 0; i < blockGates.Length; i++)
        {
            if (blockGates[i].GetHashCode() == hashCode)
            {
                return blockGates[i];
            }
        }

        return null;
    }
    
    private void StartSpawnGroupWakeUpQualification()
    {
        if (!_IsWakeUp)
        {
            return;
        }

        for (int i = 0, cnt = _SpawnObjectGroupList.Length; i < cnt; ++i)
        {
            _SpawnObjectGroupList[i].InitWakeUpQualification();
        }
    }
    
    IEnumerator LoadSpawnGroupAssets()
    {
        if (!_IsWakeUp)
        {
            yield return null;
        }

        // Unused assets are released before the map objects register and load new ones.
        SingletonGameObjectBase<ResourceManager>.Instance.UnloadUnusedAssets();

        if (_MapObjectControllers != null)
        {
            for (int i = 0; i < _MapObjectControllers.Length; i++)
            {
                if (_MapObjectControllers[i] != null)
                {
                    _MapObjectControllers[i].AddDynamicMapObjectAssets();
                    // The coroutine yields one frame after each controller registers its assets,
                    // to spread the work.
                    yield return null;
                }
            }
        }
        // Both load requests are issued one after the other, and nothing here sets the order in
        // which their callbacks run.
        SingletonGameObjectBase<Assets>.Instance.LoadDynamicMapObjectAssets(()=>{
            if (_MapObjectControllers != null)
            {
                for (int i = 0; i < _MapObjectControllers.Length; i++)
                {
                    if(_MapObjectControllers[i]!=null)
                    {
                        _MapObjectControllers[i].LoadAssetsConmplete();
                    }
                }
            }
        });

        SingletonGameObjectBase<Assets>.Instance.LoadDynamicStageZoneAssets(() =>
		{
            // The zone can be destroyed while assets load; Unity's null check ends the callback in
            // that case.
            if(this==null)return;
            // Readiness is reported before the party check, so it is sent in solo play too.
            NetProxy.StageProxy.ReadyWakeUp();

            if (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay)
            {
                StartCoroutine(WaitOtherPlayerReadyToMonsterGroupWakeUp());
            }
            else
            {
			    ZoneWakeUp();
            }
        });
    }

    IEnumerator WaitOtherPlayerReadyToMonsterGroupWakeUp()
    {
        // The check repeats every frame until the other players are ready, and then the zone
        // wakes.
        while (SingletonGameObjectBase<StageManager>.Instance._IsPartyPlay &&
            !SingletonGameObjectBase<PartyNetManager>.Instance._ReadyWakeUp)
        {
            yield return null;
        }
        
        ZoneWakeUp();
        // The ready state is cleared only after this zone has woken.
        SingletonGameObjectBase<PartyNetManager>.Instance.ClearReadyGroupWakeUpCount();
    }

    /// <summary>
    /// Queues completion instead of applying it. ZoneComplete checks the flag again because several
    /// commands can be queued before the first is handled.
    /// </summary>
    private void SendZoneCompleteEvent()
    {
        if (_IsZoneComplete)
        {
            return;
        }
        
		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneComplete);
    }
    
    private void SendZoneMissionCompleteEvent()
    {
        if (_IsZoneComplete)
        {
            return;
        }
        
        // Once either mission outcome is recorded, neither outcome is queued again.
        if (_IsZoneMissionResult)
        {
            return;
        }
        
		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneMissionComplete);
    }

    private void SendZoneMissionFailEvent()
    {
        if (_IsZoneComplete)
        {
            return;
        }
        
        if (_IsZoneMissionResult)
        {
            return;
        }
        
		SingletonGameObjectBase<StageCommandController>.Instance.AddStageCommandWaitLine(_UID, StageCommandType.ZoneMissionFail);
    }
    
    /// <summary>
    /// Called after a mission result is recorded, to tear down both mission controllers.
    /// </summary>
    private void MissionDestroy()
    {
		if (_MissionCompleteController != null)
		{
			_MissionCompleteController.QualificationDestroy();
		}

		if(_MissionFailController != null)
		{
			_MissionFailController.QualificationDestroy();
		}
    }

    private void ZoneComplete()
    {
        if (this == null)
        {
            return;
        }

        if (_IsZoneComplete)
        {
            return;
        }

        // The flag is set before the side effects, so any later completion command returns at the
        // check above.
        _IsZoneComplete = true;
        StageEventActionExecute();

        // Passing true includes inactive triggers here. Each unused trigger gets
        // SetAlertTime(-1.0f).
        ZoneBlockTrigger[] blockTriggers = transform.GetComponentsInChildren<ZoneBlockTrigger>(true);
        for (int i = 0; i < blockTriggers.Length; i++)
        {
            if (!blockTriggers[i]._IsUsed)
            {
                blockTriggers[i].SetAlertTime(-1.0f);
            }
        }
        
        // Navigation and buffs are skipped once the stage is complete, but SetNextZone below still
        // runs in either case.
        if (_StageController._StageState != StageState.Complete)
        {
			if (CharacterManager.Instance._Hero != null)
			{
                if(CharacterManager.Instance._Hero._ZoneGateNavigator != null)
                {
                    CharacterManager.Instance._Hero._ZoneGateNavigator.SetNextTarget();
                }

                // The hero's buff and sound apply only in local play outside a fake party.
                if (CharacterManager.Instance._Hero._ActorRoot != null && SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.Local && !SingletonGameObjectBase<FieldPlayManager>.Instance._IsFakeParty)
                {
                    TakeZoneClearBuff(CharacterManager.Instance._Hero._ActorRoot);
                    SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(454556, 1.0f);
                }
			}

            TakeZoneClearBuffNpc();
        }
		
        _StageController.SetNextZone(_zoneIndex);
    }
    
    private void ZoneMissionComplete()
    {
        if (this == null)
        {
            return;
        }
        
        if (_IsZoneMissionResult)
        {
            return;
        }
        
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._SubMissionClear = Constants.StagePlayingInfo.SubMissionState.Clear;
        
        // Recorded after the stage info is updated; MissionDestroy then shuts down both mission
        // controllers.
        _IsZoneMissionResult = true;
        MissionDestroy();
    }
    
    private void ZoneMissionFail()
    {
        if (this == null)
        {
            return;
        }
        
        if (_IsZoneMissionResult)
        {
            return;
        }
        
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._SubMissionClear = Constants.StagePlayingInfo.SubMissionState.Fail;
        
        _IsZoneMissionResult = true;
        MissionDestroy();
    }

    private void TakeZoneClearBuffNpc()
    {
        List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
        
        // Walks the actor list backward. Each escort NPC gets buff code 101, ticking every 0.2
        // seconds, with its total time from the ZoneClearBuffMove1 row and a percent value from
        // ZoneClearBuffMove2, and then ZoneClear is called on it.
        for (int i = actorList.Count - 1; i >= 0; --i)
        {
            if (GameUtil.IsMarked((int)actorList[i]._ExistType, (int)ObjectManager.ExistType.EscortNpc))
            {
                EscortNpc escortNpc = actorList[i] as EscortNpc;
                if (escortNpc != null)
                {
                    BuffEventInfo buffInfo = new BuffEventInfo((int)BuffState.Start);
                    buffInfo._Owner = escortNpc;
                    buffInfo._BuffCode = 101;
                    buffInfo._BuffTickTime = 0.2f;
                    buffInfo._BuffTotalTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData((int)OptionType.ZoneClearBuffMove1, "value");
                    buffInfo._BuffValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData((int)OptionType.ZoneClearBuffMove2, "value");
                    buffInfo._BuffValueType = BuffValueType.Percent;

                    BuffEvent buffEvent = new BuffEvent(buffInfo);
                    escortNpc.TakeBuff(buffEvent);
                    escortNpc.ZoneClear();
                }
            }
        }
    }

    private void TakeZoneClearBuff(Player owner)
    {
        if (owner == null)
        {
            return;
        }

        // Reads the same two option rows as the NPC buff, value from Move2 and time from Move1,
        // but with buff code 100.
        float buffValue = (float)SingletonGameObjectBase<DataTable>.Instance.GetData((int)OptionType.ZoneClearBuffMove2, "value");
        float buffTime = (float)SingletonGameObjectBase<DataTable>.Instance.GetData((int)OptionType.ZoneClearBuffMove1, "value");

        BuffEventInfo buffInfo = new BuffEventInfo((int)BuffState.Start);
        buffInfo._Owner = owner;
        buffInfo._BuffCode = 100;
        buffInfo._BuffTickTime = 0.2f;
        buffInfo._BuffTotalTime = buffTime;
        buffInfo._BuffValue = buffValue;
        buffInfo._BuffValueType = BuffValueType.Percent;

	   	BuffEvent buffEvent = new BuffEvent(buffInfo);
		CharacterManager.Instance._Hero._ActorRoot.TakeBuff( buffEvent );

        owner.ZoneClear();
    }

    private void ZoneCompleteFromParty()
    {
        StartCoroutine(WaitForOtherPlayerZoneComplete());
    }

    /// <summary>
    /// Delays ZoneComplete until every active block trigger reports used, checking every 0.2
    /// seconds.
    /// </summary>
    private IEnumerator WaitForOtherPlayerZoneComplete()
    {
		ZoneBlockTrigger[] triggers = transform.GetComponentsInChildren<ZoneBlockTrigger>();
        int i = 0;
        // i moves forward only past used triggers. For example, with three triggers where the
        // second is unused, the loop keeps polling at index 1 until that trigger is used, then
        // checks the third.
        while (i < triggers.Length)
        {
            if (triggers[i]._IsUsed)
            {
                ++i;
            }
            else
            {
                yield return new WaitForSeconds(0.2f);
            }
        }

        ZoneComplete();
    }


	public int GetUID()
	{
		return _UID;
	}
	
	/// <summary>
	/// Handles only StageCommand events addressed to this _UID, and maps each command type to its
	/// method. Returns false in every case.
	/// </summary>
	public bool OnMessage(object sender, BaseEvent evt)
	{
		switch ( evt._commonEventType )
		{
		case CommonEventType.StageCommand:
			StageCommandEvent stageCommandEvent = evt as StageCommandEvent;
			if (stageCommandEvent != null && stageCommandEvent._ToUID == _UID)
			{
				switch ( stageCommandEvent._StageCommandType )
				{
				case StageCommandType.ZoneWakeUp:
					WakeUp();
					break;

				case StageCommandType.ZoneComplete:
					ZoneComplete();
					break;

				case StageCommandType.ZoneMissionComplete:
					ZoneMissionComplete();
					break;

				case StageCommandType.ZoneMissionFail:
					ZoneMissionFail();
					break;
				}
			}
			break;
		}

		return false;
	}

    /// <summary>
    /// Unspawned entries are cancelled directly. An active monster in the DefenseObject group is
    /// kept. Any other active monster gets HP 0 and ActorDie, unless already in that state, and
    /// skips DestroyObject. Inactive monsters and all other objects go to DestroyObject, with
    /// normal objects switched to CommonEnd first.
    /// </summary>
    public void DestroyObjects()
    {
        ObjectBase actor = null;
        
        for (int i = 0; i < _SpawnObjectGroupList.Length; i ++)
        {
            for (int j = 0; j < _SpawnObjectGroupList[i]._SpawnObjectList.Length; j ++)
            {
                if (!_SpawnObjectGroupList[i]._SpawnObjectList[j]._IsSpawnComplete)
                {
                    _SpawnObjectGroupList[i]._SpawnObjectList[j].DirectDestroySpawn();
                    continue;
                }
                
                actor = _SpawnObjectGroupList[i]._SpawnObjectList[j]._ObjectRoot;
                if (actor != null)
                {
                    if (GameUtil.IsMarked((int)actor._ObjectType, (int)ObjectManager.ExistType.Monster))
                    {
                        if (actor.gameObject.activeInHierarchy)
                        {
                            if ((actor._ForceGroup & ForceGroupType.DefenseObject) != 0)
                            {
                                continue;
                            }
                            
                            actor.SetHp(0);
							
							if (actor._CurrentStateKey != ObjectState.ActorDie)
							{
                            	actor.ChangeState(ObjectState.ActorDie);
							}
                            
                            continue;
                        }
                    }
                    else if (GameUtil.IsMarked((int)actor._ObjectType, (int)ObjectManager.ExistType.NormalObject))
                    {
                        actor.ChangeState(ObjectState.CommonEnd);
                    }
                    
                    SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(actor._UniqueCode);
                }
            }
        }
    }

    public void StageEventActionExecute()
    {
        if (_SpawnObjectGroupList == null)
        {
            return;
        }
        
        ObjectBase actor = null;
        
        for (int i = 0; i < _SpawnObjectGroupList.Length; i ++)
        {
            for (int j = 0; j < _SpawnObjectGroupList[i]._SpawnObjectList.Length; j ++)
            {
                if (!_SpawnObjectGroupList[i]._SpawnObjectList[j]._IsSpawnComplete)
                {
                    continue;
                }
                
                actor = _SpawnObjectGroupList[i]._SpawnObjectList[j]._ObjectRoot;
                // ZoneClear goes only to spawned objects whose state machine is in neither
                // StageObjectDestroy nor ActorDie.
                if (actor != null &&
                    actor._StateMachine._CurrentKey != ObjectState.StageObjectDestroy &&
                    actor._StateMachine._CurrentKey != ObjectState.ActorDie)
                {
                    actor.StageEventAction(StageEventState.ZoneClear);
                }
            }
        }
    }

    public bool IsComplete()
    {
        return _IsZoneComplete && _IsEnteredAllPlayer;
    }
    
    /// <summary>
    /// Builds a debug string of the zone's name, then "=&gt;", then the completion qualifications
    /// if a controller exists.
    /// </summary>
    public string GetCompleteQualificationInfo()
    {
        System.Text.StringBuilder log = new System.Text.StringBuilder();
        log.Append(name);
        log.Append("=>");
        if (_zoneCompleteQualificationController != null)
        {
            log.Append(_zoneCompleteQualificationController.GetQualificationInfos());
        }
        
        return log.ToString();
    }

    public void CheckEnterPlayers(ZoneBlockTrigger blockTrigger)
    {
        if (_StageController == null)
        {
            return;
        }

        if (blockTrigger == null)
        {
            return;
        }

        // A used trigger marks all players as entered and asks the stage controller to remove this
        // zone's completed objects. An unused trigger changes nothing.
        if (blockTrigger._IsUsed)
        {
            _IsEnteredAllPlayer = true;
            _StageController.DestroyCompleteZoneObjects(this);
        }
    }
}
