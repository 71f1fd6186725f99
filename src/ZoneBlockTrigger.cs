using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gate at the end of a zone. Each player who passes it is counted; once every player has
/// passed, the gate is used: the paths behind it (the near and far nav mesh layers) close for all
/// players and the zone is told everyone entered. A player left behind can be moved past it.
/// </summary>
public class ZoneBlockTrigger : MonoBehaviour
{
	/// <summary>
	/// How far past the gate a moved player is put.
	/// </summary>
	private const float _passOverDistance = 0.02f;

	public Constants.NavMeshLayers _OffLayerNear = Constants.NavMeshLayers.None;

	public Constants.NavMeshLayers _OffLayerFar = Constants.NavMeshLayers.None;

	private ZoneController _zone;

	private HashSet<int> _passedPlayers = new HashSet<int>();

	public bool _IsUsed { get; protected set; }

	/// <summary>
	/// Seconds left to warn the players who have not passed; -1 for no warning.
	/// </summary>
	public float _AlertTime { get; protected set; }

	public void Init(ZoneController zone)
	{
		_zone = zone;
		_passedPlayers.Clear();
		_IsUsed = false;
		_AlertTime = -1f;
	}

	public void SetAlertTime(float alertTime)
	{
		_AlertTime = alertTime;
	}

	public bool IsPassedPlayer(int uniqueCode)
	{
		return _passedPlayers.Contains(uniqueCode);
	}

	private void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (player != null)
		{
			EnterTrigger(player);
		}
	}

	private void Update()
	{
		if (_AlertTime > 0f)
		{
			_AlertTime = Mathf.Max(_AlertTime - Time.deltaTime, 0f);
		}
	}

	public void EnterTrigger(Player player)
	{
		if (player == null || _IsUsed)
		{
			return;
		}
		_passedPlayers.Add(player._UniqueCode);
		player.SetLastZoneBlockTriggerHashCode(this);
		List<Player> players = GetPlayers();
		for (int i = 0; i < players.Count; i++)
		{
			if (!_passedPlayers.Contains(players[i]._UniqueCode))
			{
				return;
			}
		}
		Close(players);
	}

	/// <summary>
	/// Puts the actor just past the gate (facing lookPosition when given) and counts it as passed.
	/// </summary>
	public void MovePositionPassOverTrigger(Player actor, Vector3? lookPosition = null)
	{
		if (actor == null)
		{
			return;
		}
		Vector3 direction = (lookPosition.HasValue) ? lookPosition.Value - transform.position : transform.forward;
		direction.y = 0f;
		direction = (direction.sqrMagnitude > 0f) ? direction.normalized : transform.forward;
		actor.SetTransform(transform.position + direction * _passOverDistance, direction);
		EnterTrigger(actor);
	}

	private void Close(List<Player> players)
	{
		_IsUsed = true;
		_AlertTime = -1f;
		for (int i = 0; i < players.Count; i++)
		{
			NavAgentController agent = players[i]._NavAgentController;
			if (agent == null)
			{
				continue;
			}
			if (_OffLayerNear != Constants.NavMeshLayers.None)
			{
				agent.walkableMask = GameUtil.SetMarkedShift(agent.walkableMask, (int)_OffLayerNear, false);
			}
			if (_OffLayerFar != Constants.NavMeshLayers.None)
			{
				agent.walkableMask = GameUtil.SetMarkedShift(agent.walkableMask, (int)_OffLayerFar, false);
			}
		}
		if (_zone != null)
		{
			_zone.CheckEnterPlayers(this);
		}
	}

	/// <summary>
	/// The players taking part in the stage: the hero, AI heroes and party puppets that live.
	/// </summary>
	private static List<Player> GetPlayers()
	{
		List<Player> players = new List<Player>();
		List<Actor> actors = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
		for (int i = 0; i < actors.Count; i++)
		{
			Player player = actors[i] as Player;
			if (player != null && !player._IsDie && !player.IsStatue() && (player.IsHero() || player.IsAIHero() || player.IsPuppet()))
			{
				players.Add(player);
			}
		}
		return players;
	}
}
