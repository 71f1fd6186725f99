/// <summary>
/// The rune design panel: one rune and a design scroll of each design type are registered (a
/// type's slot opens UIRuneScrollRegistration; the scrolls stand in RuneManager's design table);
/// picking another rune replaces the registered one. Compose sends them
/// (RuneProtocol.RequestDesignCombine) and shows the rune the server makes.
/// </summary>
public class UIRuneDesignCompose : UIContainerBase
{
    /// <summary>
    /// The rune to be composed; null when none is picked, and compose then does nothing.
    /// </summary>
    public Rune _registeredRune;
    /// <summary>
    /// Type and item of the scroll registered last; Refresh shows the scrolls from RuneManager's
    /// design table, not from these.
    /// </summary>
    public RuneConstant.RuneDesignType _scrollDesignType;
    public ItemTableInfo _scrollItem;

    protected SpriteText _txtRune;
    /// <summary>
    /// One text per design type, indexed by the type's value, to match the buttons named
    /// _btnDesign0, _btnDesign1 and so on.
    /// </summary>
    protected SpriteText[] _txtDesigns = new SpriteText[(int)RuneConstant.RuneDesignType.Count];
    protected SpriteText _txtResult;

    public static string GetDefaultName()
    {
        return "UIRuneDesignCompose";
    }

    public static UIRuneDesignCompose Create()
    {
        return Create<UIRuneDesignCompose>(GetDefaultName(), 351266, false);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();
        _txtRune = FindChildComponent<SpriteText>(transform, "_txtRune");
        for (int i = 0; i < _txtDesigns.Length; i++)
        {
            UIButton btnDesign = AddInputDelegate<UIButton>(transform, "_btnDesign" + i, OnClickDesign);
            _txtDesigns[i] = FindChildComponent<SpriteText>(btnDesign.transform, "_txtDesign");
        }
        _txtResult = FindChildComponent<SpriteText>(transform, "_txtResult");
        UIButton btnCompose = AddInputDelegate<UIButton>(transform, "_btnCompose", OnClickCompose);
        FindChildComponent<SpriteText>(btnCompose.transform, "_txtCompose").Text = LocalizationUtil.GetMent(920266402);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup()
    {
        // Every design type is cleared in RuneManager first, so scrolls left from an earlier use
        // of the panel are not shown.
        ClearRuneAndScroll();
        Open();
    }

    public bool IsRegistRune()
    {
        return _registeredRune != null;
    }

    public bool IsRegistRune(Rune rune)
    {
        // Runes match by _Sequence, so two Rune objects for the same rune count as one; a null
        // argument or no registered rune gives false.
        return _registeredRune != null && rune != null && _registeredRune._Sequence == rune._Sequence;
    }

    public Rune GetRegistedRune()
    {
        return _registeredRune;
    }

    public void RegisterRune(Rune rune)
    {
        _registeredRune = rune;
        Refresh();
    }

    public void CloseRune()
    {
        _registeredRune = null;
        Refresh();
    }

    public void RegisterScroll(RuneConstant.RuneDesignType designType, ItemTableInfo scrollItem)
    {
        _scrollDesignType = designType;
        _scrollItem = scrollItem;
        SingletonBase<RuneManager>.Instance.AddRuneDesign(designType, scrollItem._ItemCode);
        // Registering a scroll closes the scroll picker if it is still open, then redraws the
        // panel.
        UIRuneScrollRegistration registration = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIRuneScrollRegistration>(UIRuneScrollRegistration.GetDefaultName());
        if (registration != null)
        {
            registration.Close();
        }
        Refresh();
    }

    public void ClearRuneAndScroll()
    {
        _registeredRune = null;
        _scrollItem = null;
        // The loop covers every design type from 0 to Count minus 1, because the text array has
        // one entry per type.
        for (int i = 0; i < _txtDesigns.Length; i++)
        {
            SingletonBase<RuneManager>.Instance.RemoveRuneDesign((RuneConstant.RuneDesignType)i);
        }
        Refresh();
    }

    /// <summary>
    /// Shows the registered rune and each design type's registered scroll.
    /// </summary>
    public override void Refresh()
    {
        _txtRune.Text = (_registeredRune != null) ? _registeredRune.GetRuneName() : string.Empty;
        for (int i = 0; i < _txtDesigns.Length; i++)
        {
            // ConfirmRegistDesign gives null for a type with no scroll, which shows as empty text.
            ItemBase scroll = SingletonBase<RuneManager>.Instance.ConfirmRegistDesign((RuneConstant.RuneDesignType)i);
            _txtDesigns[i].Text = (scroll != null) ? scroll._ItemTableInfo.ItemName : string.Empty;
        }
    }

    private void OnClickDesign(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        // The design type comes from the tapped button's name: "_btnDesign2" loses its ten-letter
        // prefix, which leaves "2" and parses to type 2; a button named any other way would make
        // int.Parse throw.
        UIRuneScrollRegistration.Create((RuneConstant.RuneDesignType)int.Parse(ptr.targetObj.name.Substring("_btnDesign".Length)));
    }

    private void OnClickCompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || _registeredRune == null)
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        // The rune is copied so the reply works on the rune that was sent, even if another one is
        // registered before it arrives.
        Rune rune = _registeredRune;
        ProtocolManager.Instance.runeProtocol.RequestDesignCombine(rune._Sequence, (isSuccess) =>
        {
            // On failure the rune and the scrolls stay registered, so the player can try again.
            if (!isSuccess)
            {
                return;
            }
            // The reply adds the rune as the scrolls made it; the rune as it was leaves the bag here.
            SingletonBase<RuneManager>.Instance.RemoveUnEquipRune(rune);
            _txtResult.Text = SingletonBase<RuneManager>.Instance.GetComposeResultRune().GetRuneName();
            ClearRuneAndScroll();
            // Once the local rune list has changed, the rune inventory window is told to refresh.
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());
        });
    }
}
