using UnityEngine;

/// <summary>
/// A hydra head of the hydra raid: it may be hidden while the raid is set up, turns to stone
/// with its stone twin shown in its place, and has a hit area that can be shrunk to nothing so
/// it cannot be hit before it wakes.
/// </summary>
public class HydraBase : RaidMonsterBase
{
	public bool _IsVisible { get; protected set; }

	public float _HitArea { get; protected set; }

	public bool _IsStone { get; protected set; }

	public void SetVisible(bool isVisible)
	{
		_IsVisible = isVisible;
		if (_PartsController != null)
		{
			_PartsController.SetVisible(isVisible);
		}
	}

	/// <summary>
	/// Scales the collider that takes hits; 0 makes the head unhittable.
	/// </summary>
	public void SetHitArea(float scale)
	{
		_HitArea = scale;
		Collider hitCollider = collider;
		if (hitCollider != null)
		{
			hitCollider.enabled = scale > 0f;
		}
	}

	/// <summary>
	/// Shows the head as its stone statue until the raid wakes it.
	/// </summary>
	public void SpawnStoneHydra()
	{
		_IsStone = true;
		SetHitArea(0f);
	}
}
