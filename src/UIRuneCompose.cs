using System.Collections.Generic;

/// <summary>
/// The rune compose panel: runes picked in the rune inventory are registered here, up to
/// ComposeRuneCount; a registered rune is picked again to take it back.
/// </summary>
public class UIRuneCompose : UIContainerBase
{
    /// <summary>
    /// Runes one compose takes.
    /// </summary>
    public const int ComposeRuneCount = 3;

    public List<Rune> _registeredRunes = new List<Rune>();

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
}
