using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A particle effect made by ParticleManager: its root object (what is moved, parented and
/// destroyed), the mesh object holding the particles, and the particle systems at the root of it.
/// IsTriggerOn turns on once the effect's trigger time has passed, when its event action runs.
/// </summary>
public class SimpleParticle : MonoBehaviour
{
	private System.Action _eventAction;

	private float _triggerTime;

	private float _elapsedTime;

	private bool _isPlaying;

	public int _Uid { get; private set; }

	public int _PathKey { get; private set; }

	public GameObject _RootObject { get; private set; }

	public GameObject _MeshObject { get; private set; }

	public GameObject _Prefab { get; private set; }

	public bool IsTriggerOn { get; private set; }

	public float _PlaySpeed { get; private set; }

	public List<ParticleSystem> _RootParticleSystems { get; private set; }

	public void Init(int uid, GameObject root, GameObject meshObject, GameObject prefab, int pathKey, System.Action eventAction)
	{
		_Uid = uid;
		_RootObject = root;
		_MeshObject = meshObject;
		_Prefab = prefab;
		_PathKey = pathKey;
		_eventAction = eventAction;
		_PlaySpeed = 1f;
		_RootParticleSystems = new List<ParticleSystem>();
		GameObject particleRoot = (meshObject != null) ? meshObject : root;
		if (particleRoot != null)
		{
			_RootParticleSystems.AddRange(particleRoot.GetComponentsInChildren<ParticleSystem>(true));
		}
		// The trigger fires when the longest particle has lived half its life.
		_triggerTime = 0f;
		for (int i = 0; i < _RootParticleSystems.Count; i++)
		{
			_triggerTime = Mathf.Max(_triggerTime, _RootParticleSystems[i].startLifetime * 0.5f);
		}
	}

	public void Play()
	{
		_elapsedTime = 0f;
		IsTriggerOn = false;
		_isPlaying = true;
		for (int i = 0; i < _RootParticleSystems.Count; i++)
		{
			_RootParticleSystems[i].time = 0f;
			_RootParticleSystems[i].Play();
		}
	}

	public void SetPlaySpeed(float speed)
	{
		_PlaySpeed = Mathf.Max(speed, 0f);
	}

	private void Update()
	{
		if (!_isPlaying || IsTriggerOn)
		{
			return;
		}
		_elapsedTime += Time.deltaTime * _PlaySpeed;
		if (_elapsedTime >= _triggerTime)
		{
			IsTriggerOn = true;
			if (_eventAction != null)
			{
				_eventAction();
			}
		}
	}

	/// <summary>
	/// Stops the particles and destroys the whole effect after time.
	/// </summary>
	public void RealDestroy(float time)
	{
		_isPlaying = false;
		for (int i = 0; i < _RootParticleSystems.Count; i++)
		{
			if (_RootParticleSystems[i] != null)
			{
				_RootParticleSystems[i].Stop();
			}
		}
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(_RootObject != null ? _RootObject : gameObject, time);
	}
}
