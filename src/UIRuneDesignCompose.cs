/// <summary>
/// The rune design panel: one rune and one design scroll are registered; picking another rune
/// replaces the registered one.
/// </summary>
public class UIRuneDesignCompose : UIContainerBase
{
    public Rune _registeredRune;
    public RuneConstant.RuneDesignType _scrollDesignType;
    public ItemTableInfo _scrollItem;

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

    protected override void CloseProccess()
    {
        SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
    }

    public void Setup()
    {
        ClearRuneAndScroll();
        Open();
    }

    public bool IsRegistRune()
    {
        return _registeredRune != null;
    }

    public bool IsRegistRune(Rune rune)
    {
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
        Refresh();
    }

    public void ClearRuneAndScroll()
    {
        _registeredRune = null;
        _scrollItem = null;
        Refresh();
    }
}
