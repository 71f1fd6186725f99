// Stand-in for EZ GUI's UIScrollList and UIListItemContainer: a list that really holds its items (add,
// insert, remove, clear, their indices, the selected and the snapped item) and its scroll position
// (0 = first item at the top, 1 = scrolled to the end), and item containers that keep their child objects,
// outer edges and clipping. Items hang under the list's object; nothing is drawn or clipped on screen.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
    public delegate void ItemSnappedDelegate(IUIListObject item);

    private readonly List<IUIListObject> _items = new List<IUIListObject>();
    private float _scrollPos;
    private int _selectedIndex = -1;
    private ItemSnappedDelegate _itemSnapped;

    public Vector2 viewableArea;

    public bool clipWhenMoving;

    public bool repositionOnEnable = true;

    public int Count
    {
        get { return _items.Count; }
    }

    public float ScrollPosition
    {
        get { return _scrollPos; }
        set { ScrollListTo(value); }
    }

    /// <summary>
    /// The item the scroll position rests on.
    /// </summary>
    public IUIListObject SnappedItem
    {
        get
        {
            if (_items.Count == 0)
            {
                return null;
            }
            return _items[Mathf.RoundToInt(_scrollPos * (_items.Count - 1))];
        }
    }

    public IUIListObject GetItem(int index)
    {
        return index >= 0 && index < _items.Count ? _items[index] : null;
    }

    public void AddItem(GameObject itemObject)
    {
        InsertItem(itemObject.GetComponent(typeof(IUIListObject)) as IUIListObject, _items.Count);
    }

    public void InsertItem(IUIListObject item, int index)
    {
        if (item == null)
        {
            return;
        }
        index = Mathf.Clamp(index, 0, _items.Count);
        item.transform.parent = transform;
        UIListItemContainer container = item as UIListItemContainer;
        if (container != null)
        {
            container._scrollList = this;
        }
        _items.Insert(index, item);
        RepositionItems();
    }

    public void RemoveItem(int index, bool destroy)
    {
        if (index < 0 || index >= _items.Count)
        {
            return;
        }
        IUIListObject item = _items[index];
        _items.RemoveAt(index);
        UIListItemContainer container = item as UIListItemContainer;
        if (container != null)
        {
            container._scrollList = null;
        }
        if (destroy)
        {
            Object.Destroy(item.gameObject);
        }
        if (_selectedIndex == index)
        {
            _selectedIndex = -1;
        }
        RepositionItems();
    }

    public void RemoveItem(IUIListObject item, bool destroy)
    {
        RemoveItem(_items.IndexOf(item), destroy);
    }

    public void ClearList(bool destroy)
    {
        while (_items.Count > 0)
        {
            RemoveItem(_items.Count - 1, destroy);
        }
        _scrollPos = 0f;
    }

    /// <summary>
    /// Numbers the items in their order.
    /// </summary>
    public void RepositionItems()
    {
        for (int i = 0; i < _items.Count; i++)
        {
            _items[i].Index = i;
        }
    }

    public void ScrollListTo(float pos)
    {
        IUIListObject before = SnappedItem;
        _scrollPos = Mathf.Clamp01(pos);
        IUIListObject after = SnappedItem;
        if (_itemSnapped != null && after != null && !ReferenceEquals(before, after))
        {
            _itemSnapped(after);
        }
    }

    /// <summary>
    /// This stub ignores scrollTime and, in the overload below, the easing, so the list jumps
    /// straight to the item. EZ GUI's UIScrollList instead moves there over scrollTime seconds.
    /// </summary>
    public void ScrollToItem(int index, float scrollTime)
    {
        if (_items.Count > 1)
        {
            ScrollListTo((float)Mathf.Clamp(index, 0, _items.Count - 1) / (_items.Count - 1));
        }
    }

    public void ScrollToItem(int index, float scrollTime, EZAnimation.EASING_TYPE easing)
    {
        ScrollToItem(index, scrollTime);
    }

    public void ScrollToItem(int index)
    {
        ScrollToItem(index, 0f);
    }

    public void SetSelectedItem(int index)
    {
        _selectedIndex = index >= 0 && index < _items.Count ? index : -1;
    }

    public void AddItemSnappedDelegate(ItemSnappedDelegate del)
    {
        _itemSnapped += del;
    }
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
    internal UIScrollList _scrollList;
    private readonly List<GameObject> _children = new List<GameObject>();
    private Rect _clippingRect;
    private bool _clipped;
    private Vector2 _topLeft;
    private Vector2 _bottomRight;

    private EZInputDelegate _inputDelegate;

    public int Index { get; set; }

    /// <summary>
    /// A list item takes no tap of its own (its controls do); the delegates are kept.
    /// </summary>
    public void SetInputDelegate(EZInputDelegate del)
    {
        _inputDelegate = del;
    }

    public void AddInputDelegate(EZInputDelegate del)
    {
        _inputDelegate += del;
    }

    public bool Clipped
    {
        get { return _clipped; }
    }

    public Rect ClippingRect
    {
        get { return _clippingRect; }
        set
        {
            _clippingRect = value;
            _clipped = true;
        }
    }

    public Vector2 TopLeftEdge
    {
        get { return _topLeft; }
    }

    public Vector2 BottomRightEdge
    {
        get { return _bottomRight; }
    }

    public UIScrollList GetScrollList()
    {
        return _scrollList;
    }

    public void AddChild(GameObject go)
    {
        if (!_children.Contains(go))
        {
            _children.Add(go);
        }
    }

    public void RemoveChild(GameObject go)
    {
        _children.Remove(go);
    }

    public void Unclip()
    {
        _clipped = false;
    }

    /// <summary>
    /// Measures the corners, relative to the container, of the box around its sprites and texts
    /// (each centred on its object).
    /// </summary>
    public void FindOuterEdges()
    {
        bool any = false;
        Vector2 min = Vector2.zero;
        Vector2 max = Vector2.zero;
        foreach (GameObject child in _children)
        {
            if (child == null || !child.activeInHierarchy)
            {
                continue;
            }
            Vector2 size;
            SpriteRoot sprite = child.GetComponent<SpriteRoot>();
            SpriteText label = child.GetComponent<SpriteText>();
            if (sprite != null)
            {
                size = new Vector2(sprite.width, sprite.height);
            }
            else if (label != null)
            {
                size = label.Size;
            }
            else
            {
                continue;
            }
            Vector3 offset = child.transform.position - transform.position;
            Vector2 low = new Vector2(offset.x - size.x * 0.5f, offset.y - size.y * 0.5f);
            Vector2 high = new Vector2(offset.x + size.x * 0.5f, offset.y + size.y * 0.5f);
            min = any ? new Vector2(Mathf.Min(min.x, low.x), Mathf.Min(min.y, low.y)) : low;
            max = any ? new Vector2(Mathf.Max(max.x, high.x), Mathf.Max(max.y, high.y)) : high;
            any = true;
        }
        _topLeft = new Vector2(min.x, max.y);
        _bottomRight = new Vector2(max.x, min.y);
    }
}
