using UnityEngine;

/// <summary>
/// A ranker's statue in the village square: the ranker's class actor, standing still on its
/// pedestal (first, second or third place).
/// </summary>
public class Statue : CharacterBase
{
	public enum StatueType
	{
		First = 0,
		Second = 1,
		Third = 2,
	}

	public StatueType _StatueType { get; protected set; }

	public int _UserSeq { get; protected set; }

	public int _VipLevel { get; protected set; }

	public int _WeaponeForgeLevel { get; protected set; }

	public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
	{
		_VipLevel = vipLevel;
		_WeaponeForgeLevel = weaponeForgeLevel;
	}

	public void CreateActor(StatueType statueType, int userSeq, Vector3 position, Vector3 look)
	{
		_StatueType = statueType;
		_UserSeq = userSeq;
		_ActorRoot = FakePartyHero.LoadClassActor(this, Constants.ActorExistType.Puppet | Constants.ActorExistType.Player, position, look);
		if (_ActorRoot == null)
		{
			return;
		}
		// The building mark makes the actor a statue (IsStatue).
		_ActorRoot._ObjectType |= Constants.ObjectType.Building;
		_ActorRoot.Spawn();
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
