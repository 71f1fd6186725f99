/// <summary>
/// Pairs a forge buff code with an integer value, both public fields.
/// </summary>
public struct ForgeInfo
{
	public Constants.BuffCode _ForgeCode;

	public int _ForgeValue;
}
