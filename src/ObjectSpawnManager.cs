/*
 * Creates village building objects from serialized entries, then spawns each one's children once
 * its bounds come into the main camera's view. CheckObjectSpawn is a coroutine. SetSpawnObjectList
 * rebuilds the pending dictionary and creates an ObjectBase per building, and then each frame the
 * camera's frustum planes are tested against every pending entry's bounds. A visible entry spawns
 * through CheckSpawnAble and leaves its list, and the coroutine ends when no entries remain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OBTARIX;

[ExecuteInEditMode]    
public class ObjectSpawnManager : MonoBehaviour
{
    [System.Serializable]
    enum enumObjetType
    {
        VillageBuilding,
        VillageLand,
    }

    [SerializeField] private Dictionary<enumObjetType, List<SpawnableObjectBase>> _objectList = new Dictionary<enumObjetType, List<SpawnableObjectBase>>();

    [SerializeField] public SpawnableBuilding[] _buildingList;
    [SerializeField] public SpawnableLand[] _landList;

    public bool ApplyObjectBuilding;

    private void SetSpawnObjectList()
    {
        // Clearing first lets a second run rebuild the table, since Dictionary.Add throws on a key
        // that is already present.
        _objectList.Clear();
        _objectList.Add(enumObjetType.VillageBuilding, new List<SpawnableObjectBase>());

        for (int i = 0; i < _buildingList.Length; i++)
        {   
           _objectList[enumObjetType.VillageBuilding].Add(_buildingList[i]);

           _buildingList[i]._object = SingletonGameObjectBase<ObjectManager>.Instance.CreateObject(0, _buildingList[i]._buildingCode, _buildingList[i]._position, _buildingList[i]._rotation, false, 0);
           _buildingList[i]._object.InitNpcControllerRoot();
        }
    }

    public IEnumerator CheckObjectSpawn()
    {
        // With no building entries the coroutine ends before any object is created.
        if (_buildingList == null || _buildingList.Length <= 0)
            yield break;

        SetSpawnObjectList();

        var objectCount = GetSpawnableObjectCount();
        // An entry whose bounds never enter the view keeps this loop running every frame.
        while (objectCount > 0)
        {

            Plane[] planes = GeometryUtility.CalculateFrustumPlanes(CameraManager.Instance._mainCamera.camera);
            Dictionary<enumObjetType, List<SpawnableObjectBase>>.Enumerator obj_enumerator = _objectList.GetEnumerator();
            while (obj_enumerator.MoveNext())
            {
                List<SpawnableObjectBase> objList = obj_enumerator.Current.Value;
                for (int i = 0; i < objList.Count; i++)
                {
                    // Breaking after the first hit spawns at most one entry per list each frame,
                    // and it leaves the loop before RemoveAt shifts the indices. Three buildings
                    // already in view take three frames.
                    if (objList[i].CheckSpawnAble(planes))
                    {
                        obj_enumerator.Current.Value.RemoveAt(i);
                        break;
                    }
                }
            }

            // Waits one frame so the camera can move before the next test.
            yield return 0;
            objectCount = GetSpawnableObjectCount();
        }
    }

    private int GetSpawnableObjectCount()
    {
        int resultCount = 0;

        Dictionary<enumObjetType, List<SpawnableObjectBase>>.Enumerator obj_enumerator = _objectList.GetEnumerator();
        while (obj_enumerator.MoveNext())
        {
            resultCount += obj_enumerator.Current.Value.Count;
        }

        return resultCount;
    }
}

[System.Serializable]
public class SpawnableObjectBase
{
    [SerializeField] public int _pathKey;
    [SerializeField] public Vector3 _position;
    [SerializeField] public Quaternion _rotation;
    [SerializeField] public Bounds _bounds;

    public virtual void SetObjectData(int pathKey, Vector3 position, Quaternion rotation, Bounds bounds)
    {
        _pathKey = pathKey;
        _position = position;
        _rotation = rotation;
        _bounds = bounds;
    }

    public virtual void Spawn()
    {

    }

    public bool CheckSpawnAble(Plane[] planes)
    {
        if (GeometryUtility.TestPlanesAABB(planes, _bounds))
        {
            Spawn();
            return true;
        }

        return false;
    }   
}


[System.Serializable]
public class SpawnableBuilding : SpawnableObjectBase
{    
    [SerializeField] public int _buildingCode;
    [SerializeField] public ObjectBase _object;

    /// <summary>
    /// Relies on _object having been created by SetSpawnObjectList.
    /// </summary>
    public override void Spawn()
    {
        base.Spawn();

        _object.SpawnChildObject();
    }

    /// <summary>
    /// Has the base method's parameter types but is not an override, so it runs only through a
    /// SpawnableBuilding reference. Here the int is a building code, and the path key is read from
    /// DataTable under prefab_key.
    /// </summary>
    public void SetObjectData(int code, Vector3 position, Quaternion rotation, Bounds bounds)
    {
        _buildingCode = code;
        _pathKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_buildingCode, "prefab_key");
        _position = position;
        _rotation = rotation;
        _bounds = bounds;
    }
}

[System.Serializable]
public class SpawnableLand : SpawnableObjectBase
{
}
