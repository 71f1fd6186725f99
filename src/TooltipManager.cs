/*
 * Shows item tooltips and keeps them in place. SetItemTooltip first closes whatever is open. For
 * an equipment item, it can also open a SUPPORT tooltip for the item the hero has equipped in the
 * same parts. OpenTooltip builds each tooltip as a UIItemTooltipRenewal container and places it
 * according to the tooltip type and the calling UI. CloseItemTooltip finds those containers by the
 * same generated names through UIControlManager. It also hides any UIItemTooltip held in
 * _UITooltip, an array with one slot per tooltip type that is allocated in _Awake and filled by
 * CreateUI.
 */
using UnityEngine;
using System.Text;


public class TooltipManager : SingletonGameObjectBase<TooltipManager>
{
    UIItemTooltip[] _UITooltip = null;
    /// <summary>
    /// The z value CheckToolTipPos passes to SetTooltipPos, so tooltips placed that way share one
    /// depth.
    /// </summary>
    float _fToolTipDepth = -1100.0f;//tooltip강제뎁스조절

    protected override void _Awake()
    {
        if (_UITooltip == null)
        {
            // One slot per eTOOLTIP_TYPE value. CloseItemTooltip indexes this array without a null
            // check, so _Awake must have run first.
            _UITooltip = new UIItemTooltip[(int)eTOOLTIP_TYPE.MAX];
        }
    }

    void CreateUI(eTOOLTIP_TYPE eType)
    {
        // Skips a slot that is already filled, so each type is created at most once until
        // DestroyUI empties it.
        if (_UITooltip != null && _UITooltip[(int)eType] == null)
        {
            StringBuilder Name = new StringBuilder();
            Name.Length = 0;
            Name.Append("ItemTooltip");
            // Append(object) uses the enum's name, so MAIN gives "ItemTooltipMAIN".
            Name.Append(eType);
            _UITooltip[(int)eType] = UIItemTooltip.Create(Name.ToString());
        }
    }

    public void DestroyUI()
    {
        if (_UITooltip == null)
        {
            return;
        }
        for (int i = 0; i < (int)eTOOLTIP_TYPE.MAX; i++)
        {
            if (_UITooltip[i] != null)
            {
                _UITooltip[i].DestroyContainer();
                // Emptying the slot lets a later CreateUI build that type again.
                _UITooltip[i] = null;
            }
        }
    }

    public void SetItemTooltip(ItemBase item, eUI_TYPE uiType, Transform parentUI = null)
    {
        if (item == null)
        {
            return;
        }
        // Clearing first keeps old tooltips from staying on screen alongside the new ones.
        CloseItemTooltip();

        bool equipping = false;
        if (item._ItemTableInfo.IsEquipmentItem)
        {
            // Fetches whatever the hero wears in the parts this item would use, for side-by-side
            // comparison.
            EquipmentItem equipItem = SingletonBase<ItemManager>.Instance.GetCharacterEquipItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, item._ItemTableInfo.EquipParts);
            if (null != equipItem)
            {
                // Hovering the worn item itself needs no comparison, so only MAIN opens.
                if (equipItem._ItemSequence != item._ItemSequence)
                {
                    // Comparison opens only in the bag case that IsDiffToolTipOpend accepts.
                    if (IsDiffToolTipOpend(uiType, parentUI) == true)
                    {
                        OpenTooltip(eTOOLTIP_TYPE.SUPPORT, uiType, equipItem, parentUI);

                        // Matching serial codes mark the item as already worn. MAIN is then
                        // skipped and only SUPPORT shows. For example, equal codes give equipping
                        // = true.
                        equipping = 0 == string.Compare(equipItem._ItemSerialCode, item._ItemSerialCode);
                    }
                }
            }
        }

        if (!equipping)
        {
            OpenTooltip(eTOOLTIP_TYPE.MAIN, uiType, item, parentUI);
        }
    }

    /// <summary>
    /// Builds a temporary item from a code rather than a held item. There is no comparison and no
    /// parent UI, so default placement applies.
    /// </summary>
    public void SetItemTooltip(eUI_TYPE uiType, int itemCode, int itemEquipInfo, int itemCount = 1)
    {
        CloseItemTooltip();

        ItemBase item = null;
        // Any value above 0 makes an EquipmentItem; 0 or below makes a plain ItemBase.
        if (itemEquipInfo > 0)
        {
            item = new EquipmentItem(itemCode, itemCount);
        }
        else
        {
            item = new ItemBase(itemCode, itemCount);
        }

        OpenTooltip(eTOOLTIP_TYPE.MAIN, uiType, item, null);
    }

    void OpenTooltip(eTOOLTIP_TYPE eType, eUI_TYPE uiType, ItemBase item, Transform parentUI)
    {
        // Built the same way as the names CloseItemTooltip searches for, so these containers can
        // be closed later.
        string name = UIItemTooltipRenewal.GetDefaultName() + eType;
        UIItemTooltipRenewal propUI = UIItemTooltipRenewal.Create(name, item, parentUI);

        Vector3 vec = propUI.transform.localPosition;
        // MAIN sits at x -29 and SUPPORT at x -425, so SUPPORT appears to the left. Both use y -40
        // unless a uiType case below replaces the whole vector.
        if (eType == eTOOLTIP_TYPE.MAIN)
        {
            vec.x = -29.0f;
        }else if(eType == eTOOLTIP_TYPE.SUPPORT)
        {
            vec.x = -425.0f;
        }
        vec.y = -40.0f;

        switch(uiType)
        {
            case eUI_TYPE.OTHER_PLAYER:
                if (propUI)
                {
                    // Moves the tooltip under the other player's equipment UI and resets its
                    // scale. The position is replaced with (-30, -40, -900), so the x set by
                    // tooltip type is lost. If that UI is absent, the type-based position stays.
                    UIOtherPlayerEquipInfo otherPlayerUI = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIOtherPlayerEquipInfo>(UIOtherPlayerEquipInfo.GetDefaultName());
                    if(otherPlayerUI != null)
                    {
                        propUI.transform.parent = otherPlayerUI.transform;
                        propUI.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                        vec = new Vector3(-30.0f, -40.0f, -900.0f);
                    }
                }
                break;
            case eUI_TYPE.BAG:
                // Read only when parentUI carries a UIBag; the value is not used
                // afterwards.
                if (parentUI != null && parentUI.GetComponent<UIBag>() != null)
                {
                    UIBag.BagState bagState = (UIBag.BagState)parentUI.GetComponent<UIBag>()._curBagState;
                }
                break;
            case eUI_TYPE.CHAT_ITEM:
                // Chat tooltips ignore the type-based x and sit at the local origin with z -6500.
                vec = new Vector3(0.0f, 0.0f, -6500.0f);
                break;
            default:
                break;
        }

        propUI.transform.localPosition = vec;
    }

    /// <summary>
    /// Returns true only for BAG with a parent whose UIBag state is UICharacterState, and whose
    /// character panel is not showing storage. Other UI types, and a null parent, give false. The
    /// code assumes parentUI carries a UIBag, and that the UIBag's _parent carries a
    /// UICharacterState.
    /// </summary>
    bool IsDiffToolTipOpend(eUI_TYPE uiType, Transform parentUI)
    {
        if (uiType == eUI_TYPE.BAG)
        {
            if(parentUI == null )
            {
                return false;
            }
            UIBag.BagState bagState = (UIBag.BagState)parentUI.GetComponent<UIBag>()._curBagState;
            if (bagState == UIBag.BagState.UICharacterState)
            {
                if (parentUI.GetComponent<UIBag>()._parent.GetComponent<UICharacterState>()._curState != UICharacterState.LeftState.ShowStorage)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void CloseItemTooltip()
    {
        // Walks every value from MAIN up to MAX, so it relies on MAIN being the lowest value.
        for (eTOOLTIP_TYPE i = eTOOLTIP_TYPE.MAIN; i < eTOOLTIP_TYPE.MAX; i++)
        {
            string name = UIItemTooltipRenewal.GetDefaultName() + i;
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(name) == true)
            {
                SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(name);
            }
        }

        // Pooled UIItemTooltip entries are cleared and hidden rather than destroyed, so CreateUI
        // can reuse them.
        for (int i = 0; i < (int)eTOOLTIP_TYPE.MAX; i++)
        {
            if (_UITooltip[i] != null)
            {
                _UITooltip[i].ClearInfo();
                _UITooltip[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Defaults are NORMAL layout with a FULL_SCREEN collider. BAG narrows only the collider to
    /// NORMAL; alchemy and craft switch only the layout to SIMPLE.
    /// </summary>
    void CheckToolTipLayout(eUI_TYPE uiType, out UIItemTooltip.eLAYOUT_TYPE eLayoutType, out UIItemTooltip.eCOLLIDER_TYPE eColliderType)
    {
        eLayoutType = UIItemTooltip.eLAYOUT_TYPE.NORMAL;
        eColliderType = UIItemTooltip.eCOLLIDER_TYPE.FULL_SCREEN;

        switch (uiType)
        {
            case eUI_TYPE.BAG:
                eColliderType = UIItemTooltip.eCOLLIDER_TYPE.NORMAL;
                break;
            case eUI_TYPE.EQUIP_ALCHEMY:
            case eUI_TYPE.EQUIP_CRAFT:
                eLayoutType = UIItemTooltip.eLAYOUT_TYPE.SIMPLE;
                break;
        }
    }

    /// <summary>
    /// For example, MAIN with PET_INFO gives (-199, -40, -1100). Any non-MAIN type gives (-425,
    /// -40, -1100) whatever the uiType.
    /// </summary>
    void CheckToolTipPos(eTOOLTIP_TYPE eType, eUI_TYPE uiType)
    {
        float xPos = -30.0f;
        float yPos = -40.0f;
        if (eType == eTOOLTIP_TYPE.MAIN)
        {
            switch (uiType)
            {
                case eUI_TYPE.PET_INFO:
                    xPos = -199.0f;
                    break;
                case eUI_TYPE.VIP:
                    xPos = -69.0f;
                    break;
                case eUI_TYPE.CHAT_ITEM:
                    xPos = 447.0f;
                    break;
                case eUI_TYPE.EQUIP_ALCHEMY:
                case eUI_TYPE.EQUIP_CRAFT:
                    xPos = 0.0f;
                    yPos = 0.0f;
                    break;
            }
        }
        else
        {
            xPos = -425;
        }

        SetTooltipPos(eType, new Vector3(xPos, yPos, _fToolTipDepth));
    }

    void SetTooltipPos(eTOOLTIP_TYPE eType, Vector3 vecPos)
    {
        // Out-of-range types are ignored, so the array index below stays in bounds.
        if ((int)eType < 0 || (int)eType >= (int)eTOOLTIP_TYPE.MAX)
        {
            return;
        }

        // A slot CreateUI has not filled is skipped silently.
        if (_UITooltip[(int)eType] == null)
        {
            return;
        }

        _UITooltip[(int)eType].SetUpBtnPos(vecPos);
        _UITooltip[(int)eType].SetAnchorPosition(UIConstants.Anchor.Middle_Center);
    }
}
