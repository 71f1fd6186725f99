/*
 * Schedules local push notifications whose enum values serve both as table codes for the message
 * text and as notification ids. SetPushAlert cancels the pending notification for a type, works
 * out a delay in seconds from hero stamina, instant-stage tickets or a configured hour of day, and
 * reschedules only when the delay is positive and the table has a description. Nothing is changed
 * while the user's push alarm setting is 0.
 */
using OBTARIX;
using MsgPack;

using System;

public class PushAlertManager : SingletonBase<PushAlertManager>
{
	public enum eALERT_TYPE
	{
		STAMINA_FULL = 920902001,
		STAGE_INSTANT = 920902002,
		GACHA = 920902003,
		LOGIN = 920902004,
		GIFT_STAMINA_1 = 920902005,
		GIFT_STAMINA_2 = 920902006,
	}

	public void SetPushAlert(eALERT_TYPE t)
	{
		if (SingletonBase<GameInfo>.Instance._userInfo._PushAlarm == 0)
			return;

		// The cancel comes before the delay is computed, so types without a case (GACHA, LOGIN) or
		// with a non-positive delay end with no pending notification.
		NativeManager.Instance.CancelSelfPush((int)t);

		int sec = 0;

		switch (t)
		{
			case eALERT_TYPE.STAMINA_FULL:
				sec = SetPushStamina();
				break;
			case eALERT_TYPE.STAGE_INSTANT:
				sec = SetPushStageInstant();
				break;
			case eALERT_TYPE.GIFT_STAMINA_1:
				sec = SetPushGiftStamina(800402502);
				break;
			case eALERT_TYPE.GIFT_STAMINA_2:
				sec = SetPushGiftStamina(800402503);
				break;
		}

		if (sec <= 0)
			return;

		if (DataTable.Instance.HasData((int)t, "description"))
		{
			NativeManager.Instance.GenerateSelfPush(
				LocalizationUtil.GetMent((int)t),
				sec,
				(int)t);
		}
	}
	
	public void Clear()
	{
		NativeManager.Instance.CancelSelfNotificationAll();
	}

	/// <summary>
	/// A missing field gives 0; the table value is read as a float and truncated to int.
	/// </summary>
	int GetValue(int code, string field)
	{
		int value = 0;

		if (DataTable.Instance.HasData(code, field) == false)
			return value;

		value = (int)(float)DataTable.Instance.GetData(code, field);
		
		return value;
	}

	/// <summary>
	/// Remaining free-gacha cooldown: cooltime minutes times 60, minus elapsed seconds.
	/// </summary>
	int SetPushGacha()
	{
		float pastTime = InGamePurchaseManager.Instance.GetPastTime(250510101);
		int cooltime = (int)DataTable.Instance.GetData(250510101, "free_gacha_cooltime");
		int sec = (cooltime * 60) - (int)pastTime;
		return sec;
	}

	/// <summary>
	/// 인스턴트 스테이지 추가까지 남은 시간
	/// </summary>
	/// <returns></returns>
	int SetPushStageInstant()
	{
		int sec = 0;

		InstantStageTicket ticket = CharacterManager.Instance._Hero._Info._InstantStageTicket;
		if (ticket == null)
			return sec;

		//full 이라면
		if (ticket._Current >= ticket._Max)
			return sec;

		// For example, 2 of 5 tickets gives fillCount 3; one ticket is already recharging, leaving
		// 2, and with 100s remaining and 600s per ticket the delay is 100 + 2*600 = 1300s.
		int fillCount = ticket._Max - ticket._Current;

		if (fillCount <= 0)
			return sec;


		fillCount -= 1;
		

		sec = (int)ticket._OnceRechargeRemainTime;

		float recharge = GetValue(800404002, "value");  //1티켓 차는데 필요한 시간 (초)  800404002

		sec += (int)recharge * fillCount;

		return sec;

	}

	/// <summary>
	/// 스테미나가 충족 되기 까지 남은 시간
	/// </summary>
	/// <returns></returns>
	int SetPushStamina()
	{
		StaminaInfo info = CharacterManager.Instance._Hero._Info._Stamina;
		int sec = 0; 

		if(info == null)
			return sec;

		//full 이라면
		if (info._TicketCount >= info._FillTicketCount)
			return sec;

		int fillCount = info._FillTicketCount - info._TicketCount;

		if (fillCount <= 0)
			return sec;


		fillCount -= 1;
		// Time left on the ticket currently recharging is the recharge time minus the elapsed
		// time.
		sec = info._RechargeTime - (int)info._PastTime;

		float recharge = GetValue(800401006, "value");

		sec += (int)recharge * fillCount;

		return sec;
	}

	int SetPushLogin()
	{
		float delayTime = GetValue(800402501, "value");
		return (int)delayTime;
	}

	/// <summary>
	/// Seconds until the configured hour of day; at 14:30 with hour 12 the target is tomorrow
	/// 12:00, giving 77400s, while at 12:30 the target is today 12:00 and the negative result
	/// schedules nothing.
	/// </summary>
	int SetPushGiftStamina(int code)
	{
		int hour = GetValue(code, "value");

		if (hour <= 0)
			return 0;
			
		int addDay = 0;

		DateTime start = System.DateTime.Now;

		if (start.Hour > hour)
			addDay++;
		
		DateTime end = start.Date.AddDays(addDay).AddHours(hour);

		TimeSpan span = end - start;

		int sec = (int)span.TotalSeconds;

		return sec;
	}

}
