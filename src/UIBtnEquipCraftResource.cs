/*
 * Shows one required-material slot on a crafting card: the item icon in a shrunken UIItem and an
 * owned/needed count, coloured by whether the hero holds enough. SetResource places the slot from
 * its index and the total slot count, stores the code and amount, then draws the icon and count.
 * Refresh repeats the drawing so the count follows inventory changes. GetPosition lays out up to
 * four slots around a fixed centre: one below centre, two side by side, three as two over one, and
 * four as a two-by-two grid.
 */
using UnityEngine;
using System.Text;

public class UIBtnEquipCraftResource : UIContainerRoot
{
    //===================================================================
    //      <<                  UIHierarchy                  >>      |
    // _img                                                           |
    // ------_txtCount                                                |
    // ------_slotItem                                                |
    //===================================================================
    protected PackedSprite _img;                                   // UIHierarchy | _Img
    private SpriteText _txtCount;                                  // UIHierarchy | _Img->_txtCount
    protected Transform _slotItem;                                 // UIHierarchy | _Img->_slotItem
    /// <summary>
    /// Created once in SetChild at 0.6 scale and reused for every item shown here.
    /// </summary>
    private UIItem _uiItem;                                       

    protected int _itemCode;
    protected int _amount;

    /// <summary>
    /// Combined with _deltaY and _deltaX, this gives slot offsets of plus or minus 60 in x, and y
    /// values of -10 or -110 in two-row layouts.
    /// </summary>
    protected float _startY = -60;      // 제일 처음위치 y값
    protected float _deltaY = 50;       // y값 위치보정
    protected float _deltaX = 60;       // x값 위치보정
    //========================================================
    //              <<Static>>
    //========================================================
    #region O Static Function
    public static UIBtnEquipCraftResource Create(Transform parent)
    {
        return CreateChild<UIBtnEquipCraftResource>(parent, (int)ePrefab.UIBtnEquipCraftResource, "UIBtnEquipCraftResource", new Vector3(0, 0, 0));
    }

    #endregion
    //========================================================
    //              <<Override Function>>
    //========================================================
    #region O Override Function
    private void Awake()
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
        _img = FindChildComponent<PackedSprite>(transform, "_img");
        _txtCount = FindChildComponent<SpriteText>(_img.transform, "_txtCount");
        _slotItem = FindChildComponent<Transform>(_img.transform, "_slotItem");
        _uiItem = UIItem.Create(_slotItem, Vector2.zero, 0.6f);
    }

    #endregion

    //========================================================
    //              <<UI Setup>>
    //========================================================
    #region O UI Setup Function

    public void SetResource(int index, int totalCount, int itemCode, int amount)
    {
        this.transform.localPosition = GetPosition(index, totalCount);

        _itemCode = itemCode;
        _amount = amount;

        SetImage();
        CheckAmount();
    }

    public void SetImage()
    { 
        _uiItem.SetData(_itemCode);
    }

    /// <summary>
    /// Builds a rich-text string: a colour tag followed by owned/needed, both grouped with N0 (1234
    /// becomes 1,234 under a culture that uses commas). The red tag is used when the owned amount
    /// is below the need or the item is missing, with 0 shown for a missing item; otherwise the
    /// white tag is used.
    /// </summary>
    public void CheckAmount()
    {
        StringBuilder sb = new StringBuilder();

        // Looks the item up by code in the current hero's inventory; a null result means the hero
        // owns none.
        ItemBase item = SingletonBase<ItemManager>.Instance.FindItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, _itemCode);

        if ( null != item )
        {
            if( item._Amount < _amount )
            {
                sb.Append("[#FF3430]");
            }
            else
            {
                sb.Append("[#FFFFFF]");
            }

            sb.Append(item._Amount.ToString("N0"));
            sb.Append("/");
            sb.Append(_amount.ToString("N0"));
        }
        else
        {
            sb.Append("[#FF3430]");
            sb.Append("0");
            sb.Append("/");
            sb.Append(_amount.ToString("N0"));
        }

        _txtCount.Text = sb.ToString();
        sb.Length = 0;

        //숫자에 따라 자릿수 변경//
        if (_txtCount.Text.Length > 16)
        {
            // The length includes the nine-character colour tag. "[#FFFFFF]1,234/5,000" is 20
            // characters and drops to size 17, while "[#FF3430]0/5" is 12 and keeps size 23.
            _txtCount.SetCharacterSize(17);
        }
        else
        {
            _txtCount.SetCharacterSize(23);
        }
    }
    #endregion

    #region O Private Function
    /// <summary>
    /// Each supported total has its own pattern. For a total of 3, index 2 gives (0, -60 - 50, -10)
    /// = (0, -110, -10); for a total of 4, index 1 gives (60, -10, -10).
    /// </summary>
    protected Vector3 GetPosition(int index, int totalCount)
    {
        switch (totalCount)
        {
            case 1:
                {
                    switch (index)
                    {
                        case 0:
                            {
                                return new Vector3(0, _startY, -10);
                            }
                    }
                }
                // An index outside the pattern for this total falls back to the centre at z -10.
                return new Vector3(0, 0, -10);

            case 2:
                {
                    switch (index)
                    {
                        case 0:
                            {
                                return new Vector3(-_deltaX, _startY, -10);
                            }
                        case 1:
                            {
                                return new Vector3(_deltaX, _startY, -10);
                            }
                    }
                }
                return new Vector3(0, 0, -10);

            case 3:
                {
                    switch (index)
                    {
                        case 0:
                            {
                                return new Vector3(-_deltaX, _startY + _deltaY, -10);
                            }
                        case 1:
                            {
                                return new Vector3(_deltaX, _startY + _deltaY, -10);
                            }
                        case 2:
                            {
                                return new Vector3(0, _startY - _deltaY, -10);
                            }
                    }
                }
                return new Vector3(0, 0, -10);

            case 4:
                {
                    switch (index)
                    {
                        case 0:
                            {
                                return new Vector3(-_deltaX, _startY + _deltaY, -10);
                            }
                        case 1:
                            {
                                return new Vector3(_deltaX, _startY + _deltaY, -10);
                            }
                        case 2:
                            {
                                return new Vector3(-_deltaX, _startY - _deltaY, -10);
                            }
                        case 3:
                            {
                                return new Vector3(_deltaX, _startY - _deltaY, -10);
                            }
                    }
                }
                return new Vector3(0, 0, -10);
        }

        // Unlike the fallbacks for each supported total, this one uses z 0.
        return new Vector3(0, 0, 0);    //버튼갯수가 1~4개가 아닐 때
    }

    #endregion


    /// <summary>
    /// Redraws the icon and count from the stored code and amount without moving the slot.
    /// </summary>
    public override void Refresh()
    {
        SetImage();
        CheckAmount();
    }
}
