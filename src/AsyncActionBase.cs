/*
 * Base for actions that HandleUpdate drives each frame. In Wait, ActionConditionUpdate runs, and
 * ActionProccess follows in the same call only if the state is then Progress. In Progress, only
 * ActionProccess runs. In Complete, nothing runs.
 */
using System;

using UnityEngine;

public class AsyncActionBase : IAsyncAction
{
	private AsyncActionState _currentActionState;

	public AsyncActionBase( )
	{
	}

	public AsyncActionState CurrentActionState
	{
		get
		{
			return this._currentActionState;
		}
	}

	public void HandleUpdate( )
	{
		switch ( _currentActionState)
		{
			case AsyncActionState.Wait:
				ActionConditionUpdate();
				if(_currentActionState == AsyncActionState.Progress)
				{
					ActionProccess();                    
				}
				break;
			case AsyncActionState.Progress:
				ActionProccess();
				break;
			case AsyncActionState.Complete:
				break;
		}
	}

	protected void Enter( )
	{
		EnterProccess( );

		// The state is set after EnterProccess runs, so EnterProccess still sees the earlier
		// state.
		_currentActionState = AsyncActionState.Wait;
	}

	protected virtual void EnterProccess( )
	{

	}

	protected virtual void ActionConditionUpdate( )
	{

	}

	protected virtual void ActionProccess( )
	{

	}
}
