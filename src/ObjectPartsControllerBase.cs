/*
 * Owns the mesh GameObject of an object and the steps around its creation and removal.
 * SetMeshObject destroys any old mesh and calls the virtual CreateMeshObject; a subclass builds
 * the mesh and then calls CompleteCreateMesh, which applies hidden visibility, runs the
 * after-creation callback and adjusts materials for quality, shadow colour and toon shading.
 * DestroyMeshObject runs the before-destroy callback and then the virtual DetachParts. Static
 * EquipItem and EquipItemCode helpers load a prefab by resource key, or by item code through the
 * data table's prefab_key, and attach it under a bone found by name. TryShowBuffEffect loads a
 * particle that follows the mesh's Bip001 bone.
 */
using UnityEngine;
using System;

public class ObjectPartsControllerBase
{
    /// <summary>
    /// Bone names that can be passed as parentName to EquipItem and EquipItemCode.
    /// </summary>
    public const string _HeadPartsName = "Bip001 Head";
    public const string _RitghtWeaponPartsName = "weapon_r";
    public const string _LeftWeaponPartsName = "weapon_l";

    public GameObject _MeshObject { get; protected set; }
    public bool _IsVisible { get; protected set; }
    protected System.Action _DestroyPartsPrecedEvent;
    protected System.Action _SetPartsAfterEvent;
    /// <summary>
    /// False from SetMeshObject until CompleteCreateMesh runs with a non-null mesh.
    /// </summary>
    public bool _IsCompleteCreateMesh = false;
    /// <summary>
    /// Lets only one buff-effect load be pending at a time; it is cleared in the load callback.
    /// </summary>
    protected bool _isShowBuffEcffect = false;

    // 새로 제작한 어뎁터 구조로 리소스에 접근하는지 여부
    protected bool _isLoadAssetbundle = false;

    protected string _layerName = string.Empty;

    /// <summary>
    /// The first callback runs at the end of mesh completion and the second before a mesh is
    /// destroyed; either may be null. Objects start visible.
    /// </summary>
    protected ObjectPartsControllerBase(System.Action CreatePartsAfterEvent, System.Action DestroyPartsPrecedEvent)
    {
        this._IsVisible = true;
        _SetPartsAfterEvent = CreatePartsAfterEvent;
        _DestroyPartsPrecedEvent = DestroyPartsPrecedEvent;
    }

    /// <summary>
    /// Empty hooks for subclasses; the base class ignores costume data.
    /// </summary>
    public virtual void SetCostumeList(CostumeItemBase[] list) { }

    public virtual void SetCostumeVisibleList(Constants.EquipmentParts part, int visible) { }
    public virtual void SetCostumeVisibleList(int[] list) { }

    /// <summary>
    /// Destroy runs before create, so the previous mesh's before-destroy callback fires before the
    /// new mesh is requested.
    /// </summary>
    public void SetMeshObject()
    {
        _IsCompleteCreateMesh = false;

        DestroyMeshObject();
        CreateMeshObject();

        // 어쨌든 다 상관없이 로드 한 상태로 해두자.
        SetLoadAsssetbundle(false);
    }

    public void SetLoadAsssetbundle(bool isLoadAssetbundle)
    {
        _isLoadAssetbundle = isLoadAssetbundle;
    }

    public void SetLayerName(string layerName)
    {
        _layerName = layerName;
    }

    public void SetLayer(int layer)
    {
        if (_MeshObject != null)
            SetLayer(_MeshObject.transform, layer);
    }

    public void SetLayer(Transform target, int layer)
    {
        if (target != null)
            GameUtil.SetTransformChildrenLayer(target, layer);
    }

    protected virtual void CreateMeshObject() { }

    /// <summary>
    /// Returns without marking completion when no mesh exists. Passing bResetColor as false keeps
    /// the materials' current colours.
    /// </summary>
    protected void CompleteCreateMesh(bool bResetColor = true)
    {
        if (_MeshObject == null)
            return;

        _IsCompleteCreateMesh = true;

        // Only hiding needs to be applied here, because a visible mesh stays active as created.
        // SetVisible records the wanted state even before a mesh exists.
        if (_IsVisible == false)
            _MeshObject.SetActive(_IsVisible);

        // Runs before the material passes below, so the callback sees the mesh with its unmodified
        // materials.
        if (_SetPartsAfterEvent != null)
            _SetPartsAfterEvent();

        var qualityType = SingletonBase<GameInfo>.Instance._QualityType;
        switch (qualityType)
        {
            // On low quality, materials with a _ToonShade property get the unlit texture shader,
            // and other materials are left alone. Reading renderer.material gives each renderer
            // its own material instance, so these changes don't reach the shared asset.
            case QualityType.Low:
                {
                    var shader = Shader.Find("BRARANO/Unlit/Texture");
                    var renders = _MeshObject.GetComponentsInChildren<Renderer>(true);
                    for (var i = 0; i < renders.Length; i++)
                    {

                        if (renders[i].material == null)
                            continue;

                        if (renders[i].material.HasProperty("_ToonShade") == false)
                            continue;

                        renders[i].material.shader = shader;
                    }
                }
                break;

            default:
                {
                }
                break;
        }


        //캐릭터 그림자에 영향받지 않게 하기위해서 color를 black으로 초기화
        if (bResetColor == true)
        {
            // Sets _Color to black on every material that has it, skipping renderers that belong
            // to particle systems so their colours are left unchanged.
            var renders = _MeshObject.GetComponentsInChildren<Renderer>(true);
            for (var i = 0; i < renders.Length; i++)
            {
                if (renders[i].material == null)
                    continue;

                if (renders[i].material.HasProperty("_Color") == false)
                    continue;

                if (renders[i].GetComponent<ParticleSystem>() != null)
                    continue;

                renders[i].material.color = new Color(0f, 0f, 0f);
            }

        }

        //ToonShader 사용일때만 공통 ToonCube 셋팅
        if (SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap != null)
        {
            // Applies the shared toon cube map to every material with _ToonShade; the whole pass
            // is skipped when the resource manager has no cube map loaded.
            var renders = _MeshObject.GetComponentsInChildren<Renderer>(true);
            for (var i = 0; i < renders.Length; i++)
            {
                if (renders[i].material == null)
                    continue;

                if (renders[i].material.HasProperty("_ToonShade") == false)
                    continue;

                renders[i].material.SetTexture("_ToonShade", SingletonGameObjectBase<ResourceManager>.Instance._ToonCubeMap);
            }

        }
    }

    /// <summary>
    /// Does nothing when there is no mesh; otherwise the before-destroy callback runs while the
    /// mesh still exists, then DetachParts, then the reference is cleared.
    /// </summary>
    public virtual void DestroyMeshObject()
    {
        if (_MeshObject == null)
            return;

        if (_DestroyPartsPrecedEvent != null)
            _DestroyPartsPrecedEvent();

        DetachParts();

        _MeshObject = null;
    }

    /// <summary>
    /// By default destroys the whole mesh through the resource manager; subclasses can override it
    /// to remove the mesh differently.
    /// </summary>
    protected virtual void DetachParts()
    {
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_MeshObject);
    }

    public GameObject EquipItem(string parentName, int resourcePathKey, string tag = null)
    {
        if (_MeshObject == null)
        {
            Debug.LogError("_MeshObject is null");
            return null;
        }

        return EquipItem(_MeshObject.transform, parentName, resourcePathKey, tag);
    }

    /// <summary>
    /// Finds the bone by name under root and passes it to the parent-based overload; when no bone
    /// is found, AttachTransform there gives a null result.
    /// </summary>
    public static GameObject EquipItem(Transform root, string parentName, int resourcePathKey, string tag = null)
    {
        return EquipItem(GameUtil.FindTransformByName(root, parentName), resourcePathKey, tag);
    }

    public static GameObject EquipItem(Transform root, string parentName, Transform newTrans)
    {
        var parentBone = GameUtil.FindTransformByName(root, parentName);

        return AttachTransform(parentBone, newTrans);
    }

    /// <summary>
    /// A key of 0 means there is nothing to equip. A loaded resource that is not a GameObject gives
    /// null.
    /// </summary>
    public static GameObject EquipItem(Transform parent, int resourcePathKey, string tag = null)
    {
        if (resourcePathKey == 0)
            return null;

        var prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(resourcePathKey, tag, true) as GameObject;
        if (prefab == null)
            return null;

        // Strips the clone suffix, so "Sword(Clone)" becomes "Sword"; a name that starts with the
        // suffix (position 0) is left unchanged.
        var strPos = prefab.name.IndexOf("(Clone)");
        if (strPos > 0)
            prefab.name = prefab.name.Substring(0, strPos);

        return AttachTransform(parent, prefab.transform);
    }

    public GameObject EquipItemCode(string parentName, int itemCode, string tag = null)
    {
        if (_MeshObject == null)
        {
            Debug.LogError("_MeshObject is null");
            return null;
        }

        return EquipItemCode(_MeshObject.transform, parentName, itemCode, tag);
    }

    public static GameObject EquipItemCode(Transform root, string parentName, int itemCode, string tag = null)
    {
        return EquipItemCode(GameUtil.FindTransformByName(root, parentName), itemCode, tag);
    }

    /// <summary>
    /// Item codes of zero or below return null; otherwise the item's prefab_key is read from the
    /// data table and passed to EquipItem, where a key of 0 also gives null.
    /// </summary>
    public static GameObject EquipItemCode(Transform parent, int itemCode, string tag = null)
    {
        if (itemCode <= 0)
            return null;

        var pathKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(itemCode, "prefab_key");
        return EquipItem(parent, pathKey, tag);
    }

    /// <summary>
    /// Takes the object's world position and world rotation and, after reparenting, assigns them as
    /// local position and rotation, so the authored placement becomes an offset from the bone; for
    /// example, a prefab at world origin with no rotation lands exactly on the bone. Local scale is
    /// kept.
    /// </summary>
    public static GameObject AttachTransform(Transform parentBone, Transform newBone)
    {
        if (parentBone == null)
            return null;

        if (newBone == null)
            return null;

        var localPosition = newBone.transform.position;
        var localScale = newBone.localScale;
        var localRotation = newBone.rotation;

        newBone.parent = parentBone;
        newBone.localPosition = localPosition;
        newBone.localScale = localScale;
        newBone.localRotation = localRotation;

        return newBone.gameObject;
    }

    /// <summary>
    /// Repeated calls with the same value do nothing; the flag is stored even without a mesh so
    /// that CompleteCreateMesh can apply it later.
    /// </summary>
    public void SetVisible(bool isVisible)
    {
        if (_IsVisible == isVisible)
            return;

        _IsVisible = isVisible;

        if (_MeshObject == null)
            return;

        _MeshObject.SetActive(isVisible);
    }

    public virtual void HandleUpdate() { }

    public void TryShowBuffEffect()
    {
        if (_isShowBuffEcffect)
            return;

        _isShowBuffEcffect = true;

        ShowBuffEffect();
    }

    protected void ShowBuffEffect()
    {
        if (_MeshObject == null) return;

        // The callback runs once loading finishes and clears the pending flag first, so a later
        // request is allowed even when no effect gets created.
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddPlayerAsset(550109);
        SingletonGameObjectBase<OBTARIX.Assets>.Instance.LoadPlayerAssets(
            () =>
            {
                _isShowBuffEcffect = false;
                if (_MeshObject == null)
                    return;
                 // Looked up when the load completes; if the mesh has no Bip001
                 // bone, traceBone is null and no effect is created.
                 var traceBone = GameUtil.FindTransformByName(_MeshObject.transform, "Bip001");
                 if (traceBone == null)
                     return;
                // Spawned just below the bone but parented to the ParticleManager, not to the
                // bone; the TraceObject offset set below keeps it following the bone.
                var particle = SingletonGameObjectBase<ParticleManager>.Instance.CreateParticle(550109, "AssetBundleCacheAutoDelete", traceBone.transform.position + new Vector3(0, -0.005f, 0), Quaternion.identity);
                particle.transform.parent =  SingletonGameObjectBase<ParticleManager>.Instance.gameObject.transform;

                // Reuses an existing TraceObject on the particle root or adds one, then stores the
                // bone and the current position difference as its offset.
                var traceObject = particle._RootObject.GetComponent<TraceObject>();
                if (traceObject == null)
                    traceObject = particle._RootObject.AddComponent<TraceObject>();

                if (traceObject != null)
                    traceObject.SetOffset(traceBone,  particle.transform.position - traceBone.position);
            });
    }
}
