/*
 * Finds the next rune page the hero could buy by walking RuneSlot table rows in the order GetCodes
 * returns them. The first page that isn't bought becomes the new condition. Zero means nothing to
 * offer, so there is no alert. OnInitialize seeds the old condition with the highest bought page.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertRunePageUnlock : AlertBase
{
	protected ValueCondition<int> _runePageCode = new ValueCondition<int>( 0 , 0 );

	public AlertRunePageUnlock( ) : base( Constants.AlertType.RunePageUnlock )
	{
	}

	public override bool SetNewCondition( )
	{
		int heroLevel = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Levels[ 0 ]._Value;

		// usedPage starts at 1 and rises once for each reachable paid row whose next page is
		// bought. Free rows leave it alone. Example: at hero level 30, with paid rows needing
		// levels 10 and 20, page 2 bought and page 3 not, usedPage becomes 2 and the walk stops
		// with page 3.
		int usedPage = 1;
		int tmpUnlockPage = 0;

		//현재 룬 슬롯을 오픈 가능한 상태인지 체크
		List<int> unlockTypeList = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes( GameUtil.GetCategoryCode( Constants.CodeTableCategory.RuneSlot ) );

		for ( int i = 0 ; i < unlockTypeList.Count ; i++ )
		{
			int needLevel = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( unlockTypeList[ i ] , "need_lv" );

			int unlockConsumitionHerocoin = (int) SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData( unlockTypeList[ i ] , "unlock_price_herocoin" );

			// Rows above the hero level are skipped with continue, not break, so later rows with
			// lower levels are still counted.
			if ( needLevel > heroLevel )
			{
				continue;
			}
			else if ( unlockConsumitionHerocoin > 0 )
			{
                //구매가 되어있지 않으면 구매 안내
                if ( SingletonBase<RuneManager>.Instance.IsRunePageBuy( usedPage + 1 ) == false )
				{
					tmpUnlockPage = usedPage + 1;
					break;
				}

				usedPage++;
			}
		}

		_runePageCode.SetNewCondition(tmpUnlockPage);

		if ( tmpUnlockPage <= 0 )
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

		return (_runePageCode.IsConditionChanged());
	}

	public override void OnClickAlert( )
	{
		_runePageCode.ConditionEqualize();

		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.ManageRune );
	}

	public override void OnCloseContent( )
	{
		SetNewCondition();
		_runePageCode.ConditionEqualize();
	}

	public override void OnInitialize( )
	{
		int tmpUnlockPage = 1;

		// Keeps the highest bought page from 1 to _RuneMaxPage. If none is bought, the value stays
		// 1.
		for ( int pageIndex = tmpUnlockPage ; pageIndex <= RuneConstant.RuneCommonInfo._RuneMaxPage ; pageIndex++ )
		{
			if ( SingletonBase<RuneManager>.Instance.IsRunePageBuy( pageIndex ) == true )
			{
				tmpUnlockPage = pageIndex;
			}
		}

		_runePageCode.SetOldCondition( tmpUnlockPage );
	}
}
