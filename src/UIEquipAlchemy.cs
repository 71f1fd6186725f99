/*
 * Shows a scroll list of purchasable items for the hero's class, two per row. Setup creates the
 * title bar once, filters and sorts item codes from the data table and starts a coroutine that
 * builds the rows and then scrolls toward the hero's level. It also opens the panel, refreshes the
 * decompose screen and hides the alchemy-ready alert. CloseProccess closes the title bar and any
 * item tooltip before destroying the container.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class UIEquipAlchemy : UIContainerBase
{
    protected BTButton _btnOutBg;
    protected BTButton _btnInBg;
    protected UIScrollList _scrList;
    protected SpriteText _txtTip;
    public UICommonBase _uiTitle;
    protected List<int> _itemCodes;

    public static string GetDefaultName()
    {
        return "UIEquipAlchemy";
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = true;
    }

    public override void OnInputBack()
    {
        Close();
    }

    protected override void _Awake()
    {
        BackStepUI();
    }

    protected override void CloseProccess()
    {
        // The title bar is a separate UI, so it is closed here along with the tooltip.
        if (_uiTitle != null)
        {
            _uiTitle.Close();
        }
        CloseToolTip();
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public static UIEquipAlchemy Create()
    {
        UIEquipAlchemy ui = UIContainerBase.Create<UIEquipAlchemy>(GetDefaultName(), 351106);
        ui.Setup();
        return ui;
    }

    protected override void SetChild()
    {
        base.SetChild();

        this._btnOutBg = UIContainerRoot.FindChildComponent<BTButton>(this.transform, "_btnOutBg");
        this._btnInBg = UIContainerRoot.FindChildComponent<BTButton>(this._btnOutBg.transform, "_btnInBg");
        this._scrList = UIContainerRoot.FindChildComponent<UIScrollList>(this._btnInBg.transform, "_scrList");
        this._txtTip = UIContainerRoot.FindChildComponent<SpriteText>(this._btnOutBg.transform, "_txtTip");
    }

    public void Setup()
    {
        // The title bar is created only if none exists yet.
        if (_uiTitle == null)
        {
            _uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIEquipAlchemy, UIConstants.Property.PremiumPowder, UIConstants.Property.Powder, UIConstants.Property.Stamina, UIConstants.Property.None);
        }
        GetCodeList();
        StartCoroutine(CreateSlot());
        Open();
        //분해 화면 갱신
        SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIEquipDecompose.GetDefaultName());
        SingletonGameObjectBase<AlertManager>.Instance.HideAlert(Constants.AlertType.ItemAlchemyAble);
    }

    public void GetCodeList()
    {
        // Codes come from one table category. Entries whose class differs from the hero's, or
        // whose buy_able is 0, are removed. Both loops run backwards so RemoveAt does not shift
        // indices still to be visited.
        _itemCodes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.TodayShop));

        if (_itemCodes.Count > 0)
        {
            int heroClass = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode;
            for (int i = _itemCodes.Count - 1; i >= 0; --i)
            {
                //전직이 다를 경우 배출 시키기
                if (heroClass != ItemTableInfo.GetItemInfo(_itemCodes[i]).NeedClassInt)
                {
                    _itemCodes.RemoveAt(i);
                }
            }
            for (int i = _itemCodes.Count - 1; i >= 0; --i)
            {
                if ((int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_itemCodes[i], "buy_able") == 0)
                {
                    _itemCodes.RemoveAt(i);
                    continue;
                }
            }
            // 정렬
            _itemCodes.Sort(new ItemOrderSort());
        }
    }

    public IEnumerator CreateSlot()
    {
        // Each row holds two items, so i is advanced once more at the end of the body. With 5
        // codes the rows get (0,1), (2,3) and (4,0), where 0 leaves the second slot empty.
        for (int i = 0; i < _itemCodes.Count; i++)
        {
            UIEquipAlchemySlotRoot slotRoot = UIEquipAlchemySlotRoot.Create(_scrList);
            UIEquipAlchemySlotBase slotBase = slotRoot._itemSlot;
            // If the new root has no slot, one more root is created and its slot is used instead.
            if (slotBase == null)
            {
                slotRoot = UIEquipAlchemySlotRoot.Create(_scrList);
                slotBase = slotRoot._itemSlot;
            }

            if (i + 1 < _itemCodes.Count)
            {
                slotBase.InserItem(this, _itemCodes[i], _itemCodes[i + 1]);
            }
            else
            {
                slotBase.InserItem(this, _itemCodes[i], 0);
            }

            ++i;
        }

        yield return new WaitForEndOfFrame();

        int myLevel = (int)SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
        // The scroll target is level / 10 divided by (_scrList.Count / 4 - 1). For example, level
        // 35 gives 3, and with 24 entries 24/4 - 1 = 5, so the target is 0.6. A negative or NaN
        // result scrolls to the top; a result above 1, including infinity when the divisor is 0,
        // scrolls to the bottom.
        int toLevel = myLevel / 10;
        float position = System.Convert.ToSingle(toLevel) / System.Convert.ToSingle(_scrList.Count / 4 - 1);
        if (position < 0f || float.IsNaN(position))
        {
            _scrList.ScrollListTo(0f);
        }
        else if (position > 1f)
        {
            _scrList.ScrollListTo(1f);
        }
        else
        {
            _scrList.ScrollListTo(position);
        }
        yield return new WaitForEndOfFrame();
    }

    public void SetToolTip(int alchemyCode)
    {
        SingletonGameObjectBase<TooltipManager>.Instance.SetItemTooltip(eUI_TYPE.EQUIP_ALCHEMY, alchemyCode, 0, 1);
    }

    public void CloseToolTip()
    {
        SingletonGameObjectBase<TooltipManager>.Instance.CloseItemTooltip();
    }

    /// <summary>
    /// Compares two item codes by their "order" values read from the data table.
    /// </summary>
    public class ItemOrderSort : IComparer<int>
    {
        public int Compare(int x, int y)
        {
            int a = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(x, "order");
            int b = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(y, "order");

            if (a == b)
            {
                return -(a.CompareTo(b));
            }
            return a.CompareTo(b);
        }
    }
}
