using UnityEngine;

/// <summary>
/// Base of the states of a dropped mana bubble: the item and its animation.
/// </summary>
public class ManaBubbleDropStateBase : State<object>
{
	protected DropItemBase _item;

	protected Animation _ani;

	public ManaBubbleDropStateBase(DropItemBase item)
	{
		_item = item;
	}

	public override void Enter()
	{
		_ani = (_item != null) ? _item.GetComponentInChildren<Animation>() : null;
	}

	public override void Update()
	{
	}
}
