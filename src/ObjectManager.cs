using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps every object of the scene (actors, buildings, projectiles, stage objects) by unique
/// code, with the dead ones apart until they are removed; makes objects from their codes (the
/// code's prefab_key), spawns them through the spawn wait line, finds them by code, type, force
/// group and area, and hands buffs to the objects a buff reaches.
/// </summary>
public class ObjectManager : SingletonGameObjectBase<ObjectManager>
{
    /// <summary>
    /// Kinds the callers test objects for: Monster and NormalObject against an object's type
    /// mask, EscortNpc against an actor's exist type.
    /// </summary>
    public enum ExistType
    {
        Monster = (int)Constants.ObjectType.Actor,
        NormalObject = (int)Constants.ObjectType.StageObject,
        EscortNpc = (int)Constants.ActorExistType.Npc,
    }

    /// <summary>
    /// The kind of object a caller spawns.
    /// </summary>
    public enum ObjectType
    {
        Default = 0,
        Special,
    }

    private Dictionary<int, ObjectBase> _objects = new Dictionary<int, ObjectBase>();
    private Dictionary<int, ObjectBase> _dieObjects = new Dictionary<int, ObjectBase>();
    private UniqueCodeGenerater _uniqueCodeGenerater = new UniqueCodeGenerater();

    public Dictionary<int, Player> _PlayerList { get; private set; }

    public ObjectSpawnController _ObjSpawnController { get; private set; }

    private bool _isInitUniqueCode = false;

    protected override void _Awake()
    {
        _PlayerList = new Dictionary<int, Player>();
        _ObjSpawnController = new ObjectSpawnController();
    }

    private void Update()
    {
        _ObjSpawnController.Update();
    }

    /// <summary>
    /// Starts the unique codes over (per field play type); called when a stage or arena starts.
    /// </summary>
    public void InitUniqueCode()
    {
        _uniqueCodeGenerater.Init();
        _isInitUniqueCode = true;
    }

    private int NewUniqueCode(ObjectBase obj, bool spawnByStageController)
    {
        if (!_isInitUniqueCode)
        {
            InitUniqueCode();
        }
        return _uniqueCodeGenerater.GetCode(obj, spawnByStageController);
    }

    #region Register
    /// <summary>
    /// Registers the object under the unique code (the hero under its character sequence).
    /// </summary>
    public void AddObject(int uniqueCode, ObjectBase obj)
    {
        if (obj == null)
        {
            return;
        }

        obj._UniqueCode = uniqueCode;
        _dieObjects.Remove(uniqueCode);
        _objects[uniqueCode] = obj;

        Player player = obj as Player;
        if (player != null)
        {
            _PlayerList[uniqueCode] = player;
        }
    }

    /// <summary>
    /// Takes the object off the lists without destroying it.
    /// </summary>
    public void RemoveObject(int uniqueCode)
    {
        _objects.Remove(uniqueCode);
        _dieObjects.Remove(uniqueCode);
        _PlayerList.Remove(uniqueCode);
    }

    /// <summary>
    /// Takes the object off the lists and destroys it.
    /// </summary>
    public void DestroyObject(int uniqueCode)
    {
        ObjectBase obj = GetObject(uniqueCode);
        if (obj == null)
        {
            obj = GetDieObject(uniqueCode);
        }
        RemoveObject(uniqueCode);
        if (obj != null)
        {
            obj.Destroy();
        }
    }

    /// <summary>
    /// Moves a registered object to the dead ones, where GetObject no longer finds it.
    /// </summary>
    public void DieObject(int uniqueCode)
    {
        ObjectBase obj;
        if (_objects.TryGetValue(uniqueCode, out obj))
        {
            _objects.Remove(uniqueCode);
            _dieObjects[uniqueCode] = obj;
        }
    }

    public void RemoveDieObject(int uniqueCode)
    {
        _dieObjects.Remove(uniqueCode);
    }

    public bool IsExistDieObject(int uniqueCode)
    {
        ObjectBase obj;
        return _dieObjects.TryGetValue(uniqueCode, out obj) && obj != null;
    }

    public ObjectBase GetDieObject(int uniqueCode)
    {
        ObjectBase obj;
        _dieObjects.TryGetValue(uniqueCode, out obj);
        return obj;
    }

    /// <summary>
    /// A dead object that lives again goes back among the living.
    /// </summary>
    public void ResurrectionObject(ObjectBase obj)
    {
        if (obj == null)
        {
            return;
        }
        _dieObjects.Remove(obj._UniqueCode);
        _objects[obj._UniqueCode] = obj;
    }

    /// <summary>
    /// Moves the object to a new unique code (the party or arena code of a hero).
    /// </summary>
    public void ChangeUniqueCode(int oldCode, int newCode)
    {
        ObjectBase obj = GetObject(oldCode);
        if (obj == null)
        {
            return;
        }
        RemoveObject(oldCode);
        AddObject(newCode, obj);
    }

    /// <summary>
    /// The living object of the unique code, or null (a destroyed one is dropped).
    /// </summary>
    public ObjectBase GetObject(int uniqueCode)
    {
        ObjectBase obj;
        if (!_objects.TryGetValue(uniqueCode, out obj))
        {
            return null;
        }
        if (obj == null)
        {
            RemoveObject(uniqueCode);
            return null;
        }
        return obj;
    }
    #endregion

    #region Create / spawn
    /// <summary>
    /// Makes the object of the code (from its script or its prefab) at the place, and registers it
    /// under the given unique code, or a new one when it is 0. The object is not spawned yet.
    /// </summary>
    public ObjectBase CreateObject(int type, int code, Vector3 position, Quaternion rotation, bool spawnByStageController = false, int uniqueCode = 0)
    {
        OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
        if (!table.HasData(code, "prefab_key"))
        {
            Debug.LogError("CreateObject : no prefab for code " + code);
            return null;
        }

        // An object whose code names its script (a village building) is a new object of that
        // script, named after it; its parts controller loads the look from prefab_key later.
        System.Type script = table.HasData(code, "script_name") ? TypesConstants.GetType(table.GetData(code, "script_name").ToString()) : null;
        GameObject go = script != null && typeof(ObjectBase).IsAssignableFrom(script)
            ? new GameObject(script.Name, script)
            : SingletonGameObjectBase<ResourceManager>.Instance.LoadResource((int)table.GetData(code, "prefab_key"), null, true) as GameObject;
        if (go == null)
        {
            return null;
        }

        ObjectBase obj = go.GetComponent<ObjectBase>();
        if (obj == null)
        {
            Debug.LogError("CreateObject : the prefab of code " + code + " holds no object");
            Object.Destroy(go);
            return null;
        }

        go.transform.position = position;
        go.transform.rotation = rotation;
        obj._SpawnPosition = position;
        obj._SpawnRotation = rotation;
        obj.SetObjectCode(code);

        if (uniqueCode == 0)
        {
            uniqueCode = NewUniqueCode(obj, spawnByStageController);
        }
        AddObject(uniqueCode, obj);
        return obj;
    }

    public ObjectBase SpawnObject(int type, int code)
    {
        return SpawnObject(type, code, Vector3.zero, Quaternion.identity);
    }

    /// <summary>
    /// Makes the object and spawns it: at once when isImmediately is set, else through the spawn
    /// wait line (one object a frame).
    /// </summary>
    public ObjectBase SpawnObject(int type, int code, Vector3 position, Quaternion rotation, bool spawnByStageController = false, bool isImmediately = false, int uniqueCode = 0)
    {
        ObjectBase obj = CreateObject(type, code, position, rotation, spawnByStageController, uniqueCode);
        if (obj == null)
        {
            return null;
        }

        if (isImmediately)
        {
            AddSpawnWaitLineImmediately(obj);
        }
        else
        {
            _ObjSpawnController.AddSpawnWaitLine(obj);
        }
        return obj;
    }

    public MonsterRootBase SpawnMonster(int type, int code, Vector3 position, Quaternion rotation, bool spawnByStageController)
    {
        return SpawnMonster(type, code, position, rotation, 0, spawnByStageController);
    }

    public MonsterRootBase SpawnMonster(int type, int code, Vector3 position, Quaternion rotation, int uniqueCode = 0, bool spawnByStageController = false)
    {
        ObjectBase obj = SpawnObject(type, code, position, rotation, spawnByStageController, false, uniqueCode);
        MonsterRootBase monster = obj as MonsterRootBase;
        if (obj != null && monster == null)
        {
            Debug.LogError("SpawnMonster : code " + code + " is no monster");
            DestroyObject(obj._UniqueCode);
        }
        return monster;
    }

    /// <summary>
    /// Spawns the object now instead of waiting for its turn in the line.
    /// </summary>
    public void AddSpawnWaitLineImmediately(ObjectBase obj)
    {
        if (obj == null)
        {
            return;
        }

        obj.Spawn();
        SingletonGameObjectBase<QuestManager>.Instance.OnMessage(null, new SpawnObjectEvent(obj));
    }

    /// <summary>
    /// Makes a projectile of the owner's skill from the effect prefab (kept in the cache of the
    /// tag), sets it going with the settings and state machine, and registers it.
    /// </summary>
    public Projectile CreateProjectile(ObjectBase owner, int skillCode, int pathKey, string tag, Vector3 position, Proj.ProjectileInfo info, StateMachine<Constants.ObjectState, object> stateMachine, GameObject modelObject, bool spawnByStageController, int uniqueCode)
    {
        GameObject go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, tag, true) as GameObject;
        if (go == null)
        {
            return null;
        }

        Projectile projectile = go.GetComponent<Projectile>();
        if (projectile == null)
        {
            projectile = go.AddComponent<Projectile>();
        }

        go.transform.position = position;
        projectile._SpawnPosition = position;
        projectile.SetObjectCode(skillCode);
        projectile.Initialize(modelObject, info, stateMachine);

        if (uniqueCode == 0)
        {
            uniqueCode = NewUniqueCode(projectile, spawnByStageController);
        }
        AddObject(uniqueCode, projectile);
        return projectile;
    }
    #endregion

    #region Find
    /// <summary>
    /// The first living object of the object code, or null.
    /// </summary>
    public ObjectBase FindObject(int code)
    {
        foreach (ObjectBase obj in _objects.Values)
        {
            if (obj != null && obj._ObjectCode == code)
            {
                return obj;
            }
        }
        return null;
    }

    public List<T> FindObjectList<T>(int code) where T : ObjectBase
    {
        List<T> list = new List<T>();
        foreach (ObjectBase obj in _objects.Values)
        {
            T found = obj as T;
            if (found != null && obj._ObjectCode == code)
            {
                list.Add(found);
            }
        }
        return list;
    }

    /// <summary>
    /// The living actors, in a list of their own (callers remove objects while going through it).
    /// </summary>
    public List<Actor> GetActorsList()
    {
        List<Actor> list = new List<Actor>();
        foreach (ObjectBase obj in _objects.Values)
        {
            Actor actor = obj as Actor;
            if (actor != null)
            {
                list.Add(actor);
            }
        }
        return list;
    }

    private static float FlatDistance(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(new Vector3(a.x, 0f, a.z), new Vector3(b.x, 0f, b.z));
    }

    /// <summary>
    /// True when the target stands within the reach of the origin (its radius counting) and, for
    /// an angle under 360, within half the angle of the direction.
    /// </summary>
    private static bool IsInSight(Vector3 origin, Vector3 direction, ObjectBase target, float reach, float angle, float radius)
    {
        Vector3 toTarget = target.transform.position - origin;
        toTarget.y = 0f;
        if (toTarget.magnitude > reach + radius + target._Radius)
        {
            return false;
        }

        if (angle >= 360f || toTarget.sqrMagnitude <= 0f)
        {
            return true;
        }

        direction.y = 0f;
        if (direction.sqrMagnitude <= 0f)
        {
            return true;
        }
        return Vector3.Angle(direction, toTarget) <= angle * 0.5f;
    }

    /// <summary>
    /// The objects other than the owner that belong to the force group and type, stand within
    /// the sight and angle of the owner, nearest first; isExceptDie leaves dying objects out.
    /// </summary>
    public List<ObjectBase> FindObjectList(ObjectBase owner, float sight, Constants.ForceGroupType forceGroup, float angle, float radius, Constants.ObjectType objectType, bool isExceptDie)
    {
        List<ObjectBase> list = new List<ObjectBase>();
        if (owner == null)
        {
            return list;
        }

        foreach (ObjectBase obj in _objects.Values)
        {
            if (obj == null || obj == owner || !obj.gameObject.activeInHierarchy)
            {
                continue;
            }
            if ((obj._ForceGroup & forceGroup) == 0 || ((int)obj._ObjectType & (int)objectType) == 0)
            {
                continue;
            }
            if (isExceptDie && obj._IsDie)
            {
                continue;
            }
            if (IsInSight(owner.transform.position, owner.transform.forward, obj, sight, angle, radius))
            {
                list.Add(obj);
            }
        }

        Vector3 center = owner.transform.position;
        list.Sort((ObjectBase a, ObjectBase b) => FlatDistance(center, a.transform.position).CompareTo(FlatDistance(center, b.transform.position)));
        return list;
    }

    /// <summary>
    /// The living actors the owner sees in the force group, nearest first.
    /// </summary>
    public List<Actor> FindActorList(ObjectBase owner, float sight, Constants.ForceGroupType forceGroup, float angle, float radius)
    {
        List<Actor> list = new List<Actor>();
        List<ObjectBase> objects = FindObjectList(owner, sight, forceGroup, angle, radius, Constants.ObjectType.Actor, true);
        for (int i = 0; i < objects.Count; i++)
        {
            Actor actor = objects[i] as Actor;
            if (actor != null)
            {
                list.Add(actor);
            }
        }
        return list;
    }

    public BuildingBase GetBuilding(int uniqueCode)
    {
        return GetObject(uniqueCode) as BuildingBase;
    }

    /// <summary>
    /// The building of the building code, or null.
    /// </summary>
    public BuildingBase FindBuilding(int code)
    {
        foreach (ObjectBase obj in _objects.Values)
        {
            BuildingBase building = obj as BuildingBase;
            if (building != null && building._ObjectCode == code)
            {
                return building;
            }
        }
        return null;
    }
    #endregion

    #region Buff
    /// <summary>
    /// True when the object is among those the buff's target type names for its owner.
    /// </summary>
    private static bool IsBuffTarget(BuffEvent buff, ObjectBase owner, ObjectBase obj)
    {
        bool isSelf = obj == owner;
        bool isFriend = !isSelf && (obj._ForceGroup & owner._ForceGroup) != 0;
        bool isEnemy = !isSelf && (obj._ForceGroup & owner._HostileForceGroup) != 0;

        switch (buff._TargetType)
        {
            case BuffTargrtType.Friend_Enemy:
                return isFriend || isEnemy;
            case BuffTargrtType.Friend:
                return isFriend;
            case BuffTargrtType.Enemy:
                return isEnemy;
            case BuffTargrtType.Target:
                return obj == buff._Target;
            case BuffTargrtType.MySelf:
                return isSelf;
            case BuffTargrtType.MySelf_Friend:
                return isSelf || isFriend;
            case BuffTargrtType.MySelf_Enemy:
                return isSelf || isEnemy;
            case BuffTargrtType.All:
                return true;
        }
        return false;
    }

    /// <summary>
    /// True when the object stands in the buff's area: a circle (reach, and the angle turned by
    /// the start angle when under 360) or a rectangle (reach long, scope wide) from the origin
    /// along the direction.
    /// </summary>
    private static bool IsInBuffArea(BuffEvent buff, Vector3 origin, Vector3 direction, ObjectBase obj)
    {
        if (buff._BuffAreaType == BuffAreaType.Rectangle)
        {
            direction.y = 0f;
            if (direction.sqrMagnitude <= 0f)
            {
                direction = Vector3.forward;
            }
            direction.Normalize();
            Vector3 toTarget = obj.transform.position - origin;
            toTarget.y = 0f;
            float forward = Vector3.Dot(toTarget, direction);
            float side = Vector3.Cross(direction, toTarget).y;
            return forward >= -obj._Radius && forward <= buff._BuffReach + obj._Radius && Mathf.Abs(side) <= buff._BuffScope * 0.5f + obj._Radius;
        }

        float angle = buff._BuffAngle <= 0f ? 360f : buff._BuffAngle;
        Vector3 turned = Quaternion.Euler(0f, buff._BuffStartAngle, 0f) * direction;
        return IsInSight(origin, turned, obj, buff._BuffReach, angle, 0f);
    }

    /// <summary>
    /// The objects the buff reaches from the origin along the direction (the owner's place and
    /// facing when not given). A buff without an owner reaches its target alone.
    /// </summary>
    public List<ObjectBase> SearchBuffTargets(BuffEvent buff, Vector3? position = null, Vector3? direction = null)
    {
        List<ObjectBase> list = new List<ObjectBase>();
        if (buff == null)
        {
            return list;
        }

        ObjectBase owner = buff._Owner;
        if (owner == null)
        {
            if (buff._Target != null)
            {
                list.Add(buff._Target);
            }
            return list;
        }

        if (buff._TargetType == BuffTargrtType.MySelf)
        {
            list.Add(owner);
            return list;
        }
        if (buff._TargetType == BuffTargrtType.Target)
        {
            if (buff._Target != null)
            {
                list.Add(buff._Target);
            }
            return list;
        }

        Vector3 origin = position.HasValue ? position.Value : owner.transform.position;
        if (buff._TargetPos.HasValue)
        {
            origin = buff._TargetPos.Value;
        }
        Vector3 forward = direction.HasValue ? direction.Value : owner.transform.forward;

        foreach (ObjectBase obj in _objects.Values)
        {
            if (obj == null || obj._IsDie || !obj.gameObject.activeInHierarchy)
            {
                continue;
            }
            if (!IsBuffTarget(buff, owner, obj))
            {
                continue;
            }
            if (obj == owner || IsInBuffArea(buff, origin, forward, obj))
            {
                list.Add(obj);
            }
        }
        return list;
    }

    /// <summary>
    /// The objects any of the buffs reaches, each once.
    /// </summary>
    public List<ObjectBase> SearchBuffsTargets(List<BuffEvent> buffs, Vector3? position = null, Vector3? direction = null)
    {
        List<ObjectBase> list = new List<ObjectBase>();
        if (buffs == null)
        {
            return list;
        }

        for (int i = 0; i < buffs.Count; i++)
        {
            List<ObjectBase> targets = SearchBuffTargets(buffs[i], position, direction);
            for (int j = 0; j < targets.Count; j++)
            {
                if (!list.Contains(targets[j]))
                {
                    list.Add(targets[j]);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Hands the buff to the objects, through its owner when it has one.
    /// </summary>
    public void DistributionBuffEvent(List<ObjectBase> targets, BuffEvent buff)
    {
        if (targets == null || buff == null)
        {
            return;
        }

        if (buff._Owner != null)
        {
            buff._Owner.DistributionBuffEvent(targets, buff);
            return;
        }
        for (int i = 0; i < targets.Count; i++)
        {
            if (targets[i] != null)
            {
                targets[i].TakeBuff(buff);
            }
        }
    }

    /// <summary>
    /// Finds the objects the buff reaches and hands it to them; returns them.
    /// </summary>
    public List<ObjectBase> AutoDistributionBuff(BuffEvent buff, Vector3? position = null, Vector3? direction = null)
    {
        List<ObjectBase> targets = SearchBuffTargets(buff, position, direction);
        DistributionBuffEvent(targets, buff);
        return targets;
    }

    /// <summary>
    /// Hands each buff to the objects it reaches; returns every object reached, each once.
    /// </summary>
    public List<ObjectBase> AutoDistributionBuffs(List<BuffEvent> buffs, Vector3? position = null, Vector3? direction = null)
    {
        List<ObjectBase> all = new List<ObjectBase>();
        if (buffs == null)
        {
            return all;
        }

        for (int i = 0; i < buffs.Count; i++)
        {
            List<ObjectBase> targets = AutoDistributionBuff(buffs[i], position, direction);
            for (int j = 0; j < targets.Count; j++)
            {
                if (!all.Contains(targets[j]))
                {
                    all.Add(targets[j]);
                }
            }
        }
        return all;
    }

    /// <summary>
    /// The player left the fight (died): every actor drops the dead from its threat list.
    /// </summary>
    public void ResetAggro(ObjectBase player)
    {
        foreach (ObjectBase obj in _objects.Values)
        {
            Actor actor = obj as Actor;
            if (actor != null && actor != player && actor._ThreatLevelList != null)
            {
                actor._ThreatLevelList.Update();
            }
        }
    }
    #endregion

    #region Village buildings
    public void ChangeQuickMoveMode(bool isQuickMode)
    {
        foreach (ObjectBase obj in new List<ObjectBase>(_objects.Values))
        {
            BuildingBase building = obj as BuildingBase;
            if (building != null)
            {
                building.StartChangeQuickMode(isQuickMode);
            }
        }
    }

    public void VisibleBuildingsShadow(bool isVisible)
    {
        foreach (ObjectBase obj in _objects.Values)
        {
            BuildingBase building = obj as BuildingBase;
            if (building != null)
            {
                building.VisibleBuildingShadow(isVisible);
            }
        }
    }

    /// <summary>
    /// Puts the hero before the building, back in the walking village mode, and enters it.
    /// </summary>
    public void QuikMoveBuilding(int uniqueCode)
    {
        BuildingBase building = GetBuilding(uniqueCode);
        if (building == null)
        {
            return;
        }

        Hero hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;
        if (hero != null && hero._ActorRoot != null)
        {
            hero._ActorRoot.transform.position = building.transform.position + building.transform.forward * 0.02f;
            hero._ActorRoot.transform.LookAt(building.transform.position);
        }

        SingletonGameObjectBase<VillageManager>.Instance.ChangeVillageMode(Constants.VillageModeState.Active);
        building.EnterBuilding();
    }
    #endregion

    public override void Release()
    {
        _objects.Clear();
        _dieObjects.Clear();
        _PlayerList.Clear();
        _ObjSpawnController.ClearSpawnWaitLine();
        base.Release();
    }
}
