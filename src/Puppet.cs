using System;
using UnityEngine;

/// <summary>
/// Another user walking around the village or square: a DummyPlayer that follows the moves the
/// channel sends, drawn as the full hero or as a light dummy depending on distance.
/// </summary>
public class Puppet : CharacterBase
{
	public DummyPlayer _DummyPlayer { get; protected set; }

	public int _UserSeq { get; protected set; }

	public int _VipLevel { get; protected set; }

	public int _WeaponeForgeLevel { get; protected set; }

	public string _GuildName { get; protected set; }

	public int _GuildEmblemCode { get; protected set; }

	public void SetOtherInfo(int vipLevel, int weaponeForgeLevel)
	{
		_VipLevel = vipLevel;
		_WeaponeForgeLevel = weaponeForgeLevel;
	}

	public void SetGuildInfo(string guildName, int guildEmblemCode)
	{
		_GuildName = guildName;
		_GuildEmblemCode = guildEmblemCode;
	}

	public void SetRenderType(DummyPlayer.RenderType renderType)
	{
		if (_DummyPlayer != null)
		{
			_DummyPlayer.SetRenderType(renderType);
		}
	}

	/// <summary>
	/// Builds the puppet's DummyPlayer; an only-dummy puppet never loads the hero model.
	/// </summary>
	public void CreateActor(bool isOnlyDummy, int userSeq, Vector3 position, Vector3 look, Action completeAction)
	{
		_UserSeq = userSeq;
		GameObject actorRoot = new GameObject(_Info._Name);
		actorRoot.transform.position = position;
		if (look != Vector3.zero)
		{
			actorRoot.transform.forward = look;
		}
		_DummyPlayer = actorRoot.AddComponent<DummyPlayer>();
		_DummyPlayer.SetOnlyDummy(isOnlyDummy);
		_ActorRoot = _DummyPlayer;
		_DummyPlayer.Setup(this);
		_DummyPlayer.Spawn();
		if (completeAction != null)
		{
			completeAction();
		}
	}

	public override void DestroyActor()
	{
		if (_DummyPlayer != null)
		{
			_DummyPlayer.Destroy();
			SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_DummyPlayer.gameObject);
		}
		_DummyPlayer = null;
		_ActorRoot = null;
	}
}
