/*
 * Turns the async PvP ticket count from AsyncPvpManager's daily info into an alert condition. The
 * alert shows only when tries remain and IsConditionChanged reports a change. Clicking equalizes
 * the condition and opens the async PvP content.
 */
using UnityEngine;

public class AlertAsyncPVP : AlertBase
{
	protected ValueCondition<int>	_asyncPvpTicketCount = new ValueCondition<int>( 0 , 0 );

	public AlertAsyncPVP( ) : base( Constants.AlertType.AsyncPVP )
	{
	}

	public override bool SetNewCondition( )
	{
		if ( SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo == null )
		{
			return(false);
		}

		int entryLimit = SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._TargetLimit;
		// Remaining tries are _TargetLimit minus _Target, floored at zero: limit 5 and target 3
		// give 2, and target 6 gives 0, which means no alert.
		int tryCount = entryLimit - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target > 0 ? entryLimit - SingletonGameObjectBase<AsyncPvpManager>.Instance._DailyInfo._Ticket._Target : 0;

		_asyncPvpTicketCount.SetNewCondition( tryCount );

		if ( tryCount <= 0)
		{
			return(false);
		}

		return(true);
	}

	public override bool IsAlertableCondition( )
	{
		if ( SetNewCondition() == false)
		{
			return(false);
		}

		return(_asyncPvpTicketCount.IsConditionChanged());
	}

	public override void OnClickAlert( )
	{
		_asyncPvpTicketCount.ConditionEqualize();

		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.AsyncPvp , null , null , null );
	}

	public override void OnCloseContent( )
	{
		SetNewCondition();
		_asyncPvpTicketCount.ConditionEqualize();
	}
}
