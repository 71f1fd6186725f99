/*
 * Registers every cheat command object, routes typed or coded cheats to them by key, and drives
 * per-frame and OnGUI delegate hooks plus two on-screen GUIText outputs. The constructor builds
 * and sorts the list; _Awake creates the displays and runs the _fps cheat; Update runs registered
 * commands, shows and then clears the debug text, and shows the rolling log kept by AddLogString.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class CheatManager : SingletonGameObjectBase<CheatManager>
{
	private StringBuilder debugStringBuilder = new StringBuilder();

	private StringBuilder logStringBuilder = new StringBuilder();

	private List<string> logStringList = new List<string>();

	private List<CheatKeyBase> cheatKeyList;

	public List<CheatKeyBase> CheatKeyList
	{
		get
		{
			return cheatKeyList;
		}
	}

	/// <summary>
	/// Duplicates by key or by class are only reported in one error log; they stay in the list, and
	/// Find returns whichever comes first after sorting.
	/// </summary>
	public CheatManager()
	{
		cheatKeyList = new List<CheatKeyBase>();
		cheatKeyList.Add(new CheatKey_CheatPage());
		cheatKeyList.Add(new CheatKey_ShowFps());
		cheatKeyList.Add(new CheatKey_SuperPower());
		cheatKeyList.Add(new CheatKey_SetStat());
		cheatKeyList.Add(new CheatKey_AddItem());
		cheatKeyList.Add(new CheatKey_ChangeMoney());
		cheatKeyList.Add(new CheatKey_StageAllClear());
		cheatKeyList.Add(new CheatKey_StageClear());
		cheatKeyList.Add(new CheatKey_AddStamina());
		cheatKeyList.Add(new CheatKey_CheatTime());
		cheatKeyList.Add(new CheatKey_AlwaysSuperPower());
		cheatKeyList.Add(new CheatKey_AlwaysCheatTime());
		cheatKeyList.Add(new CheatKey_CreateRune());
		cheatKeyList.Add(new CheatKey_AllCreateRune());
		cheatKeyList.Add(new CheatKey_DebugTextIndex());
		cheatKeyList.Add(new CheatKey_ClearQuest());
		cheatKeyList.Add(new CheatKey_PetGacha());
		List<CheatKeyBase> duplicatedCheatKeyList = new List<CheatKeyBase>();
		// Grouping and skipping each group's first member leaves only the extras, so three cheats
		// with one key yield two.
		duplicatedCheatKeyList = cheatKeyList.GroupBy((CheatKeyBase cheatkey) => cheatkey._CheatKey).SelectMany((IGrouping<string, CheatKeyBase> grp) => grp.Skip(1)).ToList();
		List<CheatKeyBase> duplicatedCheatKeyByClassList = new List<CheatKeyBase>();
		duplicatedCheatKeyByClassList = cheatKeyList.GroupBy((CheatKeyBase cheatkey) => cheatkey.GetType()).SelectMany((IGrouping<Type, CheatKeyBase> grp) => grp.Skip(1)).ToList();
		cheatKeyList = cheatKeyList.OrderBy((CheatKeyBase str) => str._CheatKey).ToList();
		if (duplicatedCheatKeyList.Count > 0 || duplicatedCheatKeyByClassList.Count > 0)
		{
			Debug.LogError("CheatList Duplicate!");
		}
	}

	/// <summary>
	/// Adds a lower-left red GUIText to this object for the per-frame debug text, and a separate
	/// centered bold red GUIText kept across scene loads for the log.
	/// </summary>
	protected override void _Awake()
	{
		base.gameObject.layer = LayerMask.NameToLayer("UICONCOM");
		base.gameObject.AddComponent<GUIText>();
		base.guiText.anchor = TextAnchor.LowerLeft;
		base.guiText.color = Color.red;
		base.guiText.pixelOffset = new Vector2(20f, 20f);
		DoCheatFromString("_fps");
		GameObject logText = new GameObject();
		logText.layer = LayerMask.NameToLayer("UICONCOM");
		UnityEngine.Object.DontDestroyOnLoad(logText);
		logText.transform.position = new Vector3(0.5f, 0.5f, 0f);
		screenLogGuiText = logText.AddComponent<GUIText>();
		screenLogGuiText.anchor = TextAnchor.MiddleCenter;
		screenLogGuiText.fontStyle = FontStyle.Bold;
		screenLogGuiText.color = Color.red;
	}

	/// <summary>
	/// The first space-separated word picks the cheat and the rest become its arguments, so "key 5
	/// 3" passes ["5", "3"]; an unknown first word sends the whole string as one argument to the
	/// cheatpage cheat, and null, empty or no cheatpage gives false.
	/// </summary>
	public bool DoCheatFromString(string cheatString)
	{
		if (string.IsNullOrEmpty(cheatString))
		{
			return false;
		}
		string[] splitedCheat = cheatString.Split(' ');
		CheatKeyBase cheater = cheatKeyList.Find((CheatKeyBase x) => x._CheatKey == splitedCheat[0]);
		if (cheater != null)
		{
			List<string> copiedCheat = new List<string>(splitedCheat);
			copiedCheat.RemoveAt(0);
			return cheater.DoCheatFromString(copiedCheat);
		}
		cheater = cheatKeyList.Find((CheatKeyBase x) => x._CheatKey == "cheatpage");
		if (cheater == null)
		{
			return false;
		}
		List<string> cheatStringParam = new List<string>();
		cheatStringParam.Add(cheatString);
		return cheater.DoCheatFromString(cheatStringParam);
	}

	/// <summary>
	/// A null paramList passes the cheat's own _CheatedParameters instead.
	/// </summary>
	public bool DoCheatFromCode(string cheatKey, ArrayList paramList)
	{
		if (string.IsNullOrEmpty(cheatKey))
		{
			return false;
		}
		CheatKeyBase cheater = cheatKeyList.Find((CheatKeyBase x) => x._CheatKey == cheatKey);
		if (cheater == null)
		{
			return false;
		}
		return (paramList != null) ? cheater.DoCheatFromCode(paramList) : cheater.DoCheatFromCode(cheater._CheatedParameters);
	}

	/// <summary>
	/// These three lookups go through the singleton Instance, not this object, and give false or
	/// null for an unknown key.
	/// </summary>
	public bool IsCheatSucceeded(string cheatKey)
	{
		CheatKeyBase cheater = SingletonGameObjectBase<CheatManager>.Instance.CheatKeyList.Find((CheatKeyBase x) => x._CheatKey == cheatKey);
		return cheater != null && cheater.IsCheatSucceeded();
	}

	public object GetCheatedParameter(string cheatKey, int paramIdx)
	{
		CheatKeyBase cheater = SingletonGameObjectBase<CheatManager>.Instance.CheatKeyList.Find((CheatKeyBase x) => x._CheatKey == cheatKey);
		return (cheater == null) ? null : cheater.GetCheatedParameter(paramIdx);
	}

	public ArrayList GetCheatedParameters(string cheatKey)
	{
		CheatKeyBase cheater = SingletonGameObjectBase<CheatManager>.Instance.CheatKeyList.Find((CheatKeyBase x) => x._CheatKey == cheatKey);
		return (cheater == null) ? null : cheater._CheatedParameters;
	}

	/// <summary>
	/// Commands run first so text they add with AddDebugString shows this frame; the debug text is
	/// then emptied, so it must be re-added every frame, while the log text stays until
	/// AddLogString changes it.
	/// </summary>
	private void Update()
	{
		if (updateCheatCommand != null)
		{
			updateCheatCommand();
		}
		guiText.text = debugStringBuilder.ToString();
		debugStringBuilder.Length = 0;
		screenLogGuiText.text = logStringBuilder.ToString();
	}

	private System.Action updateCheatCommand;

	/// <summary>
	/// With isAllowDuplicate false a delegate already registered is not added again; with true it
	/// can run several times per frame.
	/// </summary>
	public void AddUpdateCheatCommand(System.Action cheatCommand, bool isAllowDuplicate)
	{
		if (!isAllowDuplicate && updateCheatCommand != null && updateCheatCommand.GetInvocationList() != null && updateCheatCommand.GetInvocationList().Contains(cheatCommand))
		{
			return;
		}
		updateCheatCommand = (System.Action)Delegate.Combine(updateCheatCommand, cheatCommand);
	}

	public void RemoveUpdateCheatCommand(System.Action cheatCommand)
	{
		updateCheatCommand = (System.Action)Delegate.Remove(updateCheatCommand, cheatCommand);
	}

	/// <summary>
	/// Adds without duplicates when absent; when present, Delegate.Remove takes out its last
	/// occurrence.
	/// </summary>
	public void ToggleUpdateCheatCommand(System.Action cheatCommand)
	{
		if (updateCheatCommand != null && updateCheatCommand.GetInvocationList() != null && updateCheatCommand.GetInvocationList().Contains(cheatCommand))
		{
			RemoveUpdateCheatCommand(cheatCommand);
		}
		else
		{
			AddUpdateCheatCommand(cheatCommand, false);
		}
	}

	private void OnGUI()
	{
		if (guiCheatCommand != null)
		{
			guiCheatCommand();
		}
	}

	private System.Action guiCheatCommand;

	/// <summary>
	/// Unlike the update hook, GUI commands are combined with no duplicate check and run on every
	/// OnGUI call.
	/// </summary>
	public void AddGUICheatCommand(System.Action cheatCommand)
	{
		guiCheatCommand = (System.Action)Delegate.Combine(guiCheatCommand, cheatCommand);
	}

	public void RemoveGUICheatCommand(System.Action cheatCommand)
	{
		guiCheatCommand = (System.Action)Delegate.Remove(guiCheatCommand, cheatCommand);
	}

	public void ToggleGUICheatCommand(System.Action cheatCommand)
	{
		if (guiCheatCommand != null && guiCheatCommand.GetInvocationList() != null && guiCheatCommand.GetInvocationList().Contains(cheatCommand))
		{
			RemoveGUICheatCommand(cheatCommand);
		}
		else
		{
			AddGUICheatCommand(cheatCommand);
		}
	}

	public void AddDebugString(string debugString)
	{
		debugStringBuilder.AppendLine(debugString);
	}

	/// <summary>
	/// Keeps the last 15 lines: a 16th drops the oldest, and the shown text is rebuilt from the
	/// list on each call.
	/// </summary>
	public void AddLogString(string logString)
	{
		logStringList.Add(logString);
		if (logStringList.Count > 15)
		{
			logStringList.RemoveAt(0);
		}
		logStringBuilder.Length = 0;
		for (int i = 0; i < logStringList.Count; i++)
		{
			logStringBuilder.AppendLine(logStringList[i]);
		}
	}

	private GUIText screenLogGuiText;
}
