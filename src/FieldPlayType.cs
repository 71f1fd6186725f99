/// <summary>
/// Field play modes: Local 0, Party 1, PVP 2.
/// </summary>
public enum FieldPlayType
{
	Local,
	Party,
	PVP
}
