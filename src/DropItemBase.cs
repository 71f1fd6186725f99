using UnityEngine;

/// <summary>
/// An item dropped in the field (a mana bubble ...) that flies to the player who picks it up;
/// its state machine runs the flight, and ItemDropManager loots it when it arrives.
/// </summary>
public class DropItemBase : MonoBehaviour
{
	public StateMachine<int, object> _StateMachine { get; protected set; }

	/// <summary>
	/// The player the item flies to.
	/// </summary>
	public Player _Player { get; protected set; }

	public void SetPlayer(Player player)
	{
		_Player = player;
	}

	protected virtual void Update()
	{
		if (_StateMachine != null && _Player != null)
		{
			_StateMachine.Update();
		}
	}
}
