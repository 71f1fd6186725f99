/*
 * Builds one material slot in an equipment evolution view. Create loads the prefab instance; Setup
 * parents it, clears it, and then creates a UIItem inside _slotItem at 0.8 scale. SetSlot fills
 * the slot with an item code and a required count and shows owned/needed text. A lack marker and
 * red text appear when the hero holds fewer than needed, and a code of zero or below turns the
 * slot into a locked, empty one. The owner can read the slot's state after SetSlot through the
 * public _isLack and _itemCode fields.
 */
using UnityEngine;
using System.Text;

public class UIBtnEquipEvolve : UIContainerRoot
{
    //===================================================================
    //      <<                  UIHierarchy                  >>      |
    // Root                                                           |
    // --_txtAmount                                                   |
    // --_imgLock                                                     |
    // --_imgLack                                                     |
    // --_imgSelect                                                   |
    // --_slotItem                                                    |
    //===================================================================
    protected SpriteText _txtAmount;               // UIHierarchy | Root->_txtAmount
    protected PackedSprite _imgLack;               // UIHierarchy | Root->_imgLack
    protected PackedSprite _imgLock;               // UIHierarchy | Root->_imgLock
    public PackedSprite _imgSelect;                // UIHierarchy | Root->_imgSelect
    private Transform _slotItem;                  // UIHierarchy | Root->_slotItem
    private UIItem _uiItem;

    public bool _isLock = false;
    /// <summary>
    /// SetSlot sets this true when the hero holds fewer than the needed count or none of the item.
    /// </summary>
    public bool _isLack = false;

    public int _index = 0;      // 슬롯 순서
    public int _itemCode = 0;   // 들어있는 아이템 코드

    // Static
    public static string GetDefaultName()
    {
        var defaultName = "UIBtnEquipEvolve";
        return defaultName;
    }

    public static UIBtnEquipEvolve Create(Transform parent, Vector3 vPos)
    {
        var resGo = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource((int)ePrefab.UIBtnEquipEvolve) as GameObject;
        var newUIBtnEquipEvolve = resGo.GetComponent<UIBtnEquipEvolve>();
        newUIBtnEquipEvolve.Setup(parent, vPos);

        return newUIBtnEquipEvolve;
    }


    //========================================================
    //              <<Override Function>>
    //========================================================
    #region O Override Function
    void Awake()
    {
        SetChild();
    }
    #endregion

    //========================================================
    //              <<UI Create>>
    //========================================================
    #region O UI Create Function
    protected void SetChild()
    {
        _txtAmount = FindChildComponent<SpriteText>(transform, "_txtAmount");
        _imgLock = FindChildComponent<PackedSprite>(transform, "_imgLock");
        _imgLack = FindChildComponent<PackedSprite>(transform, "_imgLack");
        _imgSelect = FindChildComponent<PackedSprite>(transform, "_imgSelect");
        _slotItem = FindChildComponent<Transform>(transform, "_slotItem");
    }
    #endregion

    //========================================================
    //              <<UI Setup>>
    //========================================================
    #region O UI Setup Function
    public void Setup(Transform parent, Vector3 vPos)
    {
        this.transform.parent = parent;
        this.transform.localScale = new Vector3(1, 1, 1);
        this.transform.localPosition = vPos;

        // On the first Setup, ClearSlot runs before _uiItem exists, so ClearSlot checks it for
        // null.
        ClearSlot();

        // A new UIItem is created on each Setup call.
        _uiItem = UIItem.Create(_slotItem, Vector2.zero, 0.8f);
    }

    public void SetCmdLBtnDown(CommandPattern cmd)
    {
        // Commands set before Setup has created the item view are dropped.
        if (null == _uiItem)
            return;

        _uiItem.SetCmdLBtnDown(cmd);
    }

    /// <summary>
    /// Unlike SetCmdLBtnDown, this does not check _uiItem, so Setup must have run first.
    /// </summary>
    public ItemBase GetItem()
    {
        return _uiItem._item;
    }

    #endregion

    #region O Private Function
    public void SetSpriteState(bool isLack, bool isLock, bool isSelect)
    {
        _imgLack.gameObject.SetActive(isLack);
        _imgLock.gameObject.SetActive(isLock);
        _imgSelect.gameObject.SetActive(isSelect);
    }


    public void ClearSlot()
    {
        _itemCode = 0;
        SetSpriteState(false, false, false);
        _txtAmount.Text = string.Empty;

        if (null != _uiItem)
        {
            _uiItem.Clear();
        }
    }

    /// <summary>
    /// Shows only the lock marker and clears the code and text. Unlike ClearSlot, it leaves the
    /// item view as it is, which is why SetSlot clears the view separately afterwards.
    /// </summary>
    public void LockSlot()
    {
        _itemCode = 0;
        SetSpriteState(false, true, false);
        _txtAmount.Text = string.Empty;
    }

    public void SetSlot(int itemCode, int needCount)
    {
        if (true == _isLock)
        {
            _isLock = false;
        }

        // Reset first, so a slot reused after a shortfall does not keep the old flag.
        _isLack = false;
        _itemCode = itemCode;

        if (itemCode > 0)
        {
            StringBuilder sb = new StringBuilder();

            // UIItem
            _uiItem.SetData(itemCode);

            // Equip 
            ItemBase targetItem = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, itemCode);
            // With 3 owned and 5 needed, the lack marker shows and the red text reads "3 / 5"; a
            // missing item reads "0 / 5".
            if (targetItem != null && targetItem._Amount >= needCount)
            {
                _imgLack.gameObject.SetActive(false);
                _txtAmount.SetColor(Color.white);
            }
            else
            {
                _imgLack.gameObject.SetActive(true);
                _txtAmount.SetColor(Color.red);
                _isLack = true;
            }

            // Count
            if (targetItem == null)
            {
                sb.Append("0 / ");
            }
            else
            {
                sb.Append(targetItem._Amount);
                sb.Append(" / ");
            }

            sb.Append(needCount);
            _txtAmount.Text = sb.ToString();
            sb.Length = 0;

            // UILock imange
            _imgLock.gameObject.SetActive(false);
        }
        else
        {
            // A code of 0 or below means no material: the slot is locked and its icon cleared.
            LockSlot();
            _uiItem.Clear();
        }
    }
    #endregion
}
