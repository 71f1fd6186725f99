/*
 * Holds a character's CharacterInfo and reaches its skill controller through the
 * CharacterSkillManager singleton by the info's sequence; the actor create and destroy hooks are
 * empty virtuals for subclasses to fill.
 */
using System;
using UnityEngine;

public class CharacterBase
{
	protected CharacterInfo _info;

	public CharacterInfo _Info
	{
		get
		{
			return _info;
		}
	}

	public Player _ActorRoot { get; protected set; }

	public CharacterSkillController _SkillController
	{
		get
		{
			return SingletonBase<CharacterSkillManager>.Instance.GetSkillController(_info._Sequence);
		}
	}

	public void SetInfo(CharacterInfo info)
	{
		_info = info;
	}

	public void SetGs(int gs)
	{
		_info._Gs._Value = gs;
	}

	public void SetBuffCode(int buffCode)
	{
		_info._BuffCode = buffCode;
	}

	/// <summary>
	/// Acts on the hero from CharacterManager, not on this instance: the status refresh runs first
	/// so PlayerHS reads current values, and _Gs is written only when the result has changed.
	/// </summary>
	public void RefreshGs()
	{
		SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._StatusRenewal.Refresh();

		int gs = 0;
		gs = GameUtil.PlayerHS(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot);

		CharacterInfo heroInfo = SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info;
		if (heroInfo._Gs._Value != gs)
		{
			SingletonGameObjectBase<CharacterManager>.Instance._Hero.SetGs(gs);
		}
	}

	public virtual void Update()
	{
		_info.AddTicketTime();
	}

	public virtual void CreateActor()
	{
	}

	public virtual void CreateActor(Vector3 respawnPos, Quaternion rotation, Action completeAction)
	{
	}

	public virtual void DestroyActor()
	{
	}
}
