using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A buff ball of the arena modes. When it appears it takes one of the buffs its table row
/// lists (or the one it is given); the first player to reach it gets the buff's effects, and
/// the ball is used up. The modes hang their notices on the spawn and apply actions.
/// </summary>
public class SpecialObject : ObjectBase
{
	/// <summary>
	/// How close a player must come to pick the ball up.
	/// </summary>
	private const float _pickUpDistance = 0.015f;

	private Action<SpecialObject> _spawnAction;

	private Action<SpecialObject, int> _applyAction;

	public int _BuffCode { get; protected set; }

	public List<BuffEvent> _BuffEvents { get; protected set; }

	public bool _IsUsed { get; protected set; }

	protected override void Awake()
	{
		base.Awake();
		_ObjectType = Constants.ObjectType.Other;
		_BuffEvents = new List<BuffEvent>();
	}

	public void AttachSpawnAction(Action<SpecialObject> spawnAction)
	{
		_spawnAction = spawnAction;
		if (_BuffCode == 0)
		{
			SetBallBuffs(PickBuffCode());
		}
		if (_spawnAction != null)
		{
			_spawnAction(this);
		}
	}

	public void AttachApplyAction(Action<SpecialObject, int> applyAction)
	{
		_applyAction = applyAction;
		if (_BuffCode == 0)
		{
			SetBallBuffs(PickBuffCode());
		}
	}

	public void SetBallBuffs(int buffCode)
	{
		_BuffCode = buffCode;
		List<BuffEvent> buffs = (buffCode > 0) ? GameUtil.GetBuffs(buffCode, this, null) : null;
		_BuffEvents = buffs ?? new List<BuffEvent>();
	}

	/// <summary>
	/// One of the buff codes the ball's row lists ("code,code,..."), picked at random; 0 for none.
	/// </summary>
	private int PickBuffCode()
	{
		OBTARIX.DataTable table = SingletonGameObjectBase<OBTARIX.DataTable>.Instance;
		if (!table.HasCode(_ObjectCode))
		{
			return 0;
		}
		string codes = Convert.ToString(table.GetData(_ObjectCode, "buff_code"));
		if (string.IsNullOrEmpty(codes))
		{
			return 0;
		}
		string[] parts = codes.Split(',');
		return Convert.ToInt32(parts[UnityEngine.Random.Range(0, parts.Length)]);
	}

	private void Update()
	{
		if (_IsUsed)
		{
			return;
		}
		List<Actor> actors = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
		for (int i = 0; i < actors.Count; i++)
		{
			Player player = actors[i] as Player;
			if (player == null || player._IsDie || !(player.IsHero() || player.IsAIHero()))
			{
				continue;
			}
			Vector3 offset = player.transform.position - transform.position;
			offset.y = 0f;
			if (offset.magnitude <= _pickUpDistance)
			{
				Apply(player);
				return;
			}
		}
	}

	/// <summary>
	/// Gives the ball's buffs to player and uses the ball up.
	/// </summary>
	public void Apply(Player player)
	{
		if (_IsUsed || player == null)
		{
			return;
		}
		_IsUsed = true;
		List<BuffEvent> buffs = GameUtil.CloneBuffList(_BuffEvents);
		for (int i = 0; i < buffs.Count; i++)
		{
			player.OnMessage(this, buffs[i]);
		}
		if (_applyAction != null)
		{
			_applyAction(this, player._UniqueCode);
		}
		Destroy();
	}
}
