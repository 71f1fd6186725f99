/*
 * Binds one rune inventory cell to a pooled slot prefab and routes taps on it to whichever rune
 * screen mode is active. InsertRuneSlot stores the rune and enables the child. The overridden
 * hooks take the child from PrefabPoolManager, cache its sprites, wire the tap handler and draw
 * the grade and rune icon. A tap asks UIRuneInven for its state and dispatches to equip, compose
 * or design-compose handling. Equip mode opens a popup whose close type leads to equipping,
 * selling or cancelling. DetachChildObject destroys the icon and returns the prefab to the pool.
 */
using UnityEngine;

public class UIRuneInvenSlotBase : UILItemChildContainerBase
{
    protected UIRuneInvenSlot _uiRoot;
    protected PackedSprite _imgBg;
    protected PackedSprite _imgGrade;
    protected PackedSprite _imgOutLine;
    protected PackedSprite _imgChecker;
    protected UIButton _btnSlot;
    protected Transform _runeContainer;

    /// <summary>
    /// Remembered apart from the sprite so Reset can reapply the outline when a fresh child is
    /// bound after pooling.
    /// </summary>
    private bool _isOutLineActive = false;

    /// <summary>
    /// Icon container made in SetInfo; it is destroyed by name in DetachChildObject and Destory.
    /// </summary>
    private UIRune _uiRune;
    /// <summary>
    /// Null marks an empty cell; InsertRuneSlot sets it, and every tap handler after the empty
    /// check relies on it being non-null.
    /// </summary>
    private Rune _rune;

    public Rune _Rune
    {
        get { return _rune; }
    }

    public UIRuneInvenSlotBase(string name, UILItemRoot itemRoot, Vector3 position)
        : base(name, itemRoot, position)
    {
    }

    /// <summary>
    /// Popup opened by SelectInEquipMode; Destory closes it if still held.
    /// </summary>
    private UIRuneInvenPopup _uiRunePopup;

    protected override void DetachChildObject()
    {
        if (_uiRune != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_uiRune._name);
            _uiRune = null;
        }

        // _uiRoot may still be null if SetChildObject never ran for this child, so it is looked up
        // from _child here.
        if (_uiRoot == null)
            _uiRoot = _child.GetComponent<UIRuneInvenSlot>();

        if (_uiRoot != null)
        {
            // The tap handler is removed before the prefab goes back to the pool, so a later slot
            // reusing that prefab does not call this slot's OnClickSlot.
            _btnSlot.RemoveInputDelegate(OnClickSlot);
            SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIRuneInvenSlot).ToString(), _uiRoot);
            _uiRoot.TryUnloadPathKey();
        }
    }

    protected override int GetChildObjectPathKey()
    {
        return UIRuneInvenSlot.GetPrefabPathKey();
    }

    protected override GameObject GetChildResource()
    {
        // The as cast yields null when the pool has nothing or holds another component type, and
        // then no GameObject is returned.
        UIRuneInvenSlot resource = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIRuneInvenSlot).ToString()) as UIRuneInvenSlot;
        return resource == null ? null : resource.gameObject;
    }
    protected override void SetChildObject()
    {
        if (_child != null)
        {
            _uiRoot = _child.GetComponent<UIRuneInvenSlot>();

            // Lookups follow the prefab hierarchy: background under the child root, button under
            // the background, and grade, outline, checker and rune container under the button.
            _imgBg = UIRuneInvenSlot.FindChildComponent<PackedSprite>(_child.transform, "_imgBg");
            _btnSlot = UIRuneInvenSlot.FindChildComponent<UIButton>(_imgBg.transform, "_btnSlot");
            _imgGrade = UIRuneInvenSlot.FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgGrade");
            _imgOutLine = UIRuneInvenSlot.FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgOutLine");
            _imgChecker = UIRuneInvenSlot.FindChildComponent<PackedSprite>(_btnSlot.transform, "_imgChecker");
            _runeContainer = _btnSlot.transform.FindChild("_runeContainer");

            Reset();
        }
    }

    private void Reset()
    {
        // Removing before adding keeps exactly one registration even if the same button is bound
        // more than once.
        _btnSlot.RemoveInputDelegate(OnClickSlot);
        _btnSlot.AddInputDelegate(OnClickSlot);

        // The checker always starts hidden, while the outline comes back in whatever state was
        // last requested.
        SetCheckerActive(false);
        SetOutLineActive(_isOutLineActive);
    }

    protected override void Initialize()
    {
        // An empty cell only hides the grade sprite; no rune icon is created.
        if (_rune == null)
        {
            _imgGrade.gameObject.SetActive(false);
            return;
        }

        SetInfo();
    }

    #region Button Evnet

    /// <summary>
    /// Only TAP events act. Sound and click animation play even on an empty cell, which then stops.
    /// The outline is turned on whenever the inventory container exists, including when the state
    /// matches none of the three modes.
    /// </summary>
    private void OnClickSlot(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        {
            SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);

            UIRuneInvenSlot.PlayUISound(UIConstants.UISound.select_item);
            UIRuneInvenSlot.PlayClickAction(ptr.targetObj.transform);

            if (_rune == null)
                return;

            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
            {
                UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
                if (uiRuneInven)
                {
                    uiRuneInven.SetUnSelect();
                    switch(uiRuneInven.GetInvenState())
                    {
                        case UIRuneInven.InvenState.Equip:
                            SelectInEquipMode();
                            break;
                        case UIRuneInven.InvenState.Compose:
                            SelectInComposeMode();
                            break;
                        case UIRuneInven.InvenState.DesignCompose:
                            SelectInDesignComposeMode();
                            break;
                    }        
                }
                SetOutLineActive(true);
            }
        }
    }

    /// <summary>
    /// Toggles this rune in the compose list by its sequence. An already added rune is removed and
    /// unchecked. A new rune is registered and checked only while the list is not full. When the
    /// list is full, tapping does nothing and the checker stays off.
    /// </summary>
    private void SelectInComposeMode()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()) &&
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCompose.GetDefaultName()))
        {
            UIRuneCompose uiRuneCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCompose>(UIRuneCompose.GetDefaultName());
            if ( (bool)uiRuneCompose )
            {
                if (uiRuneCompose.IsAddedRune(_rune._Sequence))
                {
                    SetCheckerActive(false);
                    uiRuneCompose.CloseRune(_rune);
                }
                else if (!uiRuneCompose.IsFullRegistRune())
                {
                    uiRuneCompose.RegisterRune(_rune);
                    SetCheckerActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The design-compose screen holds one rune here. Tapping the registered rune again closes it.
    /// Tapping a different rune closes the old one and registers this one. If nothing is
    /// registered, or the getter returns null, this rune is registered. The checker sprite is not
    /// used in this mode.
    /// </summary>
    private void SelectInDesignComposeMode()
    {
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()) &&
            SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneDesignCompose.GetDefaultName()))
        {
            UIRuneDesignCompose uiDesignCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneDesignCompose>(UIRuneDesignCompose.GetDefaultName());
            if ((bool)uiDesignCompose)
            {
                if (uiDesignCompose.IsRegistRune())
                {
                    Rune registedRune = uiDesignCompose.GetRegistedRune();
                    if (registedRune != null)
                    {
                        if (registedRune._Sequence == _rune._Sequence)
                        {
                            uiDesignCompose.CloseRune();
                        }
                        else
                        {
                            uiDesignCompose.CloseRune();
                            uiDesignCompose.RegisterRune(_rune);
                        }
                    }
                    else
                    {
                        uiDesignCompose.RegisterRune(_rune);
                    }
                }
                else
                {
                    uiDesignCompose.RegisterRune(_rune);
                }
            }
        }
    }

    /// <summary>
    /// Yellow registers the rune on the compose screen and refreshes the inventory, blue sells, and
    /// an outside close or the close button cancels the selection.
    /// </summary>
    private void SelectInComposeModePopupAction( UIRuneInvenPopup.CloseType closeType)
    {
        switch(closeType)
        {
            case UIRuneInvenPopup.CloseType.BtnYellow:
                if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneCompose.GetDefaultName()))
                {
                    UIRuneCompose uiRuneCompose = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneCompose>(UIRuneCompose.GetDefaultName());
                    if((bool)uiRuneCompose)
                    {
                        uiRuneCompose.RegisterRune(_rune);
                    }

                    if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
                    {
                        UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneInven>(UIRuneInven.GetDefaultName());
                        if((bool)uiRuneInven)
                        {
                            uiRuneInven.Refresh();
                        }
                    }
                }
                break;
            case UIRuneInvenPopup.CloseType.BtnBlue:
                Sell();
                break;
            case UIRuneInvenPopup.CloseType.External:
            case UIRuneInvenPopup.CloseType.BtnClose:
                CancelSelect();
                break;
        }
    }

    private void SelectInEquipMode()
    {
        // With the equip info panel open, its slot highlight is switched off. Any pending action
        // rune is unequipped and cleared unless a popup of type ClickEquipRune is already showing.
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneEquipInfo.GetDefaultName()))
        {
            UIRuneInvenPopup uiRuneInvenPopup = null;
            if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInvenPopup.GetDefaultName()))
            {
                uiRuneInvenPopup = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRuneInvenPopup.GetDefaultName()) as UIRuneInvenPopup;
            }

            UIRuneEquipInfo uiRuneEquipInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRuneEquipInfo.GetDefaultName()) as UIRuneEquipInfo;
            uiRuneEquipInfo.SetActiveEnableSlot(false);
            if (uiRuneInvenPopup == null || uiRuneInvenPopup.GetPopupType() != UIRuneInvenPopup.PopupType.ClickEquipRune)
            {
                uiRuneEquipInfo.UnEquipActionRune();
                uiRuneEquipInfo.ResetActionRune();
            }
        }

        // The popup opens even when the equip info panel is absent, and its close result comes
        // back through SelectInEquipModePopupAction.
        _uiRunePopup = UIRuneInvenPopup.Create(_rune, UIRuneInvenPopup.PopupType.ClickUnEquipRune, SelectInEquipModePopupAction);
    }

    private void SelectInEquipModePopupAction(UIRuneInvenPopup.CloseType closeType)
    {
        switch (closeType)
        {
            // Yellow stages this rune as a pending Equip action, enables the target slots and
            // shows the cancel popup. Nothing happens if the equip info panel is gone.
            case UIRuneInvenPopup.CloseType.BtnYellow:
                {
                    if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneEquipInfo.GetDefaultName()))
                    {
                        UIRuneEquipInfo uiRuneEquipInfo = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRuneEquipInfo.GetDefaultName()) as UIRuneEquipInfo;
                        uiRuneEquipInfo.SetActionRune(_rune);
                        uiRuneEquipInfo.SetActionType(UIRuneEquipInfo.ActionType.Equip);
                        uiRuneEquipInfo.SetActiveEnableSlot(true);

                        uiRuneEquipInfo.ShowEquipCancelPopup();
                    }
                }
                break;
            case UIRuneInvenPopup.CloseType.BtnBlue:
                Sell();
                break;
            case UIRuneInvenPopup.CloseType.External:
            case UIRuneInvenPopup.CloseType.BtnClose:
                CancelSelect();
                break;
        }
    }

    /// <summary>
    /// Clears this cell's outline and the inventory's selection, used when a popup is dismissed or
    /// a sale is declined.
    /// </summary>
    private void CancelSelect()
    {
        SetOutLineActive(false);
        if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIRuneInven.GetDefaultName()))
        {
            UIRuneInven uiRuneInven = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIRuneInven.GetDefaultName()) as UIRuneInven;
            uiRuneInven.SetUnSelect();
        }
    }

    private void Sell()
    {
        // Ranks of 3 or higher ask for confirmation first: OK sends the sale and Cancel deselects.
        // For example, a rank 2 rune is sent at once, while a rank 4 rune waits on the popup.
        if (3 <= (int)_rune.GetRank())
        {
            SystemPopupInfo systemPopupInfo = new SystemPopupInfo
                (
                    920866009,
                    () => { SendSellProtocol(); },
                    () => { CancelSelect(); },
                    UISystemPopUp.ButtonTextCode.OK,
                    UISystemPopUp.ButtonTextCode.Cancel
                );
            UISystemPopUp.Show(systemPopupInfo);
        }
        else
        {
            SendSellProtocol();
        }
    }

    private void SendSellProtocol()
    {
        if (_rune != null)
        {
            // Only a sellable flag of exactly 1 sends a request; otherwise nothing happens and the
            // cell stays outlined.
            if (_rune.GetSellAble() == 1)
            {
                // The callback removes the rune locally and refreshes the inventory only when the
                // sale succeeded.
                ProtocolManager.Instance.runeProtocol.RequestSell(_rune._Sequence, (isSuccess) =>
                {
                    if (!isSuccess)
                        return;

                    UIRuneInvenSlot.PlayUISound(UIConstants.UISound.effect_sell);
                    SingletonBase<RuneManager>.Instance.RemoveUnEquipRune(_rune);
                    SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());

                    UISystemFadeOutPopUp.Confirm(920866008);
                });
            }
        }
    }
#endregion

    public void InsertRuneSlot(Rune rune)
    {
        // _isInit marks the cell as taken, so the row's GetEmptySlot skips it. The rune is stored
        // before EnableChildObject so any initialization that call starts already sees it.
        _isInit = true;
        _rune = rune;

        EnableChildObject();
    }

    private void SetInfo()
    {
        _imgGrade.gameObject.SetActive(true);
        // Grade frames are zero-based: rank 1 plays frame 0 and rank 3 plays frame 2.
        _imgGrade.PlayAnim(_rune._Rank - 1);

        // The icon is created at 0.3 scale.
        _uiRune = UIRune.Create(_rune, new Vector2(0.3f, 0.3f));
        Vector3 pos = _uiRune.transform.localPosition;
        pos.z = -10.0f;

        // The local position is written after reparenting, so the kept x and y plus the z of -10
        // are relative to _runeContainer.
        _uiRune.transform.parent = _runeContainer;
        _uiRune.transform.localPosition = pos;
    }

    public void SetCheckerActive( bool isActive)
    {
        // The null check lets this be called before any child has been bound.
        if (_imgChecker != null)
        {
            _imgChecker.gameObject.SetActive(isActive);
        }
    }

    public void SetOutLineActive(bool isActive)
    {
        // The flag is stored even without a sprite, so Reset applies it once the child is bound.
        _isOutLineActive = isActive;
        if (_imgOutLine != null)
        {
            _imgOutLine.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Unlike DetachChildObject, this leaves _uiRune set and the prefab unpooled; it only destroys
    /// the icon and closes an open popup.
    /// </summary>
    public void Destory()
    {
        if(_uiRune != null)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_uiRune._name);
        }

        if(_uiRunePopup != null)
        {
            _uiRunePopup.Close();
        }
    }
}
