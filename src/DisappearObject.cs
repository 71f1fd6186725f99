using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes a dead object fade out and go: after the given time its renderers (those given, or all
/// under it) fade out over a short while, then SelfDestroy removes it.
/// </summary>
public class DisappearObject : MonoBehaviour
{
	/// <summary>
	/// Seconds the fade-out takes once the wait is over.
	/// </summary>
	private const float _fadeTime = 0.5f;

	private List<Renderer> _renderers;

	private float _waitTime;

	private float _elapsedFadeTime;

	private bool _isStarted;

	public void Init(float time, List<Renderer> changeRenderers = null)
	{
		_waitTime = time;
		_elapsedFadeTime = 0f;
		_renderers = (changeRenderers != null) ? changeRenderers : new List<Renderer>(GetComponentsInChildren<Renderer>(true));
		_isStarted = true;
	}

	private void Update()
	{
		if (!_isStarted)
		{
			return;
		}
		if (_waitTime > 0f)
		{
			_waitTime -= Time.deltaTime;
			return;
		}
		_elapsedFadeTime += Time.deltaTime;
		float alpha = 1f - Mathf.Clamp01(_elapsedFadeTime / _fadeTime);
		for (int i = 0; i < _renderers.Count; i++)
		{
			if (_renderers[i] != null && _renderers[i].material != null && _renderers[i].material.HasProperty("_Color"))
			{
				_renderers[i].material.SetColor("_Color", new Color(1f, 1f, 1f, alpha));
			}
		}
		if (_elapsedFadeTime >= _fadeTime)
		{
			_isStarted = false;
			SelfDestroy();
		}
	}

	public virtual void SelfDestroy()
	{
		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject, 0f);
	}
}
