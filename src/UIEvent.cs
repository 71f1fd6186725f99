/*
 * Defines small event payloads for item, skill, pet, rune and play-mode actions; each is a
 * BaseEvent whose constructor stamps its own CommonEventType and copies its arguments into public
 * fields. Only ItemLevelUpEvent parses anything: it pulls an item code out of a nested response
 * dictionary. The rest store what they are given without checks, and list arguments are kept by
 * reference.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class ItemBuyEvent : BaseEvent
{
	public int			_code;

	public ItemBuyEvent( int code )
	{
		_code = code;

		_commonEventType = CommonEventType.ItemBuy;
	}
}

public class ItemExtractAllEvent : BaseEvent
{
	public ItemExtractAllEvent()
	{
		_commonEventType = CommonEventType.ItemExtractAll;
	}
}

public class ItemExtractGradeEvent : BaseEvent
{
	public int						_code;
	public UIConstants.eItemGrade	_grade;

	public ItemExtractGradeEvent( int code, UIConstants.eItemGrade grade )
	{
		_code = code;
		_grade = grade;

		_commonEventType = CommonEventType.ItemExtractGrade;
	}
}

public class ItemLevelUpEvent : BaseEvent
{
	public int			_code;

	/// <summary>
	/// Walks data["item_change_info"]["item_inven"], expecting a Dictionary and then an ArrayList
	/// of dictionaries. Any missing key or wrong type stops parsing and leaves _code at its default
	/// of 0.
	/// </summary>
	public ItemLevelUpEvent( Dictionary<string, object> data )
	{
		_commonEventType = CommonEventType.ItemLevelUp;

		if( data.ContainsKey( "item_change_info" ) )
		{
			Dictionary<string, object> changeInfo = data[ "item_change_info" ] as Dictionary<string, object>;
			if( null == changeInfo )
				return;

			if( !changeInfo.ContainsKey( "item_inven" ) )
				return;

			ArrayList changeItems = changeInfo[ "item_inven" ] as ArrayList;
			if( null == changeItems )
				return;

			// Each usable entry overwrites _code, so the last dictionary in the list wins: entries
			// with codes 101 then 205 leave _code at 205. Entries that are not dictionaries are
			// skipped.
			for( int i = 0; i < changeItems.Count; i++ )
			{
				Dictionary<string, object> item = changeItems[ i ] as Dictionary<string, object>;
				if( null == item )
					continue;

				// Convert.ToInt32 accepts a boxed number or a numeric string. An entry that lacks
				// item_code is not skipped; the dictionary indexer throws KeyNotFoundException
				// instead.
				_code = Convert.ToInt32( item[ "item_code" ] );
			}
		}
	}
}

public class ItemEvolveEvent : BaseEvent
{
	/// <summary>
	/// The item is identified by its serial string as passed, as in ItemEnchantEvent, while most
	/// other events here carry an int code.
	/// </summary>
	public string		_item_serial;

	public ItemEvolveEvent( string serial )
	{
		_commonEventType = CommonEventType.ItemEvolve;
		_item_serial = serial;
	}
}

public class ItemEnchantEvent : BaseEvent
{
	public string		_serial;

	public ItemEnchantEvent( string serial )
	{
		_serial = serial;

		_commonEventType = CommonEventType.ItemEnchant;
	}
}

public class ItemOptionChangeEvent : BaseEvent
{
	public int			_code;

	public ItemOptionChangeEvent( int code )
	{
		_code = code;

		_commonEventType = CommonEventType.ItemOptionChange;
	}
}

public class SkillLevelUpEvent : BaseEvent
{
	public int			_seq;

	public SkillLevelUpEvent( int seq )
	{
		_seq = seq;

		_commonEventType = CommonEventType.SkillLevelUp;
	}
}

public class SkillEvolveAllEvent : BaseEvent
{
	public int			_seq;

	public SkillEvolveAllEvent( int seq )
	{
		_seq = seq;

		_commonEventType = CommonEventType.SkillEvolveAll;
	}
}

public class PetLevelUpEvent : BaseEvent
{
	public int			_code;

	public PetLevelUpEvent( int code )
	{
		_code = code;

		_commonEventType = CommonEventType.PetLevelUp;
	}
}

public class PetEvolveEvent : BaseEvent
{
	public int			_code;

	public PetEvolveEvent( int code )
	{
		_code = code;

		_commonEventType = CommonEventType.PetEvolve;
	}
}

public class PetEnchantEvent : BaseEvent
{
	public int			_code;

	public PetEnchantEvent( int code )
	{
		_code = code;

		_commonEventType = CommonEventType.PetEnchant;
	}
}

public class RuneComposeEvent : BaseEvent
{
	public List<int>	_seqList;

	public RuneComposeEvent( List<int> seqList )
	{
		// The caller's list reference is stored as given, so later changes to that list show up in
		// this event.
		_seqList = seqList;

		_commonEventType = CommonEventType.RuneCompose;
	}
}

public class PlayInfiniteBattleEvent : BaseEvent
{
	public PlayInfiniteBattleEvent( int result )
	{
		_commonEventType = CommonEventType.PlayInfiniteBattle;
		_result          = result;
	}

	public int _result;
}

public class PlayBossRelayEvent : BaseEvent
{
	public PlayBossRelayEvent( bool complete )
	{
		_commonEventType = CommonEventType.PlayBossRelay;
		_complete        = complete;
	}

	public bool _complete;
}

public class PlayBossRaidEvent : BaseEvent
{
	public PlayBossRaidEvent()
	{
		_commonEventType = CommonEventType.PlayBossRaid;
	}
}

public class PlaySyncPvPEvent : BaseEvent
{
	public PlaySyncPvPEvent()
	{
		_commonEventType = CommonEventType.PlaySyncPvP;
	}
}

public class PlayAsyncPvPEvent : BaseEvent
{
	public PlayAsyncPvPEvent( int result )
	{
		_commonEventType = CommonEventType.PlayAsyncPvP;
		_result          = result;
	}

	public int _result;
}

public class PlayDailyDungeonEvent : BaseEvent
{
	public PlayDailyDungeonEvent()
	{
		_commonEventType = CommonEventType.PlayDailyDungeon;
	}
}
