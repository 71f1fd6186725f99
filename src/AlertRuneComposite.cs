/*
 * Collects the item codes of rune design scrolls whose two craft materials the hero owns in the
 * required amounts, across every design type before Count. The list goes into a ListCondition, and
 * IsAlertableCondition rebuilds it on each call. It alerts only when the list is non-empty and
 * changed. Clicking opens the design crafting content and, when the rune create shop UI is found,
 * selects the first listed code.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlertRuneComposite : AlertBase
{
	private ListCondition<int> _runeList = new ListCondition<int>();

	public AlertRuneComposite( ) : base( Constants.AlertType.RuneComposite )
	{
	}

	public override bool SetNewCondition( )
	{
		List<int> composiableRunes = new List<int>();

		// GetValues returns members sorted by underlying value, so the break at Count also skips
		// any member numbered above it.
		var types = System.Enum.GetValues( typeof( RuneConstant.RuneDesignType ) );

		for ( int i = 0 ; i < types.Length ; i++ )
		{
			RuneConstant.RuneDesignType type = (RuneConstant.RuneDesignType) types.GetValue( i );

			//마지막 타입은  데이터가 아니니 루프를 빠져나온다.
			if ( type == RuneConstant.RuneDesignType.Count )
			{
				break;
			}

			//룬 백서
			List<ItemTableInfo> designList = SingletonBase<RuneManager>.Instance.GetDesignScrollList( type );

			for ( int j = 0 ; j < designList.Count ; j++ )
			{
				ItemTableInfo designInfo = designList[ j ];
				bool isComposiable = true;

				// Material slots 1 and 2 are both checked. A design fails if a slot code is 0, the
				// hero lacks the item, or the owned amount is short: needing 3 and owning 2 fails.
				for ( int k = 1 ; k <= 2 ; k++ )
				{
					int materialItemCod = 0;
					int materialItemAmount = 0;

					designInfo.GetCraftMaterialItemCode( k , out materialItemCod , out materialItemAmount );

					if ( materialItemCod == 0 )
					{
						isComposiable = false;
						break;
					}

					ItemBase ownItem = SingletonBase<ItemManager>.Instance.FindItem( SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq , materialItemCod );

					if ( ownItem == null )
					{
						isComposiable = false;
						break;
					}

					if ( ownItem._Amount < materialItemAmount )
					{
						isComposiable = false;
						break;
					}
				}

				// Contains keeps each code listed once, even if it appears under more than one
				// design type.
				if ( isComposiable && composiableRunes.Contains( designInfo._ItemCode ) == false )
				{
					composiableRunes.Add( designInfo._ItemCode );
				}
			}
		}

		_runeList.SetNewCondition( composiableRunes );

		if ( composiableRunes.Count == 0 )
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

		return (_runeList.IsConditionChanged());
	}

	public override void OnClickAlert( )
	{
		_runeList.ConditionEqualize();

		SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents( ContentsExcuteManager.ContentsType.CreateItemDesign , null , null , new object[] {  } );

		UIRuneCreateShop ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase( UIRuneCreateShop.GetDefaultName() ) as UIRuneCreateShop;

		// The cast gives null when the container isn't a UIRuneCreateShop, and the count check
		// guards the index below.
		if ( ui != null && _runeList.NewCondition.Count != 0 )
		{
			ui.SelectTab( _runeList.NewCondition[ 0 ] );
		}
	}

	public override void OnCloseContent( )
	{
		SetNewCondition();
		_runeList.ConditionEqualize();
	}
}
