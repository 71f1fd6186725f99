/*
 * Owns the NPC that stands at a building: it makes a child object at a local offset under the
 * building, creates the NPC actor there at once, and later queues it for spawning, hides it or
 * destroys it. An npc code of zero or less means the building has no NPC, and both spawn calls
 * then do nothing.
 */
using UnityEngine;

public class BuildingNpcController : MonoBehaviour
{
    private BuildingBase _owner;
    private int _npcCode;

    public VillageNpcBase _NpcActor;

    protected Vector3 _spawnLocalPos;
    protected Quaternion _spawnLocalRotation;

    // ----------------------------------------------------------------------------------------------
    // public 외부에서 호출 함수
    // ----------------------------------------------------------------------------------------------    

    public static BuildingNpcController Create(BuildingBase owner, int npcCode, Vector3 spawnLocalPos, Quaternion spawnLocalRotation)
    {
        BuildingNpcController instance = null;

        // Init then parents this object under the owner and places it at the offset, so the NPC is
        // created at that spot in world space.
        GameObject instanceObj = new GameObject("BuildingNpcController");
        instance = instanceObj.AddComponent<BuildingNpcController>();

        instance.Init(owner, npcCode, spawnLocalPos, spawnLocalRotation);

        return instance;
    }

    public void Init(BuildingBase owner, int npcCode, Vector3 spawnLocalPos, Quaternion spawnLocalRotation)
    {
        _owner = owner;
        _npcCode = npcCode;
        _spawnLocalPos = spawnLocalPos;
        _spawnLocalRotation = spawnLocalRotation;

        transform.parent = owner.transform;
        transform.localPosition = spawnLocalPos;
        transform.localRotation = spawnLocalRotation;

        SpawnNpcRoot();
    }


    public void SpawnNpc()
    {
        if (_npcCode <= 0)
        {
            return;
        }

        // Expects SpawnNpcRoot to have created the actor already; this only queues it and sets its
        // owner again.
        SingletonGameObjectBase<ObjectManager>.Instance.AddSpawnWaitLineImmediately(_NpcActor);

        _NpcActor.SetOwnedBuilding(_owner);
    }

    public void SpawnNpcRoot()
    {
        if (_npcCode <= 0)
        {
            return;
        }


        // The actor is created at most once per controller.
        if (_NpcActor != null)
            return;

        _NpcActor = SingletonGameObjectBase<ObjectManager>.Instance.CreateObject(0, _npcCode, gameObject.transform.position, gameObject.transform.rotation) as VillageNpcBase;

        _NpcActor.SetOwnedBuilding(_owner);
    }


    public void DestroyNpc()
    {
        if (_NpcActor == null)
        {
            return;
        }

        // Actors without a body are left in place and keep their reference.
        if (_NpcActor._IsHaveBody == false)
        {
            return;
        }

        SingletonGameObjectBase<ObjectManager>.Instance.DestroyObject(_NpcActor._UniqueCode);
        // Clearing the reference lets SpawnNpcRoot create a new actor later.
        _NpcActor = null;
    }


    public void SetVisibleNpcActor(bool isActive)
    {
        if (_NpcActor == null)
        {
            return;
        }

        _NpcActor.SetVisible(isActive);
    }
}
