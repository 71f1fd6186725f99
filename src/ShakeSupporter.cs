using UnityEngine;

/// <summary>
/// Shakes its object around its resting local position: every tick it jumps to a random offset
/// within the current strength, then returns to rest when the time is up. The static helpers put
/// one on an object (or reuse the one there) and start or stop it.
/// </summary>
public class ShakeSupporter : MonoBehaviour
{
	public enum ShakeType
	{
		/// <summary>The strength stays the same for the whole time.</summary>
		Constant,
		/// <summary>The strength falls evenly to nothing by the end.</summary>
		Descend,
		/// <summary>The strength grows evenly from nothing to the full value.</summary>
		Ascend,
	}

	/// <summary>
	/// The axis shaken besides X: Y for screen-space UI, Z for objects on the ground.
	/// </summary>
	public enum VerticalAxis
	{
		Y,
		Z,
	}

	private Vector3 _restPosition;

	private float _totalShakeTime;

	private float _maxShakeDelta;

	private float _shakeTick;

	private ShakeType _shakeType;

	private VerticalAxis _verticalAxis;

	private float _elapsedTime;

	private float _tickTime;

	public bool _IsShaking { get; private set; }

	/// <summary>
	/// A total time of 0 or less shakes until ShakeStop.
	/// </summary>
	public void ShakeStart(float totalShakeTime, float maxShakeDelta, float shakeTick, ShakeType shakeType, VerticalAxis verticalAxis)
	{
		if (!_IsShaking)
		{
			_restPosition = transform.localPosition;
		}
		_totalShakeTime = totalShakeTime;
		_maxShakeDelta = maxShakeDelta;
		_shakeTick = Mathf.Max(shakeTick, 0f);
		_shakeType = shakeType;
		_verticalAxis = verticalAxis;
		_elapsedTime = 0f;
		_tickTime = 0f;
		_IsShaking = true;
	}

	public void ShakeStop()
	{
		if (_IsShaking)
		{
			transform.localPosition = _restPosition;
		}
		_IsShaking = false;
	}

	private void Update()
	{
		if (!_IsShaking)
		{
			return;
		}
		_elapsedTime += Time.deltaTime;
		if (_totalShakeTime > 0f && _elapsedTime >= _totalShakeTime)
		{
			ShakeStop();
			return;
		}
		_tickTime -= Time.deltaTime;
		if (_tickTime > 0f)
		{
			return;
		}
		_tickTime = _shakeTick;
		float delta = _maxShakeDelta * GetStrengthRatio();
		Vector3 offset = new Vector3(Random.Range(-delta, delta), 0f, 0f);
		if (_verticalAxis == VerticalAxis.Y)
		{
			offset.y = Random.Range(-delta, delta);
		}
		else
		{
			offset.z = Random.Range(-delta, delta);
		}
		transform.localPosition = _restPosition + offset;
	}

	private float GetStrengthRatio()
	{
		if (_totalShakeTime <= 0f)
		{
			return 1f;
		}
		float ratio = Mathf.Clamp01(_elapsedTime / _totalShakeTime);
		switch (_shakeType)
		{
		case ShakeType.Descend:
			return 1f - ratio;
		case ShakeType.Ascend:
			return ratio;
		}
		return 1f;
	}

	/// <summary>
	/// Shakes a world object sideways and in depth; a zero time or strength only stops it.
	/// </summary>
	public static void Shake(GameObject target, float totalShakeTime, float maxShakeDelta, float shakeTick, ShakeType shakeType)
	{
		if (target == null)
		{
			return;
		}
		ShakeSupporter shaker = target.GetComponent<ShakeSupporter>();
		if (shaker == null)
		{
			shaker = target.AddComponent<ShakeSupporter>();
		}
		if (totalShakeTime <= 0f || maxShakeDelta <= 0f)
		{
			shaker.ShakeStop();
			return;
		}
		shaker.ShakeStart(totalShakeTime, maxShakeDelta, shakeTick, shakeType, VerticalAxis.Z);
	}

	public static void ShakeStop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		ShakeSupporter shaker = target.GetComponent<ShakeSupporter>();
		if (shaker != null)
		{
			shaker.ShakeStop();
		}
	}
}
