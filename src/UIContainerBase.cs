using System;
using UnityEngine;

/// <summary>
/// Base of every screen and popup: Create loads the screen's prefab by path key, adds the screen
/// script to it and registers it with UIControlManager under its name. Awake finds the children
/// (SetChild) before the screen's own _Awake runs; Open/Close run OpenProccess/CloseProccess.
/// </summary>
public abstract class UIContainerBase : UIContainerRoot
{
    #region member variable

    /// <summary>
    /// Layout the prefabs were made for; the UI is scaled by the screen height over this height.
    /// </summary>
    protected static float _standardScreenWidth = 1280f;
    protected static float _standardScreenHeight = 720f;

    /// <summary>
    /// Name handed from Create to Awake, which runs inside AddComponent before Create can set it.
    /// </summary>
    private static string _creatingName;

    /// <summary>
    /// Whether the back key reaches this screen's OnInputBack; set by SetActivatedInputBack.
    /// </summary>
    public bool _IsActivatedInputBack = false;

    private UIContainerInfo _uiContainerInfo = new UIContainerInfo();

    #endregion

    #region member property

    public UIContainerInfo _UIConainerInfo
    {
        get
        {
            return _uiContainerInfo;
        }
    }

    protected static float _resizingRetio
    {
        get
        {
            return SingletonGameObjectBase<ClientInfo>.Instance._ScreenHeight / _standardScreenHeight;
        }
    }

    #endregion

    #region member class

    public class UIContainerInfo
    {
        public UIConstants.UILayer _UILayer = UIConstants.UILayer.Win1;
        public int _PathKey;
        public bool _IsDontDestroy;
    }

    #endregion

    #region create

    /// <summary>
    /// Builds the screen from the prefab of pathKey (a plain object when the key has no prefab),
    /// adds T to it and registers it under containerName.
    /// </summary>
    public static T Create<T>(string containerName, int pathKey, bool isDontDestroy = false, string tag = null) where T : UIContainerBase
    {
        // Set before the prefab is built: a prefab that carries T runs Awake while it is built.
        _creatingName = containerName;
        T container;
        try
        {
            GameObject go = null;
            if (pathKey != 0)
            {
                SingletonGameObjectBase<OBTARIX.AssetBundleManager>.Instance.LoadUIAssetBundle(pathKey);
                go = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, tag, true) as GameObject;
                if (go == null)
                {
                    Debug.LogError("UIContainerBase.Create: prefab " + pathKey + " of " + containerName + " did not load");
                    return null;
                }
            }
            else
            {
                go = new GameObject();
            }

            go.name = containerName;
            go.transform.parent = SingletonGameObjectBase<UIControlManager>.Instance.transform;

            container = go.GetComponent<T>();
            if (container == null)
            {
                container = go.AddComponent<T>();
            }
        }
        finally
        {
            _creatingName = null;
        }

        container._UIConainerInfo._PathKey = pathKey;
        container._UIConainerInfo._IsDontDestroy = isDontDestroy;
        return container;
    }

    /// <summary>
    /// Builds the screen from the container prefab named after T (UI/Prefabs/Container/T).
    /// </summary>
    public static T Create<T>(string containerName) where T : UIContainerBase
    {
        int pathKey = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey("UI/Prefabs/Container/" + typeof(T).Name);
        return Create<T>(containerName, pathKey);
    }

    /// <summary>
    /// Builds the screen from the container prefab named after T and puts it at depth: the larger
    /// the depth, the nearer the camera.
    /// </summary>
    public static T Create<T>(string containerName, UIConstants.DepthType depth, bool isDontDestroy = false) where T : UIContainerBase
    {
        int pathKey = SingletonGameObjectBase<ResourcePathManager>.Instance.FindKey("UI/Prefabs/Container/" + typeof(T).Name);
        T container = Create<T>(containerName, pathKey, isDontDestroy);
        if (container != null)
        {
            Vector3 position = container.transform.localPosition;
            container.transform.localPosition = new Vector3(position.x, position.y, -(float)depth);
        }
        return container;
    }

    public static T Create<T>(string containerName, UIConstants.UI_DEPTH_LEVEL level) where T : UIContainerBase
    {
        return Create<T>(containerName, (UIConstants.DepthType)level);
    }

    #endregion

    #region unity

    void Awake()
    {
        InitContainer();
    }

    private void InitContainer()
    {
        if (!string.IsNullOrEmpty(_creatingName))
        {
            _name = _creatingName;
        }
        else if (string.IsNullOrEmpty(_name))
        {
            _name = GetType().Name;
        }
        name = _name;

        SingletonGameObjectBase<UIControlManager>.Instance.AddUIContainer(this);

        SetActivatedInputBack();
        SetChild();
        _Awake();
    }

    void Start()
    {
        _Start();
    }

    void OnDestroy()
    {
        UIControlManager.RemoveDestroyedContainer(this);
    }

    #endregion

    #region virtual

    protected virtual void _Awake()
    {
    }

    protected virtual void _Start()
    {
    }

    /// <summary>
    /// Finds the prefab's children; runs in Awake before _Awake.
    /// </summary>
    protected virtual void SetChild()
    {
    }

    protected virtual void SetActivatedInputBack()
    {
    }

    /// <summary>
    /// Back key: closes the screen unless the screen says otherwise.
    /// </summary>
    public virtual void OnInputBack()
    {
        Close();
    }

    /// <summary>
    /// Per-frame work a screen does on its own; nothing here.
    /// </summary>
    public virtual void HandleUpdate()
    {
    }

    public override void Open()
    {
        base.Open();
        OpenProccess();
    }

    public override void Close()
    {
        _isOpened = false;
        CloseProccess();
    }

    protected virtual void OpenProccess()
    {
    }

    protected virtual void CloseProccess()
    {
        gameObject.SetActive(false);
    }

    public override void DestroyContainer()
    {
        DestroyContainerProccess();
        base.DestroyContainer();
    }

    protected virtual void DestroyContainerProccess()
    {
    }

    /// <summary>
    /// The back-step stack calls this with false when a screen is stacked over this one and with
    /// true when this one is on top again.
    /// </summary>
    protected virtual void OnActiveBackStepUI(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void ActiveBackStepUI(bool isActive)
    {
        OnActiveBackStepUI(isActive);
    }

    #endregion

    #region public

    /// <summary>
    /// Puts this screen on the back-step stack: the screen below it is hidden until this one goes.
    /// </summary>
    protected void BackStepUI()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.AddBackStepUI(this);
    }

    #endregion
}
