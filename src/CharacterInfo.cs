/*
 * Holds the player's own character: identity, two levels and two experience values, protected
 * currency counters, stamina, instant stage tickets and per-mode tickets. As a struct it is copied
 * on assignment, but its arrays, dictionary and ticket objects are references shared by every
 * copy. Level lookups read data table rows numbered 310110000 plus the level for normal levels,
 * and 310210000 plus the level for paragon levels.
 */
using UnityEngine;
using System.Collections.Generic;
using Constants;

public struct CharacterInfo
{
	public int _Sequence;
	public string _Name;
	public int _CharacterClassCode;
    public ProtectedInt _Gs;
    public ProtectedInt[] _Levels;
    public int[] _Exps;
    public ProtectedInt _Gold;
    public ProtectedInt _HeroCoin;
    public ProtectedInt _RedTicket;
    public ProtectedInt _Powder;
	public ProtectedInt _PremiumPowder;
	public ProtectedInt _AsyncLeagueCoin;
	public ProtectedInt _SyncCoin;
	public ProtectedInt _Daily_gold_buy_count; // 일일 골드 구매 횟수
	public ProtectedInt _Gacha_Count;
	public int _BuffCode;
	public StaminaInfo _Stamina;
    public InstantStageTicket _InstantStageTicket;
    public Dictionary<ModeTicketInfo.TicketType, ModeTicketInfo> _ModeTickets;

	/// <summary>
	/// levels and exps need at least two entries, and only the first two are copied. Currencies
	/// that are not passed start at zero.
	/// </summary>
	public CharacterInfo(int seq, int classCode, string name, int[] levels, int[] exps, int gs, int gold = 0, int heroCoin = 0)
	{
		_Sequence = seq;
		_Name = name;
		_CharacterClassCode = classCode;
		
		_Levels = new ProtectedInt[2];
		_Levels[0]._Value = levels[0];
		_Levels[1]._Value = levels[1];

		_Exps = new int[2];
		_Exps[0] = exps[0];
		_Exps[1] = exps[1];
		
		_Gs = new ProtectedInt();
		_Gs._Value = gs;
		_Gold = new ProtectedInt();
		_Gold._Value = gold;
		_HeroCoin = new ProtectedInt();
		_HeroCoin._Value = heroCoin;
		_Powder = new ProtectedInt();
		_Powder._Value = 0;
		_PremiumPowder = new ProtectedInt();
		_PremiumPowder._Value = 0;
		_AsyncLeagueCoin = new ProtectedInt();
		_AsyncLeagueCoin._Value = 0;
		_SyncCoin = new ProtectedInt();
		_SyncCoin._Value = 0;
		_BuffCode = 0;
		_Daily_gold_buy_count = new ProtectedInt();
		_Daily_gold_buy_count._Value = 0;
		_RedTicket = new ProtectedInt ();
		_RedTicket._Value = 0;
		_Gacha_Count = new ProtectedInt ();
		_Gacha_Count._Value = 0;
        _InstantStageTicket = new InstantStageTicket();

        _Stamina = new StaminaInfo ();
		_ModeTickets = new Dictionary<ModeTicketInfo.TicketType, ModeTicketInfo>();
    }

	/// <summary>
	/// Reads the mode_bossrelay_league column of the normal-level row and casts the number to
	/// LeagueType, so level 25 reads row 310110025.
	/// </summary>
	public static LeagueType GetLeagueType(int level)
	{
		int leagueValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(310110000+level, "mode_bossrelay_league");
		return (LeagueType)leagueValue;
	}
	
	public LeagueType GetLeagueType()
	{
		return GetLeagueType(_Levels[0]._Value);
	}

	public int[] GetLevels()
	{
		return new int[] { GetLevel(LevelType.Normal), GetLevel(LevelType.Paragon) };
	}

	/// <summary>
	/// Any type other than Paragon uses the normal base: level 25 gives 310110025, or 310210025 for
	/// Paragon.
	/// </summary>
	public static int GetLevelCode(int level, LevelType type)
	{
		switch (type) 
		{
			case LevelType.Paragon: return 310210000 + level;
			default				  : return 310110000 + level;
		}

	}

    public void SetStaminaInfo(int ticketCount, int pastTime)
    {
		_Stamina.SetInfo (ticketCount, pastTime);
	}
	
	public void SetStaminaCount(int count)
	{
		_Stamina.SetCurStamina(count);
	}

	public void RefreshMaxStamina()
	{
		_Stamina.SetMaxStamina ();
	}
	public void SetTicketInfo(TicketInfo.TicketType type, int ticketCount)
	{
	}

	/// <summary>
	/// An existing entry is reparsed in place, so fields whose keys are missing from ticketDic keep
	/// their earlier values.
	/// </summary>
	public void SetParseTicketInfo(ModeTicketInfo.TicketType modeType, Dictionary<string, object> ticketDic)
	{
		if (_ModeTickets.ContainsKey(modeType) == false)
		{
			_ModeTickets.Add(modeType, new ModeTicketInfo(ticketDic));
		}
		else
		{
			_ModeTickets[modeType].Parse(ticketDic);
		}
	}
	
	public void SetTicketCount(TicketInfo.TicketType type, int count) {}
	public void RefreshTicketMax() {}

	/// <summary>
	/// Asks stamina to check for a recharge only while it is below its maximum.
	/// </summary>
	public void AddTicketTime()
	{
		if (_Stamina == null) { return; }
		if (_Stamina._IsProgress)
		{
			_Stamina.CheckCreateStamina();
		}
	}
	
	public bool IsEnableTicketCharge ()
	{
		if (_Stamina != null && _Stamina._FillTicketCount > _Stamina._TicketCount)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// The enum value is used as the array index, so only values 0 and 1 are valid.
	/// </summary>
	public int GetLevel(LevelType levelType)
	{
		return _Levels[(int)levelType]._Value;
	}

	public int GetExp(LevelType levelType)
	{
		return _Exps[(int)levelType];
	}
}
