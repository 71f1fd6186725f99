/*
 * Base behaviour for village buildings: size from the data table, an interaction box, mesh and
 * animation setup, a state machine, an optional resident NPC and the entrance UI flow.
 * SetObjectCode must run before the interaction controller is built, because the box takes its
 * footprint from _Size. Spawn asks the parts controller for the mesh, and InitMeshObjectComponent
 * then wires animation, the heart-beat effect and shadows, registers subclass states and marks the
 * building spawned. Entering first tries a quest talk with the resident NPC and otherwise opens
 * the entrance UI, whose buttons call the four BuildingAction hooks that subclasses override.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingBase : ObjectBase
{
    protected BuildingHeartBeat _heartBeat;
    public int _areaTriggerEnterCount;

    public BuildingConstants.BuildingTableInfo _BuildingTableInfo { get; protected set; }
    public Constants.ObjectState _BuildingState { get; protected set; }
    public bool _isSelected { get; protected set; }
    public bool _isPicked { get; private set; }
    public bool _isEnableLocate { get; private set; }
    public float _protocolProgress { get; protected set; }
    public bool _IsProtocolWait { get; protected set; }    
    public BuildingNpcController _NpcController { get; protected set; }
    public BuildingAniController _BuildingAniController { get { return _AnimationController as BuildingAniController; } }
    public Vector2 _Size { get; protected set; }

    protected Rect _buildingAreaRect;

    public Vector3 _TempPosition;
    protected BuildingConstants.BuildingDirection _tempDirection;
    public Vector3 _CameraLookAtPosition;
    public Vector3 _CameraLookPosition;

    protected List<BuildingShadow> _buildingShadows = new List<BuildingShadow>();


    protected override void Awake()
    {
        base.Awake();

        // The parts controller gets this building's completion and removal callbacks; the state
        // machine starts empty and only gets states in InitStateMachine.
        _PartsController = new BuildingPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
        _StateMachine = new StateMachine<Constants.ObjectState, object>();

        _ObjectType = Constants.ObjectType.Building;
        _IsSpawned = false;

        // Virtual, and called here in Awake, so a subclass override sets the camera from creation.
        SetCameraPosition();
    }

    public virtual void SetCameraPosition()
    {
        _CameraLookPosition = new Vector3(0.02f, 0.07f, 0.2f);
        _CameraLookAtPosition = new Vector3(0.02f, 0f, 0f);
    }

    public override void SetObjectCode(int code)
    {
        _ObjectCode = code;

        _BuildingTableInfo = new BuildingConstants.BuildingTableInfo(code);


        // Table sizes are integers scaled by 0.01, e.g. a w_size of 300 gives a width of 3.0.
        Vector2 size = Vector2.zero;
        size.x = ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "w_size")) * 0.01f;
        size.y = ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, "h_size")) * 0.01f;

        _Size = size;

        // Built last because the interaction box reads _Size.
        InitInterectionController();
    }

    public virtual void Initialize()
    {        
        InitNpcController();
    }
    protected virtual void SetScale()
    {

    }

    public override void InitNpcControllerRoot()
    {
        InitNpcController();
    }


    protected virtual void InitNpcController()
    {
        // Subclasses must override this to create _NpcController; a building without an NPC
        // overrides it with an empty body to avoid this error.
        Debug.LogError("must overrid" + this.name);
    }

    protected override void InitInterectionController()
    {
        // Built once; a second call keeps the existing controller. The box is _Size.x wide, 0.03
        // high and _Size.y deep, centred on the building.
        if (_ObjectInterectionController == null)
        {
            _ObjectInterectionController = ObjectInterectionController.Create(this, new Vector3(0, 0, 0), new Vector3(_Size.x, 0.03f, _Size.y), ColliderType.Box);
            InterectionInfo info = new InterectionInfo(Constants.InterectionType.EnterBuilding, EnterBuilding, true);
            _ObjectInterectionController.AddInterection(info);

            info = new InterectionInfo(Constants.InterectionType.TalkToQuest, TalkingQuest, false);
            _ObjectInterectionController.AddInterection(info);

            _ObjectInterectionController.SetInterection_OnOff_Effect(PlayInterectionOnEffect, PlayInterectionOffEffect);

        }
    }

    public override void PlayInterectionOnEffect()
    {
        // _heartBeat is only looked up during mesh setup, and may stay null, so before then the
        // effect calls do nothing.
        if (_heartBeat != null)
        {
            _heartBeat.OnHeartBeat();
        }
    }

    public override void PlayInterectionOffEffect()
    {
        if (_heartBeat != null)
        {
            _heartBeat.OffHeartBeat();
        }
    }


    public void ChangeState(Constants.ObjectState stateType)
    {
        // Stored before the base call, so _BuildingState already holds the new state while the
        // state machine switches.
        _BuildingState = stateType;
        base.ChangeState(stateType, true, new object[0]);
    }

    public virtual void Update()
    {
        _StateMachine.Update();

    }

    public virtual void LateUpdate()
    {
        _StateMachine.LateUpdate();
    }

    public override void Spawn()
    {
        // _IsSpawned is only set at the end of InitMeshObjectComponent, so until the mesh is wired
        // a repeated Spawn asks for the mesh again.
        if (_IsSpawned)
        {
            return;
        }

        _PartsController.SetMeshObject();
    }

    public override void SpawnChildObject()
    {
        // Queues the building first, then its NPC if one exists.
        SingletonGameObjectBase<ObjectManager>.Instance.AddSpawnWaitLineImmediately(this);

        if(_NpcController != null)
        {
            _NpcController.SpawnNpc();
        }
        
    }

    public override void InitMeshObjectComponent()
    {
        // Without a mesh nothing is wired and _IsSpawned stays false.
        if (_PartsController._MeshObject == null)
            return;

        // Reuses an animation controller already on the mesh and adds one only when missing.
        _AnimationController = _PartsController._MeshObject.GetComponent<BuildingAniController>();

        if(_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<BuildingAniController>();
        }
        
        // Clips are found by the lower-cased object name, e.g. an object named Church reads from
        // Buildings/building_church/Animation/.
        string buildingFullName = "building_" + name.ToLower();
        _AnimationController.Initialize(this, null, "Buildings/" + buildingFullName + "/Animation/");

        _heartBeat = _PartsController._MeshObject.GetComponent<BuildingHeartBeat>();


        // Shadow components anywhere under the mesh are collected so VisibleBuildingShadow can
        // toggle them together.
        BuildingShadow[] children = _PartsController._MeshObject.transform.GetComponentsInChildren<BuildingShadow>();

        if(children.Length > 0)
        {
            for(int i=0;i< children.Length; i++)
            {
                _buildingShadows.Add(children[i]);
            }
        }    

        // States are registered and entered before the spawn flag is set.
        InitStateMachine();

        _IsSpawned = true;
    }


    public void StartChangeQuickMode(bool isQuickMode)
    {
        if (isQuickMode)
        {
            StartCoroutine(EnableQuickMode());
        }
        else
        {
            StartCoroutine(DisableQuickMode());
        }
    }

    IEnumerator EnableQuickMode()
    {
        EnableQuickModeProcess();

        // The village mode is checked again after the 0.2 second wait, so the quick-move UI only
        // appears if that mode is still on.
        yield return new WaitForSeconds(0.2f);

        if(SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.QuickMove)
        {
            UIQuickMoveBuilding.Create(_UniqueCode, new Vector3(0f, 0.05f, 0f));
        }
    }

    IEnumerator DisableQuickMode()
    {
        // The UI is found by this building's unique code, the same key EnableQuickMode created it
        // with; the coroutine ends in the same frame.
        SingletonGameObjectBase<UIControlManager>.Instance.CloseUIContainer(UIQuickMoveBuilding.GetContainerName(_UniqueCode));

        DisableQuickModeProcess();        

        yield break;
    }

    protected virtual void EnableQuickModeProcess()
    {

    }

    protected virtual void DisableQuickModeProcess()
    {

    }


    public virtual void InitStateMachine()
    {

    }

    public void EnterBuilding()
    {
        // A pending quest talk with the resident NPC takes priority; the building is only entered
        // when there is none.
        bool isNpcTalking = TryInterectionNpc();
        if (isNpcTalking)
        {
            return;
        }

        Entering();
    }


    protected virtual bool TryInterectionNpc()
    {
        // Returns true only when an NPC actor exists and its possible interaction is a quest talk,
        // which is then started.
        if (_NpcController == null)
            return false;

        if (_NpcController._NpcActor != null)
        {
            Constants.InterectionType type = _NpcController._NpcActor._ObjectInterectionController.GetPossibleInterectionType();

            if (type == Constants.InterectionType.TalkToQuest)
            {
                _NpcController._NpcActor._ObjectInterectionController.Interection(Constants.InterectionType.TalkToQuest);
                return true;
            }
        }

        return false;
    }


    protected virtual void Entering()
    {
        // 들어가기전에 "모습"을 만들기 위해서 일단 메인 빌딩을 등록 시킨다.
        SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(this);

        // 들어가 있는 동안엔 다른 빌딩에 대한 커맨드 프레스를 막기 위해서 잠깐 꺼야함
        _ObjectInterectionController.Interection_Off();

        UIBuildingEntrance entranceUI = UIBuildingEntrance.Create();

        if (entranceUI != null)
        {

            // Collects the sound1_key to sound3_key codes, skipping zero or negative ones; e.g.
            // codes 0, 5 and 7 leave 5 and 7, and one is picked at random. With no codes no sound
            // plays.
            List<int> soundCodeList = new List<int>();

            for(int i = 0; i < 3; ++i)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("sound");
                sb.Append(i + 1);
                sb.Append("_key");
                int code = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_ObjectCode, sb.ToString());
                if (code > 0)
                {
                    soundCodeList.Add(code);
                }
            }
            if (soundCodeList.Count > 0)
            {
                // Random.Range with integers excludes the upper bound, so the index stays inside
                // the list.
                int key = soundCodeList[Random.Range(0, soundCodeList.Count)];

                SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(key, 1f);
            }

            entranceUI.Setup(_UniqueCode, BuildingAction1, BuildingAction2, BuildingAction3, BuildingAction4, ExitBuilding);
        }

    }

    protected override void TalkingQuest()
    {
        // Unlike Entering, this switches the village to BuildingEntrance mode itself and creates
        // no entrance UI here.
        base.TalkingQuest();

        // 들어가기전에 "모습"을 만들기 위해서 일단 메인 빌딩을 등록 시킨다.
        SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(this);
        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.BuildingEntrance);       

        // 들어가 있는 동안엔 다른 빌딩에 대한 커맨드 프레스를 막기 위해서 잠깐 꺼야함
        _ObjectInterectionController.Interection_Off();
    }


    /// <summary>
    /// Empty hooks bound to the entrance UI buttons; subclasses override the ones they use.
    /// </summary>
    protected virtual void BuildingAction1()
    {

    }

    protected virtual void BuildingAction2()
    {

    }

    protected virtual void BuildingAction3()
    {

    }

    protected virtual void BuildingAction4()
    {

    }

    public virtual void ExitBuilding()
    {
        // Registers this building again before returning the village to Active mode.
        SingletonGameObjectBase<VillageManager>.Instance.SetInterectionObject(this);

        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);

        // entrance UI 제거
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBuildingEntrance.GetDefaultName());
    }

    public string GetPartsName(int partsNum)
    {
        // e.g. an object named Church with partsNum 2 gives building_church_parts2.
        string buildingFullName = "building_" + name.ToLower();
        string partsName = buildingFullName + "_parts" + partsNum.ToString();
        return partsName;
    }

    public void SetVisible(bool isVisible)
    {
        _PartsController.SetVisible(isVisible);

        if (_NpcController != null)
        {
            _NpcController.SetVisibleNpcActor(isVisible);
        }

        if (_NpcController != null)
        {
            _NpcController.SetVisibleNpcActor(isVisible);
        }
    }
    public void VisibleBuildingShadow(bool isVisible)
    {
        // Only shadows collected during mesh setup are affected; before that the list is empty.
        foreach (BuildingShadow child in _buildingShadows)
        {
            child.Visible(isVisible);
        }
    }
}
