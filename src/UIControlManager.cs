/*
 * Acts as the singleton hub for screens. On wake it finds EZ GUI's UIManager and the camera named
 * "UICamera", or loads them and parents them under itself. Each frame it sends Escape to InputBack
 * and re-sorts every sort controller. Screens live in a dictionary keyed by name, and entries for
 * destroyed screens are dropped when a lookup hits them. DestroyUIContainer clears a screen from
 * the dictionary, the back-step stack and the HUD list before destroying it. Pushing a screen onto
 * the back-step stack hides the previous top, removing the top shows the new top again, and
 * InputBack gives that top screen priority.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every open screen by name, the back-step stack of full screens (a screen stacked over
/// another hides it until it goes), the back key, the HUD list, the currency bars and the UI
/// camera with EZ GUI's UIManager.
/// </summary>
public class UIControlManager : SingletonGameObjectBase<UIControlManager>
{
    #region member variable

    /// <summary>
    /// Resource keys passed to ResourceManager.LoadResource, used only when the scene has no UI
    /// camera or UIManager.
    /// </summary>
    private const int _uiCameraPathKey = 350000;
    private const int _uiManagerPathKey = 350001;

    public UIManager _uiManager;
    public Camera _uiCamera;

    /// <summary>
    /// Keyed by each container's _name, so there is one entry per name and the newest registration
    /// wins. An entry can point at a destroyed object until GetUIContainerBase prunes it.
    /// </summary>
    private Dictionary<string, UIContainerBase> _uiContainers = new Dictionary<string, UIContainerBase>();
    /// <summary>
    /// Back-step screens, the top one last.
    /// </summary>
    private List<UIContainerBase> _backStepList = new List<UIContainerBase>();
    /// <summary>
    /// Stores names, not references; DestroyUIContainer drops a name, so a recreated HUD screen
    /// must be added again.
    /// </summary>
    private List<string> _visibleHudList = new List<string>();
    private List<IUIProperty> _propertyList = new List<IUIProperty>();
    private Dictionary<UISortType, SortController> _sortControllers = new Dictionary<UISortType, SortController>();
    private List<string> _cullingBundleKeys = new List<string>();
    /// <summary>
    /// The last value given to VisibleHud. AddVisibleHud applies it to newly added HUD screens, and
    /// Cleans and DestroyHud reset it to true.
    /// </summary>
    private bool _isVisibleHUD = true;

    #endregion

    #region member property

    public bool _IsVisibleHUD
    {
        get
        {
            return _isVisibleHUD;
        }
    }

    #endregion

    #region member class

    /// <summary>
    /// Keeps the UIs of one sort type in comparer order and gives each a z from _posZ on.
    /// </summary>
    private class SortController
    {
        public object _owner;
        public float _posZ;
        public IComparer<IUISort> _comparer;
        public List<IUISort> _list = new List<IUISort>();

        public void Sort()
        {
            // Removes nulls and Unity objects that are already destroyed. Such an object still
            // casts to a non-null reference, but it tests false through Unity's bool operator.
            // This means SortPosition never reaches a destroyed UI.
            _list.RemoveAll(delegate(IUISort item) { return item == null || ((item as UnityEngine.Object) != null && !(item as UnityEngine.Object)); });
            _list.Sort(_comparer);
            for (int i = 0; i < _list.Count; i++)
            {
                // Each item gets a z one unit below the one before it. With _posZ 100 and three
                // items, they get 100, 99 and 98 in comparer order.
                _list[i].SortPosition(_posZ - i);
            }
        }
    }

    #endregion

    #region singleton

    protected override void _Awake()
    {
        _uiManager = UIManager.instance;
        // An existing UIManager is reused; one is loaded only when none exists.
        if (_uiManager == null)
        {
            GameObject managerObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_uiManagerPathKey, null, true) as GameObject;
            if (managerObject != null)
            {
                // It is parented under this object, so it is destroyed together with the manager.
                managerObject.transform.parent = transform;
                _uiManager = managerObject.GetComponent<UIManager>();
            }
        }

        foreach (Camera camera in Camera.allCameras)
        {
            // Matched by name, and the first camera with that name wins.
            if (camera.name == "UICamera")
            {
                _uiCamera = camera;
                break;
            }
        }

        if (_uiCamera == null)
        {
            GameObject cameraObject = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(_uiCameraPathKey, null, true) as GameObject;
            if (cameraObject != null)
            {
                // It is renamed so that a later search by name finds it.
                cameraObject.name = "UICamera";
                cameraObject.transform.parent = transform;
                _uiCamera = cameraObject.GetComponent<Camera>();
            }
        }
    }

    public void DoNothing()
    {
    }

    void Update()
    {
        // Unity also reports the Android back button as Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            InputBack();
        }

        // Sorting runs every frame, so a UI added with AddSortUI takes its position on the next
        // frame.
        foreach (SortController controller in _sortControllers.Values)
        {
            controller.Sort();
        }
    }

    #endregion

    #region containers

    public void AddUIContainer(UIContainerBase container)
    {
        if (container == null)
        {
            return;
        }

        UIContainerBase old;
        // A different live container under the same name is replaced with a warning. The older one
        // stays alive but can no longer be found by name. Registering the same container again is
        // silent.
        if (_uiContainers.TryGetValue(container._name, out old) && old != null && old != container)
        {
            Debug.LogWarning("UIControlManager: " + container._name + " is registered twice; the newer one replaces it");
        }
        _uiContainers[container._name] = container;
    }

    public void RemoveUIContainer(UIContainerBase container)
    {
        if (container == null)
        {
            return;
        }

        UIContainerBase registered;
        // The entry is removed only when it is this exact container, so a stale copy being torn
        // down never unregisters a newer screen with the same name.
        if (_uiContainers.TryGetValue(container._name, out registered) && registered == container)
        {
            _uiContainers.Remove(container._name);
        }
    }

    /// <summary>
    /// Drops a container that Unity destroyed without DestroyUIContainer (e.g. on a level load).
    /// </summary>
    public static void RemoveDestroyedContainer(UIContainerBase container)
    {
        // Uses FindObjectOfType and returns when nothing is found, so it does nothing while no
        // manager is in the scene.
        UIControlManager manager = FindObjectOfType(typeof(UIControlManager)) as UIControlManager;
        if (manager == null)
        {
            return;
        }

        manager.RemoveUIContainer(container);
        // Removing it from the back-step stack also shows the screen below again if this one was
        // on top.
        manager.RemoveBackStep(container);
    }

    public bool IsExistUIContainer(string containerName)
    {
        return GetUIContainerBase(containerName) != null;
    }

    public UIContainerBase GetUIContainerBase(string containerName)
    {
        if (string.IsNullOrEmpty(containerName))
        {
            return null;
        }

        UIContainerBase container;
        if (!_uiContainers.TryGetValue(containerName, out container))
        {
            return null;
        }

        // Unity's == null is also true for destroyed objects. Pruning them here makes
        // IsExistUIContainer false for a screen destroyed outside DestroyUIContainer.
        if (container == null)
        {
            _uiContainers.Remove(containerName);
            return null;
        }
        return container;
    }

    public T GetUIContainer<T>(string containerName) where T : UIContainerBase
    {
        return GetUIContainerBase(containerName) as T;
    }

    /// <summary>
    /// Creates T under its type name from the container prefab named after it.
    /// </summary>
    public T AddUI<T>() where T : UIContainerBase
    {
        // The name is the bare type name; for UIEquipEvolve it gives "UIEquipEvolve", the same as
        // that class's GetDefaultName.
        return UIContainerBase.Create<T>(typeof(T).Name);
    }

    public void RefreshUIContainer(string containerName)
    {
        UIContainerBase container = GetUIContainerBase(containerName);
        if (container != null)
        {
            container.Refresh();
        }
    }

    public void CloseUIContainer(string containerName)
    {
        UIContainerBase container = GetUIContainerBase(containerName);
        if (container != null)
        {
            container.Close();
        }
    }

    /// <summary>
    /// Unregisters and destroys the named screen; a back-step screen hands the top back to the one
    /// below it. complete runs afterwards.
    /// </summary>
    public void DestroyUIContainer(string containerName, Action complete = null)
    {
        UIContainerBase container = GetUIContainerBase(containerName);
        if (container != null)
        {
            // The screen leaves the dictionary, the back-step stack and the HUD list before
            // DestroyContainer runs, so the manager holds no reference to it afterwards.
            _uiContainers.Remove(containerName);
            RemoveBackStep(container);
            _visibleHudList.Remove(containerName);
            container.DestroyContainer();
        }

        // complete runs even when no screen had that name.
        if (complete != null)
        {
            complete();
        }
    }

    /// <summary>
    /// Destroys every screen except the ones created to outlive a scene.
    /// </summary>
    public void Cleans()
    {
        // The keys are copied because DestroyUIContainer removes entries during the loop;
        // enumerating the dictionary itself would throw.
        List<string> names = new List<string>(_uiContainers.Keys);
        for (int i = 0; i < names.Count; i++)
        {
            UIContainerBase container = GetUIContainerBase(names[i]);
            if (container != null && container._UIConainerInfo._IsDontDestroy)
            {
                // Screens marked _IsDontDestroy stay registered. They still lose their back-step
                // and HUD entries, because both lists are cleared below.
                continue;
            }
            DestroyUIContainer(names[i]);
        }

        _backStepList.Clear();
        _visibleHudList.Clear();
        _propertyList.Clear();
        // Once the controllers are cleared, AddSortUI ignores every sort type until
        // AddSortController registers it again.
        _sortControllers.Clear();
        _isVisibleHUD = true;
    }

    public void OnAppPause(bool isPause)
    {
        if (isPause)
        {
            // Property bars are refreshed only on resume (isPause false), not when pausing.
            return;
        }

        RefreshPropertyList();
    }

    #endregion

    #region back step

    public void AddBackStepUI(UIContainerBase container)
    {
        // A null screen or one already on the stack is ignored, so each screen appears on the
        // stack at most once.
        if (container == null || _backStepList.Contains(container))
        {
            return;
        }

        if (_backStepList.Count > 0)
        {
            // The old top is hidden before the new screen goes on: with stack [A], adding B hides
            // A and leaves [A, B].
            _backStepList[_backStepList.Count - 1].ActiveBackStepUI(false);
        }
        _backStepList.Add(container);
    }

    /// <summary>
    /// Takes the named screen off the back-step stack; if it was on top, the one below shows
    /// again. Returns whether it was on the stack.
    /// </summary>
    public bool RemoveBackStepUI(string containerName)
    {
        // The search runs from the top down, so if two entries share a name, the upper one is
        // removed.
        for (int i = _backStepList.Count - 1; i >= 0; i--)
        {
            if (_backStepList[i] != null && _backStepList[i]._name == containerName)
            {
                RemoveBackStep(_backStepList[i]);
                return true;
            }
        }
        return false;
    }

    private void RemoveBackStep(UIContainerBase container)
    {
        int index = _backStepList.IndexOf(container);
        if (index < 0)
        {
            return;
        }

        bool wasTop = index == _backStepList.Count - 1;
        _backStepList.RemoveAt(index);
        // Destroyed entries are purged after the removal, so the screen shown next is a live one.
        _backStepList.RemoveAll(delegate(UIContainerBase item) { return item == null; });

        // Only removing the top shows anything again. With [A, B, C], removing C shows B. Removing
        // B instead leaves C on top and A still hidden.
        if (wasTop && _backStepList.Count > 0)
        {
            _backStepList[_backStepList.Count - 1].ActiveBackStepUI(true);
        }
    }

    public bool IsExistBackStepUI(string containerName)
    {
        for (int i = 0; i < _backStepList.Count; i++)
        {
            if (_backStepList[i] != null && _backStepList[i]._name == containerName)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsShowBackStepUI()
    {
        // Destroyed entries are purged first, so the count reflects live screens and InputBack can
        // read the last entry safely.
        _backStepList.RemoveAll(delegate(UIContainerBase item) { return item == null; });
        return _backStepList.Count > 0;
    }

    /// <summary>
    /// Back key: the top back-step screen gets it if it takes back input; otherwise the last
    /// registered open screen that takes it.
    /// </summary>
    public void InputBack()
    {
        if (IsShowBackStepUI())
        {
            UIContainerBase top = _backStepList[_backStepList.Count - 1];
            // If the top screen does not take back input, the key is swallowed and no screen below
            // it gets the key.
            if (top._IsActivatedInputBack)
            {
                top.OnInputBack();
            }
            return;
        }

        UIContainerBase target = null;
        // Only screens that are active in the hierarchy and take back input count. The target is
        // the last match the dictionary enumeration yields.
        foreach (UIContainerBase container in _uiContainers.Values)
        {
            if (container != null && container._IsActivatedInputBack && container.gameObject.activeInHierarchy)
            {
                target = container;
            }
        }

        if (target != null)
        {
            target.OnInputBack();
        }
    }

    #endregion

    #region hud

    public void AddVisibleHud(string containerName)
    {
        // The name is kept once. A screen that already exists takes the current HUD visibility at
        // once; one not yet created gets it on the next VisibleHud call.
        if (!_visibleHudList.Contains(containerName))
        {
            _visibleHudList.Add(containerName);
        }

        UIContainerBase container = GetUIContainerBase(containerName);
        if (container != null)
        {
            container.IsVisible = _isVisibleHUD;
        }
    }

    public void RemoveVisibleHud(string containerName)
    {
        // Only drops the name; the screen's current visibility is left as it is.
        _visibleHudList.Remove(containerName);
    }

    /// <summary>
    /// Shows or hides every HUD screen registered with AddVisibleHud.
    /// </summary>
    public void VisibleHud(bool isVisible)
    {
        _isVisibleHUD = isVisible;
        for (int i = 0; i < _visibleHudList.Count; i++)
        {
            UIContainerBase container = GetUIContainerBase(_visibleHudList[i]);
            if (container != null)
            {
                container.IsVisible = isVisible;
            }
        }
    }

    public void DestroyHud()
    {
        // A copy is needed because DestroyUIContainer removes names from _visibleHudList during
        // the loop.
        List<string> names = new List<string>(_visibleHudList);
        for (int i = 0; i < names.Count; i++)
        {
            DestroyUIContainer(names[i]);
        }
        _visibleHudList.Clear();
        _isVisibleHUD = true;
    }

    public void HideChatting()
    {
        List<string> names = new List<string>(_uiContainers.Keys);
        for (int i = 0; i < names.Count; i++)
        {
            UIContainerBase container = GetUIContainerBase(names[i]);
            // The chat windows are the screens that take key focus.
            if (container is IKeyFocusable)
            {
                // These screens are only hidden; they stay registered.
                container.IsVisible = false;
            }
        }
    }

    public void SetCullingMask(List<string> bundleKeys)
    {
        // The list is copied, so later changes to the caller's list do not reach it.
        _cullingBundleKeys = new List<string>(bundleKeys);
    }

    #endregion

    #region property bars

    public void AddPropertyList(IUIProperty property)
    {
        // Null and duplicate bars are ignored.
        if (property != null && !_propertyList.Contains(property))
        {
            _propertyList.Add(property);
        }
    }

    public void RemovePropertyList(IUIProperty property)
    {
        _propertyList.Remove(property);
    }

    public void RefreshPropertyList()
    {
        // Uses the same filter as SortController.Sort, so destroyed bars are dropped before they
        // are refreshed.
        _propertyList.RemoveAll(delegate(IUIProperty item) { return item == null || ((item as UnityEngine.Object) != null && !(item as UnityEngine.Object)); });
        for (int i = 0; i < _propertyList.Count; i++)
        {
            _propertyList[i].IRefreshProperty();
        }
    }

    public void PropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin = false, bool playSyncCoin = false)
    {
        for (int i = 0; i < _propertyList.Count; i++)
        {
            _propertyList[i].PlayPropertyAnim(playGem, playGold, playCoin, playStamina, playPowder, playPremiumPowder, playAsyncLeagueCoin, playSyncCoin);
        }
    }

    #endregion

    #region sort

    public bool IsExistUISortContainer(UISortType sortType)
    {
        return _sortControllers.ContainsKey(sortType);
    }

    public void AddSortController(UISortType sortType, object owner, float posZ, IComparer<IUISort> comparer)
    {
        // Replaces any controller already set for this sort type, together with its list of UIs.
        SortController controller = new SortController();
        controller._owner = owner;
        controller._posZ = posZ;
        controller._comparer = comparer;
        _sortControllers[sortType] = controller;
    }

    public void AddSortUI(UISortType sortType, IUISort sortUI)
    {
        SortController controller;
        // Ignored when no controller exists for the type; a UI already in the list is not added
        // twice.
        if (_sortControllers.TryGetValue(sortType, out controller) && !controller._list.Contains(sortUI))
        {
            controller._list.Add(sortUI);
        }
    }

    public void RemoveSortUI(UISortType sortType, IUISort sortUI)
    {
        SortController controller;
        if (_sortControllers.TryGetValue(sortType, out controller))
        {
            controller._list.Remove(sortUI);
        }
    }

    #endregion

    #region coordinate

    /// <summary>
    /// Turns a world position into the UI camera's coordinates (origin at the screen centre, one
    /// unit per pixel), in front of the given layer.
    /// </summary>
    public static Vector3 PositionToUICoordinate(Vector3 worldPosition, UIConstants.UILayer layer)
    {
        Camera mainCamera = Camera.main;
        // Without a main camera, the given position is taken as already being in screen space.
        Vector3 screenPosition = mainCamera != null ? mainCamera.WorldToScreenPoint(worldPosition) : worldPosition;
        // The origin moves to the screen centre: on a 1280 by 720 screen, the screen point (640,
        // 360) becomes (0, 0). z is the layer's numeric value negated.
        return new Vector3(screenPosition.x - Screen.width * 0.5f, screenPosition.y - Screen.height * 0.5f, -(float)layer);
    }

    #endregion
}
