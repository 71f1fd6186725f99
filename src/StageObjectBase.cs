using UnityEngine;

/// <summary>
/// A breakable object of a stage (barrel, bookshelf, barrier). Spawning loads its mesh from the
/// data table; once the mesh is there the subclass sets up its animation and states. Hit points
/// come from its status; at none left the destroy state drops its reward.
/// </summary>
public abstract class StageObjectBase : ObjectBase
{
    /// <summary>
    /// Loads the object's mesh (the data table's prefab_key) under the object.
    /// </summary>
    private class StageObjectPartsController : ObjectPartsControllerBase
    {
        private StageObjectBase _owner;

        public StageObjectPartsController(StageObjectBase owner, System.Action createPartsAfterEvent, System.Action destroyPartsPrecedEvent)
            : base(createPartsAfterEvent, destroyPartsPrecedEvent)
        {
            _owner = owner;
        }

        protected override void CreateMeshObject()
        {
            int prefabKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_owner._ObjectCode, "prefab_key");
            if (prefabKey <= 0)
            {
                return;
            }
            _MeshObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabKey) as GameObject;
            _MeshObject.transform.parent = _owner.transform;
            _MeshObject.transform.localPosition = Vector3.zero;
            _MeshObject.transform.localRotation = Quaternion.identity;
            CompleteCreateMesh();
        }
    }

    public override bool _IsCompleteCreate
    {
        get { return _IsSpawned && _PartsController != null && _PartsController._IsCompleteCreateMesh; }
    }

    protected override void Awake()
    {
        base.Awake();
        _ObjectType = Constants.ObjectType.StageObject;
        _StateMachine = new StateMachine<Constants.ObjectState, object>();
        _Status = new StageObjectStatus(this);
        _PartsController = new StageObjectPartsController(this, CompletePartsControllerProcess, RemovePartsControllerComponent);
        _IsSpawned = false;
    }

    public override void Spawn()
    {
        _PartsController.SetMeshObject();
    }

    /// <summary>
    /// The mesh is there: the subclass sets up its animation and states, and the object starts
    /// with full hit points.
    /// </summary>
    protected override void CompletePartsControllerProcess()
    {
        InitMeshObjectComponent();
        InitStateMachine();
        _CurrentHp = _MaxHp;
        _IsSpawned = true;
    }

    /// <summary>
    /// Leaves the destroy state's drop: the gold of the object's table row, spread over its wads.
    /// </summary>
    public void Drop()
    {
        OBTARIX.DataTable dataTable = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        if (!dataTable.HasData(_ObjectCode, "drop_gold"))
        {
            return;
        }
        int gold = (int)dataTable.GetData(_ObjectCode, "drop_gold");
        int count = dataTable.HasData(_ObjectCode, "drop_count") ? (int)dataTable.GetData(_ObjectCode, "drop_count") : 1;
        if (gold > 0 && count > 0)
        {
            SingletonGameObjectBase<ItemDropManager>.Instance.DropWad(transform.position, gold / count, count);
        }
    }

    /// <summary>
    /// Hits take hit points; at none left the object moves to its destroy state, once.
    /// </summary>
    public override void SetHp(int hp)
    {
        base.SetHp(hp);
        if (_IsDie && _CurrentStateKey != Constants.ObjectState.StageObjectDestroy)
        {
            ChangeState(Constants.ObjectState.StageObjectDestroy);
        }
        else if (!_IsDie && _CurrentStateKey == Constants.ObjectState.StageObjectIdle)
        {
            ChangeState(Constants.ObjectState.StageObjectDamaged);
        }
    }
}
