using System;
using UnityEngine;

/// <summary>
/// A party or PvP member on another device: its class actor repeats the moves, attacks and
/// states the other device sends (through StateHandle).
/// </summary>
public class P2PPuppet : CharacterBase
{
	public P2PPuppetStateHandler StateHandle { get; protected set; }

	public int _UserSeq { get; protected set; }

	public int _VipLevel { get; protected set; }

	public int _WeaponeForgeLevel { get; protected set; }

	public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
	{
		_VipLevel = vipLevel;
		_WeaponeForgeLevel = weaponeForgeLevel;
	}

	public void CreateActor(int userSeq, Vector3 position, Vector3 look, Action completeAction)
	{
		_UserSeq = userSeq;
		_ActorRoot = FakePartyHero.LoadClassActor(this, Constants.ActorExistType.Puppet | Constants.ActorExistType.Player, position, look);
		if (_ActorRoot == null)
		{
			return;
		}
		// In a PVP match the other hero stands in the puppets' group, which the hero's side is
		// hostile to (Player.SetForceGroup), and is hostile to the players'.
		if (SingletonBase<GameInfo>.Instance._FieldPlayType == FieldPlayType.PVP)
		{
			_ActorRoot.ChangeForceGroup(Constants.ForceGroupType.Puppet);
			_ActorRoot._HostileForceGroup = Constants.ForceGroupType.Player;
		}
		StateHandle = new P2PPuppetStateHandler();
		StateHandle.Init(_ActorRoot);
		KnightBase knight = _ActorRoot as KnightBase;
		if (knight != null)
		{
			knight._P2PStateHandler = StateHandle;
		}
		SingletonGameObjectBase<ObjectManager>.Instance.AddObject(_Info._Sequence, _ActorRoot);
		_ActorRoot.Spawn();
		// The puppet is complete once its model is: it stands idle, then the caller goes on.
		_ActorRoot.SetPartsControllerCompletedAction(delegate
		{
			StateHandle.PlayIdle();
			if (completeAction != null)
			{
				completeAction();
			}
		});
	}

	/// <summary>
	/// Repeats one act the other device sent; false when the puppet cannot take it now.
	/// </summary>
	public bool Play(P2PPuppetAct act)
	{
		if (StateHandle == null || _ActorRoot == null)
		{
			return false;
		}
		return StateHandle.Play(act);
	}

	public override void DestroyActor()
	{
		// The actor goes with its model at the frame's end (a model still completing may be the
		// one whose completion led here).
		if (_ActorRoot != null)
		{
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_ActorRoot.gameObject);
			_ActorRoot = null;
		}
		StateHandle = null;
	}
}
