using UnityEngine;

/// <summary>
/// One slot of a scroll-list item (UILItemRoot): holds the slot's data while the item is off
/// screen and attaches the slot's view object (from the pool, else loaded by path key) only while
/// the item is enabled, so a long list keeps few views alive.
/// </summary>
public abstract class UILItemChildContainerBase
{
    protected string _name;
    public UILItemRoot _uiLitemRoot;
    protected Vector3 _position;
    /// <summary>
    /// The attached view, or null while the slot is detached.
    /// </summary>
    protected GameObject _child;
    /// <summary>
    /// Set once the slot holds data; an empty slot attaches no view.
    /// </summary>
    public bool _isInit = false;

    public UILItemChildContainerBase(string name, UILItemRoot itemRoot, Vector3 position)
    {
        _name = name;
        _uiLitemRoot = itemRoot;
        _position = position;
    }

    /// <summary>
    /// Attaches the view under the item root and fills it from the slot's data; a view already
    /// attached is filled again (the data may have changed, as InsertItem gives it anew).
    /// </summary>
    public void EnableChildObject()
    {
        if (!_isInit || _uiLitemRoot == null)
        {
            return;
        }
        if (_child != null)
        {
            Initialize();
            return;
        }

        GameObject child = GetChildResource();
        if (child == null)
        {
            int pathKey = GetChildObjectPathKey();
            if (pathKey == 0)
            {
                return;
            }
            child = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, true) as GameObject;
            if (child == null)
            {
                return;
            }
        }

        child.name = _name;
        child.SetActive(true);
        _uiLitemRoot.AddChildren(child.transform, _position);

        UIContainerRoot root = child.GetComponent<UIContainerRoot>();
        if (root != null)
        {
            root.InitializeResoucre();
        }

        _child = child;
        SetChildObject();
        Initialize();
    }

    /// <summary>
    /// Detaches the view from the item root and hands it back (DetachChildObject).
    /// </summary>
    public void ReleaseChildObject()
    {
        if (_child == null)
        {
            return;
        }

        if (_uiLitemRoot != null)
        {
            _uiLitemRoot.RemoveChildren(_child);
        }
        DetachChildObject();
        _child = null;
    }

    public virtual void Update()
    {
    }

    public virtual void Refresh()
    {
    }

    protected virtual GameObject GetChildResource()
    {
        return null;
    }

    protected virtual int GetChildObjectPathKey()
    {
        return 0;
    }

    protected virtual void SetChildObject()
    {
    }

    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// Default: the view is destroyed; pooled slots override this to return it to the pool.
    /// </summary>
    protected virtual void DetachChildObject()
    {
        Object.Destroy(_child);
    }
}
