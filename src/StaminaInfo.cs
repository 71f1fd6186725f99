/*
 * Tracks stamina: the current count, a level-based maximum from the data table, and the time since
 * the last recharge. That time is the server's elapsed seconds plus the realtimeSinceStartup
 * passed since SetInfo. Each polled CheckCreateStamina call adds at most one point through the
 * hero's character info, which calls SetInfo again.
 */
using UnityEngine;

public class StaminaInfo
{
	private float _initTime;
	private float _initPastTime;
	public float _PastTime;
	public int _RechargeTime;

	public StaminaInfo()
	{

	}

	public StaminaInfo (int ticketCount, int pastTime)
	{
		SetInfo (ticketCount, pastTime);
	}

	public int _TicketCount
    {
        get; private set;
    }

	public int _FillTicketCount
    {
        get; private set;
    }

	public bool _IsProgress;

	/// <summary>
	/// SetMaxStamina updates the flag again, so it reflects the new maximum. With charge time 300
	/// and pastTime 120, _PastTime here is 180; CheckCreateStamina later stores elapsed seconds in
	/// it instead.
	/// </summary>
	public void SetInfo(int ticketCount, int pastTime)
	{
		_TicketCount = ticketCount;
		_IsProgress = false;

		_initTime = Time.realtimeSinceStartup;
		_initPastTime = pastTime;

		_RechargeTime = SingletonBase<GameInfo>.Instance._userInfo._StaminaChargeTime;

		UpdateProgressFlag ();
		SetMaxStamina ();

        _PastTime = _RechargeTime - pastTime;

        SingletonBase<PushAlertManager>.Instance.SetPushAlert(PushAlertManager.eALERT_TYPE.STAMINA_FULL);
	}
	private void DispatchLocalPush()
	{
    }
	
	public void SetCurStamina(int ticketCount)
	{
		if (ticketCount < 0)
            return;
				
		_TicketCount = ticketCount;
		
		SetMaxStamina ();
		UpdateProgressFlag ();
        DispatchLocalPush();
	}
	
	public void SetMaxStamina()
	{
        // Needs the hero to exist, and reads stamina_max from row 310110000 plus the hero's normal
        // level.
        int seq = 310110000 + SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[0]._Value;
		
		_FillTicketCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(seq, "stamina_max");

		UpdateProgressFlag ();
	}
	
	public void UpdateProgressFlag()
	{
		if( _TicketCount < _FillTicketCount )
			_IsProgress = true;
		else
			_IsProgress = false;
	}
	
	public void CheckCreateStamina()
	{
		_PastTime = _initPastTime + (Time.realtimeSinceStartup - _initTime);

		// Stamina is produced only once the scene has finished loading and only in MyVillage or
		// Square; elsewhere the elapsed time keeps growing.
		if (_PastTime >= _RechargeTime)
		{
			// 스태미나 생산 대기 중이면 생산 처리.
			if( SingletonGameObjectBase<SceneManager>.Instance._IsLoadingCompleteCurrentScene == false )
				return;
			
			switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
			{
			case SceneType.MyVillage:
			case SceneType.Square:			
				_initPastTime = 0;
				_initTime = Time.realtimeSinceStartup;
					
				UpdateStamina();
				break;
			}
		}
	}
	
	private void UpdateStamina()
	{
		// At the maximum nothing is added even though the clock was already reset: with 10 of 10,
		// 11 exceeds the cap.
		int ticketCount = _TicketCount + 1;
        if (ticketCount <= _FillTicketCount)
        {
            SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info.SetStaminaInfo(ticketCount, 0);
            SingletonGameObjectBase<UIControlManager>.Instance.RefreshPropertyList();

			// 스태미너 리차지 될때 UI갱신해준다.
			string uiName = UIWorldmap.GetDefaultName();
			if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(uiName))
			{
				UIWorldmap uiWorldmapBase = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(uiName) as UIWorldmap;
				uiWorldmapBase.RefeshStamina();
			}
        }
    }

    #region Common Method

	/// <summary>
	/// Parses the server time with the ko-KR culture, converts it to UTC and subtracts the synced
	/// elapsed seconds from the charge time. A failed parse or a negative elapsed time returns the
	/// full charge time. With 300 and 120 elapsed it returns 180; past 300 it returns 0.
	/// </summary>
	public static int ConvertRemainTime (string strTime)
	{
		double _offset = 0.0;
		
		System.DateTime result = new System.DateTime();
		System.IFormatProvider format = new System.Globalization.CultureInfo ("ko-KR");
		
		if (System.DateTime.TryParse(strTime, format, System.Globalization.DateTimeStyles.None, out result))
		{
			System.DateTime converted = System.TimeZoneInfo.ConvertTimeToUtc(result);
			int elapsed = NetworkManager.instance.GetSyncTimeElapsed(converted);
			if (elapsed >= 0)
			{
				_offset = elapsed;
			}
		}
		
		int remainTime = SingletonBase<GameInfo>.Instance._userInfo._StaminaChargeTime - System.Convert.ToInt32 (_offset);
		if (remainTime < 0)
		{
			remainTime = 0;
		}
		
		return remainTime;
    }
    #endregion
}
