/// <summary>
/// Emoticon kinds: None 0, ExclamationMark 1, QuestionMark 2.
/// </summary>
public enum EmoticonType
{
	None,
	ExclamationMark,
	QuestionMark
}
