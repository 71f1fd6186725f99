using System.Collections;
using System.Collections.Generic;

/// <summary>
/// "cheatpage text": hands the text to the server's cheat page as it was typed. CheatManager also
/// passes every command it does not know here, whole, so the server can answer its own cheats.
/// </summary>
public class CheatKey_CheatPage : CheatKeyBase
{
	public CheatKey_CheatPage() : base("cheatpage")
	{
	}

	protected override ArrayList ParseParameters(List<string> paramList)
	{
		if (paramList.Count == 0)
		{
			return null;
		}
		ArrayList result = new ArrayList();
		result.Add(string.Join(" ", paramList.ToArray()));
		return result;
	}

	protected override bool DoCheat(ArrayList paramList)
	{
		if (paramList.Count < 1)
		{
			return false;
		}
		string cheat = paramList[0] as string;
		if (string.IsNullOrEmpty(cheat))
		{
			return false;
		}
		RequestServerCheat(cheat);
		return true;
	}
}
