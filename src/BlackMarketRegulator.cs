/// <summary>
/// The black market's state for the character; the character select scene drops it with the rest
/// of the character's data.
/// </summary>
public class BlackMarketRegulator : SingletonBase<BlackMarketRegulator>
{
}
