using System;
using UnityEngine;

/// <summary>
/// A party member played by the AI (a friend's hero lent to the stage, a boss raid partner): its
/// class actor fights with the auto-battle states and may revive a few times.
/// </summary>
public class FakePartyHero : CharacterBase
{
	public int _CharSeq { get; protected set; }

	public int _VipLevel { get; protected set; }

	public int _WeaponeForgeLevel { get; protected set; }

	public int _ReviveCount { get; protected set; }

	public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
	{
		_VipLevel = vipLevel;
		_WeaponeForgeLevel = weaponeForgeLevel;
	}

	public void AddReviveCount()
	{
		_ReviveCount++;
	}

	/// <summary>
	/// The actor prefab of a hero class (the same prefabs the user's hero loads); 0 for an unknown class.
	/// </summary>
	public static int GetActorPrefabKey(int classCode)
	{
		switch ((Constants.HeroClassCode)classCode)
		{
		case Constants.HeroClassCode.Knight:
			return 250001;
		case Constants.HeroClassCode.Archer:
			return 250002;
		case Constants.HeroClassCode.Wizard:
			return 250003;
		case Constants.HeroClassCode.Hammerlin:
			return 250011;
		}
		return 0;
	}

	/// <summary>
	/// Loads the class actor, marks it as given, sets it up from this character and places it.
	/// Null when the class has no actor or the prefab does not load.
	/// </summary>
	public static Player LoadClassActor(CharacterBase character, Constants.ActorExistType existType, Vector3 position, Vector3 look)
	{
		int prefabKey = GetActorPrefabKey(character._Info._CharacterClassCode);
		if (prefabKey == 0)
		{
			return null;
		}
		GameObject actorRoot = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(prefabKey, null) as GameObject;
		if (actorRoot == null)
		{
			return null;
		}
		Player player = actorRoot.GetComponent<Player>();
		if (player == null)
		{
			return null;
		}
		actorRoot.name = character._Info._Name;
		player.SetExistType(existType);
		player.transform.position = position;
		if (look != Vector3.zero)
		{
			player.transform.forward = look;
		}
		player.PrepareAssets();
		player.Setup(character);
		return player;
	}

	public void CreateActor(int charSeq, Vector3 position, Vector3 look, Action<FakePartyHero> completeAction)
	{
		_CharSeq = charSeq;
		_ActorRoot = LoadClassActor(this, Constants.ActorExistType.AI | Constants.ActorExistType.Player, position, look);
		if (_ActorRoot == null)
		{
			return;
		}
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
