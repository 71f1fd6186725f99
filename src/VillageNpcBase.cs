/*
 * A village NPC actor: Awake wires up NPC status renewal, village parts, speech, audio and
 * direction controllers and enables building entry, Setup places it, and SetObjectCode then loads
 * fixed walk and run speeds. Interaction effects and entry are forwarded to the building given by
 * SetOwnedBuilding, and the NavMesh agent gets village settings.
 */
using UnityEngine;
using System;
using Constants;
using OBTARIX;

public class VillageNpcBase : Actor
{
    public BuildingBase _OwnedBuilding { get; protected set; }

    public bool _IsHaveBody
    {
        get
        {
            // Looked up again on every read by unique code; a null or empty prefab key means the
            // NPC has no body.
            string prefabKey = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_UniqueCode, "prefab_key");
            if (string.IsNullOrEmpty(prefabKey))
                return false;

            return true;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Created here because InitActorParameter writes speeds into it, so Awake must run before
        // SetObjectCode.
        _StatusRenewal = new NpcStatusRenewal(this);
        _SpawnPosition = transform.position;

        _PartsController = new VillageNpcPartsController(this, new System.Action(CompletePartsControllerProcess), new System.Action(RemovePartsControllerComponent));
        _ObjectMentController = new ObjectMentController(this);
        _ObjectAudioController = new ObjectAudioController(this);
        _DirectionController = new ObjectDirectionController(this);

        InitInterectionController();
    }

    public override void SetObjectCode(int code)
    {
        _ObjectCode = code;

        // Parameters are loaded before the flag is raised and before speech setup runs.
        InitActorParameter();

        _IsSetParameter = true;

        _ObjectMentController.Init();
    }

    public void Setup(int code, Vector3 position, Quaternion rotation)
    {
        // Stores the code without loading parameters; SetObjectCode is the call that applies them.
        _ObjectCode = code;
        _SpawnPosition = position;
        _SpawnRotation = rotation;

        transform.position = position;
        transform.rotation = rotation;
    }

    protected override void SetForceGroup()
    {
        _ForceGroup = ForceGroupType.Npc;
        _HostileForceGroup = ForceGroupType.None;
    }

    protected override void SetTypes()
    {
        _ExistType = ActorExistType.Undefined;
    }

    public override void InitStateMachine()
    {

    }

    public override void InitActorParameter()
    {
        _Scale = 1;
        _Height = 0.025f * _Scale;
        // Walk 0.04 and run 0.09 are written both to the status info and to the renewal, whose NPC
        // mapping reads them back.
        _Status.AddStatusInfo(ObjectStatType.WalkSpeed, new ObjectStatusInfo(0.04f));
        _Status.AddStatusInfo(ObjectStatType.RunSpeed, new ObjectStatusInfo(0.09f));
        _StatusRenewal.SetStatus(ObjectStatusType.WalkSpeed, 0.04f);
        _StatusRenewal.SetStatus(ObjectStatusType.RunSpeed, 0.09f);
    }

    protected override void InitInterectionController()
    {
        base.InitInterectionController();
        _ObjectInterectionController.EnableInterection(InterectionType.EnterBuilding, true);
    }

    public override void PlayInterectionOnEffect()
    {
        // With no owned building the highlight does nothing.
        if (_OwnedBuilding != null) {
            _OwnedBuilding.PlayInterectionOnEffect();
        }
    }

    public override void PlayInterectionOffEffect()
    {
        if (_OwnedBuilding != null)
        {
            _OwnedBuilding.PlayInterectionOffEffect();
        }
    }

    protected override void EnterBuilding()
    {
		// Entering is handled by the building's own interaction controller; without a building
		// nothing happens.
		if (_OwnedBuilding != null) {
			_OwnedBuilding._ObjectInterectionController.Interection (Constants.InterectionType.EnterBuilding);
		}
    }

    protected override void InitNavMeshAgent()
    {
        _NavAgentController.angularSpeed = 360f;
        _NavAgentController.acceleration = 10000f;  // 마을엔 elevator 포탈이 있기 때문에, portal을 타더라도 문제가 없게, 높은 acceleration을 설정함
                                    
        _NavAgentController.autoBraking = false;
        _NavAgentController.baseOffset = 0.0001f;

        // 마을에서의 몬스터와 플레이어간 OBS 계산 방식을 별도로 처리 해야하기 때문
        _OriAvoidancePriority = _NavAgentController.avoidancePriority = 0;
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;       // 이동하면서 OBC를 고려하는 방식

        // int.MaxValue sets bits 0 through 30, so every NavMesh area except area 31 is walkable.
        _NavAgentController.walkableMask = int.MaxValue;
    }

    public void SetOwnedBuilding(BuildingBase building)
    {
        _OwnedBuilding = building;
    }
}
