/// <summary>
/// Two difficulty levels: Easy is 0 and Hard is 1.
/// </summary>
public enum GameDifficulty
{
	Easy,
	Hard
}
