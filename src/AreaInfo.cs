/*
 * Holds one area's clear code, achievement clear count, three reward values and chapter intro
 * state, built either from explicit values or from a server packet dictionary. The packet
 * constructor reads only the keys that are present, so absent ones stay zero or the enum's zero
 * value. When the parsed intro state is CanWatch, it also pushes the area code into the
 * StageManager singleton, which must therefore exist before parsing. AreaRewardUpdate and
 * ChangeState refresh rewards and state later.
 */
using System.Collections.Generic;

public class AreaInfo
{
	public AreaInfo(int clearAreaCode, int AchiveCount, int reward1, int reward2, int reward3)
	{
		this._ClearAreaCode = clearAreaCode;
		this._AreaReward1 = reward1;
		this._AreaReward2 = reward2;
		this._AreaReward3 = reward3;
		this._AchiveClearCount = AchiveCount;
	}

	public AreaInfo(Dictionary<string, object> packetDic)
	{
		if(packetDic.ContainsKey("clear_area_code"))
		{
			this._ClearAreaCode = System.Convert.ToInt32(packetDic["clear_area_code"]);
		}
		if(packetDic.ContainsKey("area_achieve_count"))
		{
			this._AchiveClearCount = System.Convert.ToInt32(packetDic["area_achieve_count"]);
		}


		if(packetDic.ContainsKey("intro_watched"))
		{
			// The raw integer is cast straight to the enum without range checking.
			this._State = (Constants.ChapterIntroState)System.Convert.ToInt32(packetDic["intro_watched"]);
		}

		// Runs after the state key is read, so a packet without "intro_watched" compares the
		// default value.
		if(_State == Constants.ChapterIntroState.CanWatch)
		{
			SingletonGameObjectBase<StageManager>.Instance.SetChapterStartCode(_ClearAreaCode);
		}

		// Shares AreaRewardUpdate so the first parse and later refreshes read the same reward
		// keys.
		AreaRewardUpdate(packetDic);
	}

	public Constants.ChapterIntroState _State { get; private set; }

	public int _ClearAreaCode { get; private set; }

	public int _AreaReward1 { get; private set; }

	public int _AreaReward2 { get; private set; }

	public int _AreaReward3 { get; private set; }


	public int _AchiveClearCount { get; private set; }


	/// <summary>
	/// Overwrites only rewards whose key is present; the others keep their previous values, so
	/// partial packets merge.
	/// </summary>
	public void AreaRewardUpdate(Dictionary<string, object> packetDic)
	{
		if(packetDic.ContainsKey("area_reward1"))
		{
			this._AreaReward1 = System.Convert.ToInt32(packetDic["area_reward1"]);
		}
		if(packetDic.ContainsKey("area_reward2"))
		{
			this._AreaReward2 = System.Convert.ToInt32(packetDic["area_reward2"]);
		}
		if(packetDic.ContainsKey("area_reward3"))
		{
			this._AreaReward3 = System.Convert.ToInt32(packetDic["area_reward3"]);
		}
	}

	public void ChangeState(Constants.ChapterIntroState State)
	{
		_State = State;
	}
}
