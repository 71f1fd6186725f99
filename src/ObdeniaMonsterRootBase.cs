using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Obdenia, the boss of the first stage. In party play its entrance is played on every device
/// at once, so the entrance states it goes through are not sent to the others
/// (SetNotSendStates names them); StartBossDirection and EndBossDirection bracket it.
/// </summary>
public class ObdeniaMonsterRootBase : MonsterRootBase
{
	private static readonly HashSet<Constants.ObjectState> _notSendStates = new HashSet<Constants.ObjectState>();

	public bool _IsBossDirection { get; private set; }

	/// <summary>
	/// Marks the boss entrance states as played locally on each device.
	/// </summary>
	public static void SetNotSendStates()
	{
		_notSendStates.Add(Constants.ObjectState.ActorBossDirection);
		_notSendStates.Add(Constants.ObjectState.ActorBossIntro);
	}

	public static bool IsNotSendState(Constants.ObjectState state)
	{
		return _notSendStates.Contains(state);
	}

	/// <summary>
	/// The boss roars in place while its entrance plays.
	/// </summary>
	public void StartBossDirection()
	{
		_IsBossDirection = true;
		string aniName = Constants.ActorCommonAniName.roar_001.ToString();
		if (_AnimationController != null && _AnimationController.IsHaveClip(aniName))
		{
			_AnimationController.Play(aniName, WrapMode.Once, true);
		}
	}

	/// <summary>
	/// The entrance is over: the boss starts thinking about its first move.
	/// </summary>
	public void EndBossDirection()
	{
		_IsBossDirection = false;
		ChangeState(Constants.ObjectState.ActorNextActionThink, false);
	}
}
