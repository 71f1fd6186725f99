using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The burning floor of the arenas: while it is on, it hits whoever stands in its fire with its
/// table row's buffs once every tick; off, it only smoulders.
/// </summary>
public class ArenaFireFloor : ObjectBase
{
	/// <summary>
	/// Seconds between two hits.
	/// </summary>
	private const float _attackTick = 1f;

	private float _tickTime;

	public bool _IsAttack { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		_ObjectType = Constants.ObjectType.Trap;
	}

	public void OnAttack()
	{
		_IsAttack = true;
		_tickTime = _attackTick;
	}

	public void OffAttack()
	{
		_IsAttack = false;
	}

	private void Update()
	{
		if (!_IsAttack)
		{
			return;
		}
		_tickTime -= Time.deltaTime;
		if (_tickTime > 0f)
		{
			return;
		}
		_tickTime = _attackTick;
		List<BuffEvent> buffs = GameUtil.GetBuffs(_ObjectCode, this, null);
		if (buffs == null)
		{
			return;
		}
		for (int i = 0; i < buffs.Count; i++)
		{
			List<ObjectBase> targets = SingletonGameObjectBase<ObjectManager>.Instance.SearchBuffTargets(buffs[i]);
			if (targets != null && targets.Count > 0)
			{
				DistributionBuffEvent(targets, buffs[i]);
			}
		}
	}
}
