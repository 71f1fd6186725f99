/*
 * Shared base for the name tags that float over characters. Setup stores the nickname, level
 * array, colour and parent transform, then draws the labels. Each LateUpdate hides the tag while a
 * back-step UI is shown or the village is in QuickMove. As an IUISort entry, the tag joins a
 * single sort list per UISortType.UISquarePlayerName: the first tag creates the controller with a
 * PlayerNameUICompare, and SortPosition places the tag over its parent with a z offset.
 * SelfDestroy removes the tag from that list before destroying its container.
 */
using UnityEngine;
using System.Text;

public class UISquarePlayerNameBase : UIContainerBase, IUISort
{
    public enum UISquarePlayerNameType
    {
        Normal,
        Guild,
    }

    public static readonly Color DefaultColor = Color.white;
    public static readonly Color FriendColor = new Color(0.91764706f, 0.7411765f, 0.39607844f);
    public static readonly Color MyColor = new Color(0.0f, 1.0f, 0.7176471f);

    protected Transform _container;
    protected PackedSprite _imgBg;
    protected SpriteText _txtNick;
    protected SpriteText _txtLevel;
    protected Transform _parent;

    protected string _nick;
    protected int[] _level;
    protected Color _color;

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    public Vector3 GetParentPosition()
    {
        return _parent.position;
    }

    public string GetNickname()
    {
        return _nick;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _container = FindChildComponent<Transform>(transform, "_container");
        _imgBg = FindChildComponent<PackedSprite>(_container.transform, "_imgBg");
        _txtNick = FindChildComponent<SpriteText>(_imgBg.transform, "_txtNick");
        _txtLevel = FindChildComponent<SpriteText>(_imgBg.transform, "_txtLevel");
    }

    protected void Setup(string nick, int[] level, Color color, Transform parent)
    {
        _nick = nick;
        _level = level;
        _color = color;
        _parent = parent;

        RefreshLevel(_level);
    }

    private void LateUpdate()
    {
        UpdateVisible();
    }

    protected void RefreshLevel(int[] level)
    {
        // The label text is the colour value followed by the nickname.
        _txtNick.Text = _color + _nick;

        StringBuilder msg = new StringBuilder();
        msg.Append("[#FFF568]Lv. ");
        // level[0] is the level that is always shown. level[1] is read only when level[0] reaches
        // the threshold, so a single-entry array is enough below it.
        msg.Append(level[0]);

        // The threshold is stored in the table as a float and rounded to an int. For example, with
        // a threshold of 60 and a level of {60, 1234}, the label reads Lv. 60(1,234) with the two
        // colour tags. The N0 format inserts digit grouping for the current culture.
        int enableLevel = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));

        if (level[0] >= enableLevel)
        {
            msg.Append("[#F252FC](");
            msg.Append(level[1].ToString("N0"));
            msg.Append(")");
        }

        _txtLevel.Text = msg.ToString();

        msg.Length = 0;
    }

    protected void UpdateVisible()
    {
        bool isVisible = SingletonGameObjectBase<UIControlManager>.Instance.IsShowBackStepUI() ||
                         SingletonGameObjectBase<VillageManager>.Instance._currentVillageMode == Constants.VillageModeState.QuickMove;

        // A true flag hides the container. SetActive is called only when the active state
        // disagrees with the flag.
        if (isVisible == _container.gameObject.activeInHierarchy)
        {
            _container.gameObject.SetActive(!isVisible);
        }
    }

    protected void SetPosition(float posZ)
    {
        // With no main camera or no parent, the tag silently keeps its last position.
        if (SingletonBase<CameraManager>.Instance._mainCamera._camera == null)
        {
            return;
        }

        if (_parent == null)
        {
            return;
        }

        ObjectBase parentObj = _parent.GetComponent<ObjectBase>();
        // A parent without an ObjectBase is logged as an error, because its height is needed to
        // lift the tag above it.
        if (parentObj == null)
        {
            Debug.LogError("parentObj==null");
            return;
        }

        var height = new Vector3(0.0f, parentObj._Height, 0.0f);

        Vector3 newPos = UIControlManager.PositionToUICoordinate(_parent.position + height, _UIConainerInfo._UILayer);
        // The z offset comes from the caller, such as the sort controller through SortPosition,
        // and is added to the projected z.
        newPos.z += posZ;
        transform.position = newPos;
    }

    public void SelfDestroy()
    {
        // The tag is removed from the sort list before its container is destroyed.
        SingletonGameObjectBase<UIControlManager>.Instance.RemoveSortUI(UISortType.UISquarePlayerName, this);
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void AddSortUIOrController()
    {
        // Only the first tag creates the controller, with a base z of -10 and the camera-distance
        // comparer. Every tag, the first included, is then added to the list.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUISortContainer(UISortType.UISquarePlayerName))
        {
            SingletonGameObjectBase<UIControlManager>.Instance.AddSortUI(UISortType.UISquarePlayerName, this);
        }
        else
        {
            float sortPosZ = -10.0f;
            SingletonGameObjectBase<UIControlManager>.Instance.AddSortController(UISortType.UISquarePlayerName, this, sortPosZ, new PlayerNameUICompare());
            SingletonGameObjectBase<UIControlManager>.Instance.AddSortUI(UISortType.UISquarePlayerName, this);
        }
    }

    public void SortPosition(float posZ)
    {
        SetPosition(posZ);
    }
}
