using UnityEngine;

/// <summary>
/// Base monster state.
/// </summary>
public class BaseMonsterState : State<object>
{
	protected MonsterRootBase _owner;
	
	protected BaseMonsterState(NpcRootBase owner)
	{
		// Null when the owner is not a MonsterRootBase.
		_owner = owner as MonsterRootBase;
	}
}
