/// <summary>
/// Base of the HUD bars that show one character's level and HP (the party bars): the bar is set up
/// from the character's info and follows its HP and mana.
/// </summary>
public abstract class UICtnCharacterStateBase : UIContainerBase
{
    #region member variable

    /// <summary>
    /// Sequence of the character the bar shows.
    /// </summary>
    protected int _characterSeq;

    protected UIProgressBar _uiProgressBarHp;
    protected SpriteText _uiSpriteTextLevel;

    #endregion

    #region override

    protected override void SetActivatedInputBack()
    {
        _IsActivatedInputBack = false;
    }

    #endregion

    #region virtual

    protected abstract void Setup(CharacterInfo info);

    public virtual void RefreshMana(float current, float max)
    {
    }

    #endregion
}
