/*
 * Base component for entries in a UIScrollList. Create and Insert build a bare GameObject, attach
 * the derived component, size an outer-edge sprite, and then add the object to the end of the list
 * or at an index. Children made through CreateChildren or AddChildren are registered with the
 * item's UIListItemContainer recursively. Derived classes supply EnableChildObject and
 * ReleaseChildObject, which run when the item is enabled inside a list or deactivated.
 * SyncOuterEdgeByClippedRect refits the edge sprite to the bounds the container measures.
 */
using UnityEngine;

public class UILItemRoot : UIContainerRoot
{
    #region member variable

    // sub object
    protected UIListItemContainer _listItemContainer;
    public SimpleSprite _uiImgOuterEdge;

    // field
    protected float _outerEdgeWidth;
    protected float _outerEdgeHeight;

    #endregion

    #region member property

    #region ListItemContainer accessing
    public UIListItemContainer _ListItemContainer
    {
        get
        {
            return _listItemContainer;
        }
    }
    #endregion

    public float OuterEdgeHeight
    {
        get
        {
            return _outerEdgeHeight;
        }
    }

    #endregion

    #region member class


	#endregion

    #region member method

    #region create & setup & destroy

    protected static T Create<T>(string containerName, UIScrollList targetScroll, float width, float height) where T : UILItemRoot
    {
        if (targetScroll == null)
            return null;

        GameObject newObject = new GameObject();
        // Unity runs Awake inside AddComponent on this new, active object, so _listItemContainer
        // already exists before the lines below.
        T uiContainer = newObject.AddComponent<T>();

        uiContainer._name = containerName;
        uiContainer.SetOuterEdge(width, height);

        targetScroll.AddItem(newObject);

        return uiContainer;
    }

    protected static T Insert<T>(string containerName, UIScrollList targetScroll, float width, float height, int index) where T : UILItemRoot
    {
        if (targetScroll == null)
            return null;

        GameObject newObject = new GameObject();
        T uiContainer = newObject.gameObject.AddComponent<T>();

        uiContainer._name = containerName;
        uiContainer.SetOuterEdge(width, height);

        // InsertItem takes the list-object interface, so it is fetched from whichever component on
        // the new object implements it.
        IUIListObject targetList = newObject.GetComponent(typeof(IUIListObject)) as IUIListObject;
        targetScroll.InsertItem(targetList, index);

        return uiContainer;
    }

    private void SetOuterEdge(float width, float height)
    {
        _outerEdgeWidth = width;
        _outerEdgeHeight = height;

        // The sprite is built only on the first call; later calls just resize it. If the material
        // fails to load, the sprite component stays without Setup, while the sizes are still
        // recorded.
        if(_uiImgOuterEdge == null)
        {
            GameObject new_obj = new GameObject("UIImgOuterEdge");
            new_obj.transform.parent = transform;
            new_obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            new_obj.transform.localScale = Vector3.one;

            _uiImgOuterEdge = new_obj.AddComponent<SimpleSprite>();

            Material matButton = (ResourceManager.Instance.LoadResource(99998, null, false) as Material);
            if (matButton == null)
                return;

            _uiImgOuterEdge.Setup(width, height, new Vector2(0f, 4f), new Vector2(4f, 4f), matButton);
        }
        else
        {
            _uiImgOuterEdge.SetSize(width, height);
        }
    }

    public void SetOuterEdgeAnchor(SpriteRoot.ANCHOR_METHOD anchor)
    {
        if (_uiImgOuterEdge != null)
        {
            _uiImgOuterEdge.SetAnchor(anchor);
        }
    }

    #endregion

    #region UI Manage & Create & set up

    void Awake()
    {
        //set container name as object type name if the container's name is null
        if (string.IsNullOrEmpty(_name))
            _name = GetType().Name;
        name = _name;

        //create itemcontainer
        _listItemContainer = gameObject.AddComponent<UIListItemContainer>();

        // Derived classes hook in through _Awake, _OnEnable, _OnDisable, _Start and _Upate,
        // because the Unity message methods here are not virtual.
        _Awake();
    }

    protected virtual void _Awake()
    {
    }

    protected void OnEnable()
    {
        // Child objects are enabled only once the item belongs to a scroll list. The base
        // EnableChildObject only logs an error, so any item that can be enabled in a list needs
        // its own override.
        if (_listItemContainer.GetScrollList() != null)
        {
            EnableChildObject();
        }

        _OnEnable();
    }

    protected virtual void _OnEnable()
    { 
    }

    protected virtual void EnableChildObject()
    {
        Debug.LogError("this method must ovrride");
    }

    protected void OnDisable()
    {
        // OnDisable also fires when only a parent is deactivated. While this object's own active
        // flag is still true, the children are kept and _OnDisable is skipped, so release happens
        // only when this object itself is deactivated.
        if(gameObject.activeSelf == true)
        {
            return;
        }

        ReleaseChildObject();

        _OnDisable();
    }

    protected virtual void _OnDisable()
    {
    }

    protected virtual void ReleaseChildObject()
    {
        Debug.LogError("this method must ovrride");
    }

    /// <summary>
    /// Both CreateChildren overloads return null without registering anything when creation fails.
    /// </summary>
    public T CreateChildren<T>(Transform parentTransform, int pathKey, string childName, Vector3 position) where T : Component
    {
        T component = UIContainerRoot.CreateChild<T>(parentTransform, pathKey, childName, position) as T;
        if (component == null)
            return null;

        AddChildren(component.gameObject);
        return component;
    }

    public GameObject CreateChildren(Transform parentTransform, int pathKey, string childName, Vector3 position)
    {
        GameObject gameObject = UIContainerRoot.CreateChild(parentTransform, pathKey, childName, position);
        if (gameObject == null)
        {
            return null;
        }

        AddChildren(gameObject);
        return gameObject;
    }

    public void AddChildren(Transform child, Vector3 position)
    {
        if (child == null)
            return;

        UIContainerRoot.AddChild(transform, child, position);

        AddChildren(child.gameObject);
    }

    /// <summary>
    /// Registers the object and then each descendant, depth first, with the list container. For
    /// example, a child with two grandchildren leads to three AddChild calls.
    /// </summary>
    public void AddChildren(GameObject go)
    {
        if (go == null)
            return;

        _ListItemContainer.AddChild(go);

        if (go.transform.childCount < 1)
        {
            return;
        }
        GameObject obj = null;
        {
            for (int i = 0; i < go.transform.childCount; i++)
            {
                obj = go.transform.GetChild(i).gameObject;
                AddChildren(obj);
            }
        }
    }

    /// <summary>
    /// Unlike AddChildren, this removes the descendants before the object itself.
    /// </summary>
    public void RemoveChildren(GameObject go)
    {
        if (go == null)
            return;

        if (go.transform.childCount > 0)
        {
            GameObject obj = null;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                obj = go.transform.GetChild(i).gameObject;
                RemoveChildren(obj);
            }
        }

        _listItemContainer.RemoveChild(go);
    }

    protected virtual void SetChild()
    {
    }

    void Start()
    {
        _Start();
    }

    protected virtual void _Start()
    {
    }

    void Update()
    {
        _Upate();
    }

    protected virtual void _Upate()
    {
    }

    #endregion

    #region public functino

    /// <summary>
    /// A clipped container has its ClippingRect setter run again with the current rect; an
    /// unclipped one is unclipped again instead.
    /// </summary>
    public void RefreshClipedRect()
    {
        if (_listItemContainer.Clipped)
        {
            _listItemContainer.ClippingRect = _listItemContainer.ClippingRect;
        }
        else
        {
            _listItemContainer.Unclip();
        }
    }

    public void SyncOuterEdgeByClippedRect()
    {
        // The edge sprite is reset to the origin and its stored size before FindOuterEdges,
        // because it sits under this item's transform and an earlier fit would otherwise be part
        // of what is measured.
        _uiImgOuterEdge.transform.localPosition = new Vector3(0f, 0f, 0f);
        _uiImgOuterEdge.SetSize(_outerEdgeWidth, _outerEdgeHeight);
        
        _listItemContainer.FindOuterEdges();

        // The edges use y pointing up. For example, TopLeft (-50, 20) and BottomRight (50, -20)
        // give 100 by 40 and centre the sprite at (0, 0).
        float width = _listItemContainer.BottomRightEdge.x - _listItemContainer.TopLeftEdge.x;
        float height = _listItemContainer.TopLeftEdge.y - _listItemContainer.BottomRightEdge.y;

        _uiImgOuterEdge.SetSize(width, height);

        _uiImgOuterEdge.transform.localPosition = new Vector3(_listItemContainer.TopLeftEdge.x + width * 0.5f, _listItemContainer.TopLeftEdge.y - height * 0.5f, 0f);
    }

    #endregion

    #region callback

	#endregion
	#endregion
}
