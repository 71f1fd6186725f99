/*
 * Tracks one stage's clear, reward, achievement, play and ticket counters, built from explicit
 * values or merged from server packet dictionaries through UpdateStageInfo. Each update overwrites
 * only the fields whose key appears, so repeated calls merge partial packets into the same
 * instance. Achieves always holds three slots, mapped to stage_achieve1 through stage_achieve3.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageInfo
{
	public StageInfo(int code, int clear, int reward)
	{
		this.Code = code;
		this.Clear = clear;
		this.Reward = reward;

		// Allocates the same three slots that UpdateStageInfo fills by index.
		this.Achieves = new int[3];
	}

	public StageInfo(Dictionary<string, object> packetDic)
	{
		// Delegates entirely to UpdateStageInfo; a null dictionary only logs an error and leaves
		// every field at its default.
		this.UpdateStageInfo(packetDic);
	}

	public int Code { get; protected set; }

	public int AreaCode { get; protected set; }

	public int Clear { get; protected set; }

	public int Reward { get; protected set; }

	public int PlayCount { get; protected set; }

	public int[] Achieves { get; protected set; }

	public int TicketCount { get; set; }

	public int TicketDailyBuyCount { get; set; }

	public string TicketUseDate { get; protected set; }

	public int SkipTicketCountMax { get; set; }

	public int SkipTicketCount { get; set; }

	public void SetStageAchieves(int[] achieves)
	{
		// Arrays of a different length are ignored, leaving the old achievement values untouched.
		if(this.Achieves.Length == achieves.Length)
		{
			for(int i = 0; i < this.Achieves.Length; i++)
			{
				this.Achieves[i] = achieves[i];
			}
		}
	}

	public void SetStageClear(int clear)
	{
		this.Clear = clear;
	}

	public bool IsBuyTicket()
	{
		// Any positive daily buy count gives true; for example 0 gives false and 2 gives true.
		return (this.TicketDailyBuyCount > 0) ? true : false;
	}

	public void UpdateStageInfo(Dictionary<string, object> data)
	{
		if(data == null)
		{
			Debug.LogError("data is null");
			return;
		}

		if(data.ContainsKey("stage_code"))
		{
			this.Code = System.Convert.ToInt32(data["stage_code"]);
		}

		if(data.ContainsKey("area_code"))
		{
			this.AreaCode = System.Convert.ToInt32(data["area_code"]);
		}

		// Packet-built instances reach here with no array, so three slots are allocated before
		// indexing; later updates reuse the existing array.
		if(this.Achieves == null)
			this.Achieves = new int[3];

		if(data.ContainsKey("stage_achieve1"))
		{
			this.Achieves[0] = System.Convert.ToInt32(data["stage_achieve1"]);
		}

		if(data.ContainsKey("stage_achieve2"))
		{
			this.Achieves[1] = System.Convert.ToInt32(data["stage_achieve2"]);
		}

		if(data.ContainsKey("stage_achieve3"))
		{
			this.Achieves[2] = System.Convert.ToInt32(data["stage_achieve3"]);
		}

		if(data.ContainsKey("stage_skip_count"))
		{
			this.SkipTicketCount = System.Convert.ToInt32(data["stage_skip_count"]);

			// The maximum comes from the hero's instant stage ticket and is read only when a skip
			// count arrives; if that ticket is null, SkipTicketCountMax keeps its earlier value.
			var info = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
			if(info._InstantStageTicket != null)
			{
				this.SkipTicketCountMax = info._InstantStageTicket._StageTicketMax;
			}
		}

		if(data.ContainsKey("stage_ticket_count"))
		{
			this.TicketCount = System.Convert.ToInt32(data["stage_ticket_count"]);
		}

		if(data.ContainsKey("stage_ticket_daily_buy_count"))
		{
			this.TicketDailyBuyCount = System.Convert.ToInt32(data["stage_ticket_daily_buy_count"]);
		}

		if(data.ContainsKey("stage_play_count"))
		{
			this.PlayCount = System.Convert.ToInt32(data["stage_play_count"]);
		}

		if(data.ContainsKey("ticket_use_date"))
		{
			// Kept as the raw string from the packet, without parsing it into a date.
			this.TicketUseDate = System.Convert.ToString(data["ticket_use_date"]);
		}
	}
}
