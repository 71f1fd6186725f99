/*
 * Holds async actions and calls HandleUpdate on each once per Unity Update, dropping those that
 * reach Complete. AddAsyncAction runs one update at once, so an action that completes immediately
 * is never stored.
 */
using System.Collections.Generic;

using UnityEngine;

public class AsyncActionManger : SingletonGameObjectBase<AsyncActionManger>
{
	List<IAsyncAction> _asyncActionList = new List<IAsyncAction>();

	public AsyncActionManger( ) : base()
	{
	}

	public void AddAsyncAction( IAsyncAction asyncAction )
	{
		asyncAction.HandleUpdate();
		if ( asyncAction.CurrentActionState != AsyncActionState.Complete )
		{
			this._asyncActionList.Add( asyncAction );
		}
	}

	private void Update( )
	{
		// Completed actions are gathered first and removed after the loop, so the list isn't
		// changed while indexed.
		List<IAsyncAction> tempList = new List<IAsyncAction>();

		for ( int i = 0 ; i < _asyncActionList.Count ; i++ )
		{
			_asyncActionList[ i ].HandleUpdate();
			if ( _asyncActionList[ i ].CurrentActionState == AsyncActionState.Complete )
			{
				tempList.Add( _asyncActionList[ i ] );
			}
		}

		for ( int i = 0 ; i < tempList.Count ; i++ )
		{
			_asyncActionList.Remove( tempList[i] );
		}
	}
}
