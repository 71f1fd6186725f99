using UnityEngine;

/// <summary>
/// An effect made by EffectManager: its root object, the particles under it and the animation it
/// plays. SelfDestroy removes it after a time, unless OnOffDelete(false) keeps it for reuse.
/// </summary>
public class SimpleEffect : MonoBehaviour
{
	private bool _isDeleteOn = true;

	public GameObject _RootObject { get; private set; }

	public int _PathKey { get; private set; }

	public ParticleController _ParticleController { get; private set; }

	/// <summary>
	/// Takes over a loaded effect object; its particles come under a ParticleController.
	/// </summary>
	public void Init(GameObject rootObject, int pathKey)
	{
		_RootObject = (rootObject != null) ? rootObject : gameObject;
		_PathKey = pathKey;
		_ParticleController = _RootObject.GetComponent<ParticleController>();
		if (_ParticleController == null)
		{
			_ParticleController = _RootObject.AddComponent<ParticleController>();
		}
	}

	private GameObject Root
	{
		get
		{
			return (_RootObject != null) ? _RootObject : gameObject;
		}
	}

	public void Play()
	{
		Root.SetActive(true);
		if (_ParticleController != null)
		{
			_ParticleController.Play();
		}
		Animation effectAnimation = Root.animation;
		if (effectAnimation != null && effectAnimation.clip != null)
		{
			effectAnimation.Play();
		}
	}

	/// <summary>
	/// Sets the speed of every clip of the effect's animation (0 freezes it).
	/// </summary>
	public void SetAnimationSpeed(float speed)
	{
		Animation effectAnimation = Root.animation;
		if (effectAnimation == null)
		{
			return;
		}
		foreach (AnimationState state in effectAnimation)
		{
			state.speed = speed;
		}
	}

	/// <summary>
	/// Moves the effect under parent, keeping where it is in the world.
	/// </summary>
	public void SetParent(Transform parent)
	{
		Root.transform.parent = parent;
	}

	/// <summary>
	/// The length of the effect's animation clip, or the longest particle life when it has none.
	/// </summary>
	public float GetClipLength()
	{
		Animation effectAnimation = Root.animation;
		if (effectAnimation != null && effectAnimation.clip != null)
		{
			return effectAnimation.clip.length;
		}
		float length = 0f;
		if (_ParticleController != null)
		{
			for (int i = 0; i < _ParticleController._ParticleSystems.Count; i++)
			{
				length = Mathf.Max(length, _ParticleController._ParticleSystems[i].startLifetime);
			}
		}
		return length;
	}

	/// <summary>
	/// Whether SelfDestroy may delete the effect; off keeps a pooled effect alive.
	/// </summary>
	public void OnOffDelete(bool isDeleteOn)
	{
		_isDeleteOn = isDeleteOn;
	}

	public void SelfDestroy(float time = 0f)
	{
		if (!_isDeleteOn)
		{
			Root.SetActive(false);
			return;
		}
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(Root, time);
	}
}
