using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One cheat command of CheatManager. A typed command ("setstat 10 20") arrives as its string
/// parameters, which the cheat parses into typed values; code calls pass the typed values directly.
/// The parameters of the last successful run are kept so that the cheat can be run again with them.
/// </summary>
public abstract class CheatKeyBase
{
	private bool _isCheatSucceeded;

	public string _CheatKey { get; protected set; }

	public ArrayList _CheatedParameters { get; protected set; }

	protected CheatKeyBase(string cheatKey)
	{
		_CheatKey = cheatKey;
		_CheatedParameters = new ArrayList();
	}

	/// <summary>
	/// Parses the typed parameters and runs the cheat; a parameter that does not parse fails it.
	/// </summary>
	public bool DoCheatFromString(List<string> paramList)
	{
		ArrayList parsedParams = ParseParameters(paramList ?? new List<string>());
		if (parsedParams == null)
		{
			_isCheatSucceeded = false;
			return false;
		}
		return DoCheatFromCode(parsedParams);
	}

	public bool DoCheatFromCode(ArrayList paramList)
	{
		// The list may be _CheatedParameters itself, so it is copied before the cheat runs.
		ArrayList copiedParams = (paramList != null) ? new ArrayList(paramList) : new ArrayList();
		_isCheatSucceeded = DoCheat(copiedParams);
		if (_isCheatSucceeded)
		{
			_CheatedParameters = copiedParams;
		}
		return _isCheatSucceeded;
	}

	public bool IsCheatSucceeded()
	{
		return _isCheatSucceeded;
	}

	public object GetCheatedParameter(int paramIdx)
	{
		if (_CheatedParameters == null || paramIdx < 0 || paramIdx >= _CheatedParameters.Count)
		{
			return null;
		}
		return _CheatedParameters[paramIdx];
	}

	/// <summary>
	/// Turns the typed strings into the values DoCheat reads; null when they do not fit.
	/// </summary>
	protected abstract ArrayList ParseParameters(List<string> paramList);

	protected abstract bool DoCheat(ArrayList paramList);

	protected static bool TryParseInts(List<string> paramList, int count, ArrayList result)
	{
		if (paramList.Count < count)
		{
			return false;
		}
		for (int i = 0; i < count; i++)
		{
			int value;
			if (!int.TryParse(paramList[i], out value))
			{
				return false;
			}
			result.Add(value);
		}
		return true;
	}

	/// <summary>
	/// Reads "1"/"0", "true"/"false" and "on"/"off" as an on-off switch.
	/// </summary>
	protected static bool TryParseSwitch(string text, out bool value)
	{
		switch (text.ToLower())
		{
		case "1":
		case "true":
		case "on":
			value = true;
			return true;
		case "0":
		case "false":
		case "off":
			value = false;
			return true;
		}
		value = false;
		return false;
	}

	/// <summary>
	/// Sends the cheat text to the server's cheat page; the reply comes back through CheatKeyProtocol.
	/// </summary>
	protected static void RequestServerCheat(string cheat)
	{
		ProtocolManager.Instance.cheatkeyProtocol.RequestCheatkey(cheat);
	}

	protected string MakeCheatString(ArrayList paramList)
	{
		string[] texts = new string[paramList.Count + 1];
		texts[0] = _CheatKey;
		for (int i = 0; i < paramList.Count; i++)
		{
			texts[i + 1] = Convert.ToString(paramList[i], System.Globalization.CultureInfo.InvariantCulture);
		}
		return string.Join(" ", texts);
	}
}
