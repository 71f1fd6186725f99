/*
 * Builds a building's mesh from the prefab key stored in the data table for its object code. A key
 * of 0 loads nothing. Any other key is queued as a dynamic stage zone asset. When loading
 * finishes, the callback attaches the prefab under the building, reports completion and unloads
 * the bundle.
 */
using System;
using UnityEngine;

using OBTARIX;

public class BuildingPartsController : ObjectPartsControllerBase
{
    protected BuildingBase _building;

    public BuildingPartsController(BuildingBase building, Action CreatePartsAfterEvent, Action DestroyPartsPrecedEvent)
        : base(CreatePartsAfterEvent, DestroyPartsPrecedEvent)
    {
        _building = building;
    }

    protected override void CreateMeshObject()
    {
        int prefabKey = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(_building._ObjectCode, "prefab_key");

        if(0 == prefabKey)
        {
            return;
        }

        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDynamicStageZoneAsset(prefabKey);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadDynamicStageZoneAssets(() =>
        {
            // If the controller or building is gone when loading finishes, no mesh is made and
            // CompleteCreateMesh is not called, but the bundle is still unloaded.
            if (null != this && null != _building)
            {
                _MeshObject = EquipItem(_building.transform, prefabKey, "AssetBundleNoCache");
                
                if (null != _MeshObject)
                {
                    _MeshObject.transform.Translate(0f, 0f, 0f);
                }
                
                CompleteCreateMesh(true);
            }

            SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.Unload(prefabKey, false);
        });
    }
}
