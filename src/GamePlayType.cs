/// <summary>
/// Two play types: Service is 0 and Test is 1.
/// </summary>
public enum GamePlayType
{
	Service,
	Test
}
