/*
 * Builds one card in an equipment crafting list. Create spawns the card under a parent. Setup
 * places it in a horizontal row by index, sets the craft caption and stores the EquipCraftInfo;
 * SetCraftInfo then shows the resulting equipment and one resource widget per required item.
 * BalanceBtnEquipCraft grows or shrinks the reused _btnList of UIBtnEquipCraftResource children
 * until it matches the required item count, so the card can be set up again with different info.
 * Taps on the card or its two inner buttons all go to OnClickCraft, which asks the parent
 * UIEquipCraft to show a tooltip for the craft code, and Refresh re-checks owned amounts on every
 * resource widget.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBtnEquipCraft : UIContainerRoot
{
    //===================================================================
    //      <<                  UIHierarchy                  >>      |
    // _btn                                                           |
    // ------_btnDetail                                               |
    // ------_btnCraft                                                |
    // --------_txtCraft                                              |
    // ------_txtNeedLevel                                            |
    // ------_txtName                                                 |
    // ------_imgBg                                                   |
    // --------_slotItem                                              |
    //===================================================================

    protected UIButton _btn;                               // UIHierarchy | _btn
    protected UIButton _btnDetail;                         // UIHierarchy | _btn->_btnDetail  
    protected UIButton _btnCraft;                          // UIHierarchy | _btn->_btnCraft
    protected SpriteText _txtCraft;                        // UIHierarchy | _btn->_btnCraft->_txtCraft    
    protected SpriteText _txtNeedLevel;                    // UIHierarchy | _btn->_txtNeedLevel
    protected SpriteText _txtName;                         // UIHierarchy | _btn->_txtName
    protected PackedSprite _imgBg;                         // UIHierarchy | _btn->_imgBg
    protected Transform _slotItem;                         // UIHierarchy | _btn->_imgBg->_slotItem
    /// <summary>
    /// Created once in SetChild inside _slotItem at full scale, then reused for every later result
    /// item.
    /// </summary>
    private UIItem _uiItem;

    protected EquipCraftInfo _curCraftInfo;
    /// <summary>
    /// Created on first use; BalanceBtnEquipCraft keeps its count equal to the number of required
    /// items.
    /// </summary>
    protected List<UIBtnEquipCraftResource> _btnList;

    protected UIEquipCraft _uiParent;

    /// <summary>
    /// Card x positions start at -305 and step by 305 for each index.
    /// </summary>
    protected float _StartX = -305;
    protected float _deltaX = 305;

    //========================================================
    //              <<Static>>
    //========================================================
    #region O Static Function
    public static string GetDefaultName()
    {
        string defaultName = "UIBtnEquipCraft";
        return defaultName;
    }


    public static UIBtnEquipCraft Create(Transform parent)
    {
        // Spawned at z -10 under the parent; SetPosition later overwrites the local position,
        // keeping the same z.
        return CreateChild<UIBtnEquipCraft>(parent, (int)ePrefab.UIBtnEquipCraft, GetDefaultName(), new Vector3(0, 0, -10));
    }
    #endregion
    //========================================================
    //              <<Override Function>>
    //========================================================
    #region O Override Function
    protected void Awake()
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
        // All three buttons share OnClickCraft, so a tap on the card, its detail button or its
        // craft button opens the same tooltip.
        _btn = AddInputDelegate<UIButton>(transform, "_btn", OnClickCraft);
        _btnDetail = AddInputDelegate<UIButton>(_btn.transform, "_btnDetail", OnClickCraft);
        _btnCraft = AddInputDelegate<UIButton>(_btn.transform, "_btnCraft", OnClickCraft);
        _txtCraft = FindChildComponent<SpriteText>(_btnCraft.transform, "_txtCraft");        
        _txtNeedLevel = FindChildComponent<SpriteText>(_btn.transform, "_txtNeedLevel");
        _txtName = FindChildComponent<SpriteText>(_btn.transform, "_txtName");        
        _imgBg = FindChildComponent<PackedSprite>(_btn.transform, "_imgBg");
        _slotItem = FindChildComponent<Transform>(_imgBg.transform, "_slotItem");
        _uiItem = UIItem.Create(_slotItem, Vector2.zero, 1.0f);
    }

    #endregion

    //========================================================
    //              <<UI Setup>>
    //========================================================
    #region O UI Setup Function
    public void Setup(UIEquipCraft uiParent, int index, EquipCraftInfo curEquipCraftInfo)
    {
        _uiParent = uiParent;
        // The caption is set on every Setup, but it does not depend on the craft info.
        _txtCraft.Text = LocalizationUtil.GetMent(920278705);
        SetPosition(index);

        // The info must be stored before SetCraftInfo, which reads it through
        // BalanceBtnEquipCraft.
        _curCraftInfo = curEquipCraftInfo;

        SetCraftInfo();
    }

    protected void SetPosition(int index)
    {
        // Places cards left to right: index 0 at x -305, index 1 at 0, index 2 at 305.
        this.transform.localPosition = new Vector3(_StartX + (index * _deltaX), 0, -10);
    }

    protected void SetCraftInfo()
    {
        // 버튼 List 세팅
        BalanceBtnEquipCraft();

        // When the info is null or lists no required items, the balance step has just emptied the
        // widget list and nothing more is drawn.
        if (_curCraftInfo != null && _curCraftInfo._NeedItems != null && _curCraftInfo._NeedItems.Length > 0)
        {
            SetCraftResultInfo();

            int totalNeedCount = _curCraftInfo._NeedItems.Length;

            for (int i = 0; i < totalNeedCount; ++i)
            {
                // The balance step has made _btnList exactly as long as _NeedItems, so index i is
                // in range. Each widget gets its index and the total so it can place itself.
                _btnList[i].SetResource(i, totalNeedCount, _curCraftInfo._NeedItems[i]._NeedItemCode, _curCraftInfo._NeedItems[i]._NeedAmount);
            }
        }
    }

    protected void SetCraftResultInfo()
    {
        _uiItem.SetData(_curCraftInfo._EquipCode);
    }

    protected void OnClickCraft(ref POINTER_INFO ptr)
    {
        if ( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP )
        {
            PlayUISound(UIConstants.UISound.button_basic);

            // Ignores taps that arrive before Setup has assigned the parent.
            if ( _uiParent != null )
            {
                _uiParent.SetToolTip(_curCraftInfo._CraftCode);
            }
        }
    }
    #endregion

    #region O Private Function
    /// <summary>
    /// Reconciles the widget list with the current required items. Surplus widgets are destroyed
    /// from the end, and missing ones are created under _btn. If there is no info or the
    /// requirement array is empty, every widget is destroyed and the list cleared. For example,
    /// going from 4 widgets to 2 required items removes the last two, and going from 1 to 3 appends
    /// two.
    /// </summary>
    public void BalanceBtnEquipCraft()
    {
        if (null == _btnList)
        {
            _btnList = new List<UIBtnEquipCraftResource>();
        }

        if (null != _curCraftInfo && null != _curCraftInfo._NeedItems)
        {
            if (0 < _curCraftInfo._NeedItems.Length)
            {
                int listCount = _btnList.Count;
                int totalCount = _curCraftInfo._NeedItems.Length;

                if( listCount != totalCount )
                {
                    if (listCount > totalCount)
                    {
                        // Surplus entries are removed from the list and their objects destroyed.
                        for (int i = 0; i < listCount - totalCount; i++)
                        {
                            if (0 < _btnList.Count)
                            {
                                Destroy(_btnList[_btnList.Count - 1].gameObject);
                                _btnList.RemoveAt(_btnList.Count - 1);
                            }
                        }
                    }
                    else if (listCount < totalCount)
                    {
                        // New widgets are appended after the existing ones. The existing ones keep
                        // their objects and are repositioned later by SetResource.
                        for (int i = 0; i < totalCount - listCount; ++i)
                            _btnList.Add(UIBtnEquipCraftResource.Create(_btn.transform));
                    }
                }
            }
            else
            {
                for (int i = 0; i < _btnList.Count; ++i)
                    Destroy(_btnList[i].gameObject);
                _btnList.Clear();
            }
        }
        else
        {
            for (int i = 0; i < _btnList.Count; ++i)
                Destroy(_btnList[i].gameObject);
            _btnList.Clear();
        }
    }

    /// <summary>
    /// Only re-reads owned amounts. It does not rebalance the list or re-read the craft info.
    /// </summary>
    public override void Refresh()
    {
        if (null != _btnList && 0 < _btnList.Count)
        {
            for (int i = 0, count = _btnList.Count; i < count; ++i)
            {
                _btnList[i].Refresh();
            }
        }
    }
    #endregion
}
