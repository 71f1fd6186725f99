using System;
using UnityEngine;

/// <summary>
/// The opponent of an async PvP match: another user's hero, played by the AI from their saved
/// character.
/// </summary>
public class AsyncPvpHero : CharacterBase
{
	public int _UserSeq { get; protected set; }

	public int _VipLevel { get; protected set; }

	public int _WeaponeForgeLevel { get; protected set; }

	public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
	{
		_VipLevel = vipLevel;
		_WeaponeForgeLevel = weaponeForgeLevel;
	}

	public void CreateActor(int userSeq, Vector3 position, Vector3 look, Action<AsyncPvpHero> completeAction)
	{
		_UserSeq = userSeq;
		_ActorRoot = FakePartyHero.LoadClassActor(this, Constants.ActorExistType.AI | Constants.ActorExistType.Puppet | Constants.ActorExistType.Player, position, look);
		if (_ActorRoot == null)
		{
			return;
		}
		// The hero's side is hostile to puppets in the arena (Player.SetForceGroup): the copy
		// stands in the puppets' group and fights the players'.
		_ActorRoot.ChangeForceGroup(Constants.ForceGroupType.Puppet);
		_ActorRoot._HostileForceGroup = Constants.ForceGroupType.Player;
		SingletonGameObjectBase<ObjectManager>.Instance.AddObject(_Info._Sequence, _ActorRoot);
		_ActorRoot.Spawn();
		if (completeAction != null)
		{
			completeAction(this);
		}
	}

	public override void DestroyActor()
	{
		if (_ActorRoot != null)
		{
			_ActorRoot.Destroy();
			_ActorRoot = null;
		}
	}
}
