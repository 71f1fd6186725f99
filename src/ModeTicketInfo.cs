/*
 * Holds a game mode's ticket and purchase counters, a settlement flag and its start and end times,
 * built either from values or from a server dictionary. Parse updates only the fields whose keys
 * are present, so it applies partial updates to an existing instance. _PurchaseRemain is set only
 * by the first constructor.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModeTicketInfo
{
	public enum TicketType
	{
		None = -1,
		Infinity = 0,
		BossRelay = 1
	}

	public ModeTicketInfo(int ticketCount, int ticketRemain, int ticketLimit
		, int purchaseCount, int purchaseRemain, int purchaseLimit
		, bool isSettlementing, string startTimeToStr, string endTimeToStr)
	{
		_TicketCount = ticketCount;
		_TicketRemain = ticketRemain;
		_TicketLimit = ticketLimit;

		_PurchaseCount = purchaseCount;
		_PurchaseRemain = purchaseRemain;
		_PurchaseLimit = purchaseLimit;

		_IsSettlementing = isSettlementing;
		
		_StartTimeToStr = startTimeToStr;
		_EndTimeToStr = endTimeToStr;
	}

	public ModeTicketInfo(Dictionary<string, object> ticketDataDic)
	{
		Parse(ticketDataDic);
	}

	public int _TicketCount { get; private set; }
	public int _TicketRemain { get; private set; }
	public int _TicketLimit { get; private set; }
	public int _PurchaseCount { get; private set; }
	public int _PurchaseRemain { get; private set; }
	public int _PurchaseLimit { get; private set; }
	public bool _IsSettlementing { get; private set; }
	public string _StartTimeToStr { get; private set; }
	public string _EndTimeToStr { get; private set; }
		
	/// <summary>
	/// Values go through Convert.ToInt32, so a non-numeric value throws.
	/// </summary>
	public void Parse(Dictionary<string, object> ticketDataDic)
	{
		if (ticketDataDic.ContainsKey("ticket"))
		{
			_TicketCount = System.Convert.ToInt32(ticketDataDic["ticket"]);
		}

		if (ticketDataDic.ContainsKey("refresh_remain"))
		{
			_TicketRemain = System.Convert.ToInt32(ticketDataDic["refresh_remain"]);
		}

		if (ticketDataDic.ContainsKey("ticket_limit"))
		{
			_TicketLimit = System.Convert.ToInt32(ticketDataDic["ticket_limit"]);
		}

		if (ticketDataDic.ContainsKey("purchase_ticket"))
		{
			_PurchaseCount = System.Convert.ToInt32(ticketDataDic["purchase_ticket"]);
		}

		if (ticketDataDic.ContainsKey("purchase_ticket_limit"))
		{
			_PurchaseLimit = System.Convert.ToInt32(ticketDataDic["purchase_ticket_limit"]);
		}

		if (ticketDataDic.ContainsKey("settlement"))
		{
			// Only the number 1 sets the flag; any other number clears it.
			_IsSettlementing = (System.Convert.ToInt32(ticketDataDic["settlement"]) == 1);
		}

		// If settlement_time is not a dictionary, or has no start, parsing stops and the end time
		// keeps its old value. The last three characters of each time string are cut off, so
		// "12:30:45" becomes "12:30". Each string needs at least three characters for Remove to
		// succeed.
		if (ticketDataDic.ContainsKey("settlement_time"))
		{
			var settlementTimeDic = ticketDataDic["settlement_time"] as Dictionary<string, object>;
			if(settlementTimeDic == null)
			{
				Debug.LogError("settlementTimeDic == null");
				return;
			}

			if (settlementTimeDic.ContainsKey("start") == false)
			{
				return;
			}

			string startTimeStr = settlementTimeDic["start"] as string;
			_StartTimeToStr = startTimeStr.Remove(startTimeStr.Length - 3, 3);

			if (settlementTimeDic.ContainsKey("end"))
			{
				string endTimeStr = settlementTimeDic["end"] as string;
				_EndTimeToStr = endTimeStr.Remove(endTimeStr.Length - 3, 3);
			}
		}
	}
}
