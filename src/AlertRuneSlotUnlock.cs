/*
 * Alerts when a rune slot opens at exactly the hero's current level. Both SetNewCondition and
 * OnInitialize walk the RuneSlot table rows in the order GetCodes returns them. The walk skips
 * rows above the hero level and halts at the first paid row whose page isn't bought.
 * SetNewCondition records only rows reached at exactly the hero level, while OnInitialize records
 * the last reached row of any level as the old condition that IsConditionChanged is checked
 * against.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertRuneSlotUnlock : AlertBase
{
	protected ValueCondition<int> _runeSlotCode = new ValueCondition<int>( 0 , 0 );

	public AlertRuneSlotUnlock( ) : base( Constants.AlertType.RuneSlotUnlock )
	{
	}

	public override bool SetNewCondition( )
	{
		int heroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[ 0 ]._Value;

		// tmpEmptyPageCount starts at 1 and grows by one per paid row whose next page is bought. A
		// free row reached after a halt is never seen, because the halt ends the walk.
		int tmpEmptyPageCount = 1;
		int tmpCanUnlockSlotCode = 0;

		//현재 룬 슬롯을 오픈 가능한 상태인지 체크
		List<int> unlockTypeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes( GameUtil.GetCategoryCode( Constants.CodeTableCategory.RuneSlot ) );

		for ( int i = 0 ; i < unlockTypeList.Count ; i++ )
		{
			int needLevel = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( unlockTypeList[ i ] , "need_lv" );

			int unlockConsumitionHerocoin = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( unlockTypeList[ i ] , "unlock_price_herocoin" );

			//레벨 체크
			if(needLevel > heroLevel )
			{
				continue;
			}

			//유저 재화로 구매해야함
			if(unlockConsumitionHerocoin > 0)
			{
				//구매가 되어있지 않으면 구매 가능 없음
				if(SingletonBase<RuneManager>.Instance.IsRunePageBuy( tmpEmptyPageCount+1 ) == false)
				{
					break;
				}

				//구매가 되어있으면 구매 확장된 슬롯 개수 늘림
				tmpEmptyPageCount++;
			}

			//레벨이 정확히 일치하는 경우만 알려주기
			if(needLevel == heroLevel)
			{
				// Later rows at the same level overwrite earlier ones. Example: with hero level 20
				// and free rows needing 10 and 20, the row needing 20 is kept; at hero level 21
				// the result is 0 and there is no alert.
				tmpCanUnlockSlotCode = unlockTypeList[ i ];
			}
		}

		_runeSlotCode.SetNewCondition( tmpCanUnlockSlotCode );

		if ( tmpCanUnlockSlotCode <= 0 )
		{
			return (false);
		}

		return (true);
	}

	public override bool IsAlertableCondition( )
	{
		if ( SetNewCondition() == false )
		{
			return (false);
		}

		return (_runeSlotCode.IsConditionChanged());
	}

	public override void OnClickAlert( )
	{
		_runeSlotCode.ConditionEqualize();

		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.ManageRune );
	}

	public override void OnCloseContent( )
	{
		SetNewCondition();
		_runeSlotCode.ConditionEqualize();
	}

	public override void OnInitialize( )
	{
		int heroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[ 0 ]._Value;

		int tmpEmptyPageCount = 1;
		int tmpCanUnlockSlotCode = 0;

		//현재 룬 슬롯을 오픈 가능한 상태인지 체크
		List<int> unlockTypeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes( GameUtil.GetCategoryCode( Constants.CodeTableCategory.RuneSlot ) );

		for ( int i = 0 ; i < unlockTypeList.Count ; i++ )
		{
			int needLevel = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( unlockTypeList[ i ] , "need_lv" );

			int unlockConsumitionHerocoin = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( unlockTypeList[ i ] , "unlock_price_herocoin" );

			//레벨 체크
			if(needLevel > heroLevel )
			{
				continue;
			}

			//유저 재화로 구매해야함
			if(unlockConsumitionHerocoin > 0)
			{
				//구매가 되어있지 않으면 구매 가능 없음
				if(SingletonBase<RuneManager>.Instance.IsRunePageBuy( tmpEmptyPageCount+1 ) == false)
				{
					break;
				}

				//구매가 되어있으면 구매 확장된 슬롯 개수 늘림
				tmpEmptyPageCount++;
			}

			// Unlike SetNewCondition, every reached row is recorded whatever its level. With hero
			// level 21 and free rows needing 10 and 20, the row needing 20 is kept.
			tmpCanUnlockSlotCode = unlockTypeList[ i ];
		}

		_runeSlotCode.SetOldCondition( tmpCanUnlockSlotCode );
	}
}
