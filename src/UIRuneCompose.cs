using System.Collections.Generic;

/// <summary>
/// The rune compose panel: runes picked in the rune inventory are registered here, up to
/// ComposeRuneCount; a registered rune is picked again to take it back. Compose sends the
/// registered runes (RuneProtocol.RequestCombine) for the gold of their rank (Rune.GetComposePrice)
/// and shows the rune the server makes of them.
/// </summary>
public class UIRuneCompose : UIContainerBase
{
    /// <summary>
    /// Runes one compose takes.
    /// </summary>
    public const int ComposeRuneCount = 3;

    public List<Rune> _registeredRunes = new List<Rune>();

    protected SpriteText[] _txtRunes = new SpriteText[ComposeRuneCount];
    protected SpriteText _txtPrice;
    protected SpriteText _txtResult;
    protected UIButton _btnCompose;

    public static string GetDefaultName()
    {
        return "UIRuneCompose";
    }

    public static UIRuneCompose Create()
    {
        return Create<UIRuneCompose>(GetDefaultName(), 351171, false);
    }

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    protected override void SetChild()
    {
        base.SetChild();
        for (int i = 0; i < ComposeRuneCount; i++)
        {
            _txtRunes[i] = FindChildComponent<SpriteText>(transform, "_txtRune" + i);
        }
        _txtPrice = FindChildComponent<SpriteText>(transform, "_txtPrice");
        _txtResult = FindChildComponent<SpriteText>(transform, "_txtResult");
        _btnCompose = AddInputDelegate<UIButton>(transform, "_btnCompose", OnClickCompose);
        FindChildComponent<SpriteText>(_btnCompose.transform, "_txtCompose").Text = LocalizationUtil.GetMent(920266401);
    }

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup()
    {
        ClearRunes();
        Open();
    }

    public bool IsAddedRune(int runeSequence)
    {
        return _registeredRunes.Exists(rune => rune._Sequence == runeSequence);
    }

    public bool IsFullRegistRune()
    {
        return _registeredRunes.Count >= ComposeRuneCount;
    }

    public void RegisterRune(Rune rune)
    {
        if (rune == null || IsFullRegistRune() || IsAddedRune(rune._Sequence))
        {
            return;
        }
        _registeredRunes.Add(rune);
        Refresh();
    }

    public void CloseRune(Rune rune)
    {
        _registeredRunes.RemoveAll(registered => registered._Sequence == rune._Sequence);
        Refresh();
    }

    public void ClearRunes()
    {
        _registeredRunes.Clear();
        Refresh();
    }

    private int GetPrice()
    {
        return _registeredRunes.Count == 0 ? 0 : (int)_registeredRunes[0].GetComposePrice();
    }

    /// <summary>
    /// Shows the registered runes and their price; Compose is open once the panel is full.
    /// </summary>
    public override void Refresh()
    {
        for (int i = 0; i < ComposeRuneCount; i++)
        {
            _txtRunes[i].Text = (i < _registeredRunes.Count) ? _registeredRunes[i].GetRuneName() : string.Empty;
        }
        _txtPrice.Text = GetPrice().ToString("N0");
        _btnCompose.controlIsEnabled = IsFullRegistRune();
    }

    private void OnClickCompose(ref POINTER_INFO ptr)
    {
        if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || !IsFullRegistRune())
        {
            return;
        }
        PlayUISound(UIConstants.UISound.button_basic);
        // IsPossiblePurchase shows the not-enough-gold popup itself.
        if (!SingletonBase<GameInfo>.Instance.IsPossiblePurchase(GetPrice()))
        {
            return;
        }
        List<Rune> runes = new List<Rune>(_registeredRunes);
        ProtocolManager.Instance.runeProtocol.RequestCombine(runes.ConvertAll(rune => rune._Sequence), (isSuccess) =>
        {
            if (!isSuccess)
            {
                return;
            }
            // The reply adds the new rune; the runes it was made of leave the bag here.
            runes.ForEach(rune => SingletonBase<RuneManager>.Instance.RemoveUnEquipRune(rune));
            _txtResult.Text = SingletonBase<RuneManager>.Instance.GetComposeResultRune().GetRuneName();
            ClearRunes();
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshUIContainer(UIRuneInven.GetDefaultName());
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();
        });
    }
}
