/// <summary>
/// Language types: LAN_KOR 0, LAN_CHN 1, LAN_ENG 2.
/// </summary>
public enum LanguageType
{
	LAN_KOR,
	LAN_CHN,
	LAN_ENG
}
