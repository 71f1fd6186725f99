/// <summary>
/// Character kinds, from Hero at 0 through AsyncPvpHero at 5.
/// </summary>
public enum CharacterType
{
	Hero,
	Mercenary,
	Puppet,
	P2PPuppet,
	FakePartyHero,
	AsyncPvpHero
}
