/*
 * Tracks a mode's tickets as a maximum from VIP benefits minus the tickets used: with a maximum of
 * 5 and 2 used, _TicketCount is 3.
 */
using UnityEngine;

public class TicketInfo
{
	public enum TicketType
	{
		None = -1,
		Infinity = 0,
		PVP = 1,
		BossRealy = 2
	}
	public TicketType _Type{ get; private set; }
	private int _usingTicketCount;
	public int _TicketCount{ get { return _FillTicketCount - _usingTicketCount; } }
	public int _FillTicketCount{ get; private set; }
	private bool _IsReceiveWait;
	

	public TicketInfo(TicketType type, int ticketCount)
	{
		SetInfo(type, ticketCount);
	}
	
	public void SetInfo(TicketType type, int ticketCount)
	{
		_Type = type;
		_usingTicketCount = ticketCount;
		
		RefreshMaxTicketCount();
	}
	
	public void SetCurTicketCount(int ticketCount)
	{
		// Negative counts are ignored, and the maximum is not recalculated.
		if (ticketCount < 0)
            return;
		
		_usingTicketCount = ticketCount;
	}

	public void RefreshMaxTicketCount()
	{
		// None matches no case and keeps the previous maximum.
		switch (_Type)
		{
		case TicketType.PVP:
			
			int pvpCount = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue(BenefitType.pvp_count);

			int eventCode = SingletonGameObjectBase<EventManager>.Instance.GetDailyEventCode();
			// Only this one daily event code raises the PVP maximum by event_value percent: with
			// 10 tickets and event_value 50, 10 * 0.5 adds 5, giving 15.
			if (eventCode > 0 && eventCode == 560301001)//특정 이벤트에만 생기도록 별도 조치가 필요합니다(이벤트 코드 에러 대비)
			{
				float eventValue = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(eventCode, "event_value") * 0.01f;
				pvpCount += System.Convert.ToInt32(pvpCount * eventValue);
			}

			_FillTicketCount = pvpCount;
			break;
			
		case TicketType.Infinity:
			_FillTicketCount = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue (BenefitType.infinite_count);
			break;
			
		case TicketType.BossRealy:
			_FillTicketCount = (int)SingletonGameObjectBase<VipBenefitInfo>.Instance.GetBenefitValue (BenefitType.bossrelay_count);
			break;
		}
	}
	
}
