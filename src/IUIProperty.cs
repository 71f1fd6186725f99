/// <summary>
/// Contract to refresh displayed properties and to play animations selected by eight separate
/// flags.
/// </summary>
public interface IUIProperty
{
	void IRefreshProperty();

	void PlayPropertyAnim(bool playGem, bool playGold, bool playCoin, bool playStamina, bool playPowder, bool playPremiumPowder, bool playAsyncLeagueCoin, bool playSyncCoin);
}
