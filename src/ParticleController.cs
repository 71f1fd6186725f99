using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the particle systems under its object: plays and stops them together, and keeps the
/// play speed they run at (0 pauses an effect while its owner's animation is frozen).
/// </summary>
public class ParticleController : MonoBehaviour
{
	private List<ParticleSystem> _particleSystems;

	public float _PlaySpeed { get; private set; }

	public List<ParticleSystem> _ParticleSystems
	{
		get
		{
			if (_particleSystems == null)
			{
				_particleSystems = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
			}
			return _particleSystems;
		}
	}

	private void Awake()
	{
		_PlaySpeed = 1f;
	}

	/// <summary>
	/// Whether any of the particle systems is still playing.
	/// </summary>
	public bool IsAlive
	{
		get
		{
			for (int i = 0; i < _ParticleSystems.Count; i++)
			{
				if (_ParticleSystems[i] != null && _ParticleSystems[i].isPlaying)
				{
					return true;
				}
			}
			return false;
		}
	}

	public void Play()
	{
		for (int i = 0; i < _ParticleSystems.Count; i++)
		{
			if (_ParticleSystems[i] != null)
			{
				_ParticleSystems[i].Play();
			}
		}
	}

	public void Stop()
	{
		for (int i = 0; i < _ParticleSystems.Count; i++)
		{
			if (_ParticleSystems[i] != null)
			{
				_ParticleSystems[i].Stop();
			}
		}
	}

	public void SetPlaySpeed(float speed)
	{
		_PlaySpeed = Mathf.Max(speed, 0f);
	}
}
