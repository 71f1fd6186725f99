using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tints an actor's materials for hit flashes and ailments: the tint is added to the original
/// colour, held for a while and faded out again. ManualUpdate advances it once a frame.
/// Channels outside the FadeColor mask keep the original value.
/// </summary>
public class ColorFader
{
	[System.Flags]
	public enum FadeColor
	{
		None = 0,
		R = 1 << 0,
		G = 1 << 1,
		B = 1 << 2,
		/// <summary>A damage flash on all three channels.</summary>
		BasicDamageGray = R | G | B,
	}

	public enum FadeState
	{
		None,
		/// <summary>Waits before the tint shows.</summary>
		Delay,
		/// <summary>The tint grows to full.</summary>
		FadeIn,
		/// <summary>The full tint is held.</summary>
		Keep,
		/// <summary>The tint fades back to the original colour.</summary>
		FadeOut,
	}

	private const string _colorProperty = "_Color";

	private List<Material> _materials = new List<Material>();

	private Color _originalColor = Color.white;

	private Color _fadeColor;

	private FadeColor _fadeMask;

	private float _stateTime;

	private float _stateElapsedTime;

	private float _stayTime;

	private float _fadeOutTime;

	private int _remainCount;

	public FadeState _FadeState { get; private set; }

	public ColorFader(GameObject meshObject)
	{
		if (meshObject == null)
		{
			return;
		}
		Renderer[] renderers = meshObject.GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			if (renderers[i].material != null)
			{
				_materials.Add(renderers[i].material);
			}
		}
	}

	public ColorFader(List<Material> materials)
	{
		if (materials != null)
		{
			_materials.AddRange(materials);
		}
	}

	public Color _CurrentColor { get; private set; }

	/// <summary>
	/// Waits delay, fades the tint in over fadeTime, holds it for stayTime and fades it out over
	/// fadeTime, count times in a row.
	/// </summary>
	public void Fade(float delay, float stayTime, float fadeTime, Color color, int count, FadeColor fadeMask)
	{
		_fadeColor = color;
		_fadeMask = fadeMask;
		_stayTime = stayTime;
		_fadeOutTime = fadeTime;
		_remainCount = Mathf.Max(count, 1);
		if (delay > 0f)
		{
			SetState(FadeState.Delay, delay);
		}
		else
		{
			SetState(FadeState.FadeIn, fadeTime);
		}
		Apply();
	}

	/// <summary>
	/// Enters the given state at once with the tint: FadeOut starts from the full tint, FadeIn
	/// from none, Keep holds it for time. A running fade is only replaced when isForce is set.
	/// </summary>
	public void Fade(float time, Color color, int count, FadeColor fadeMask, FadeState fadeState, bool isForce)
	{
		if (!isForce && _FadeState != FadeState.None)
		{
			return;
		}
		_fadeColor = color;
		_fadeMask = fadeMask;
		_stayTime = 0f;
		_fadeOutTime = time;
		_remainCount = Mathf.Max(count, 1);
		SetState(fadeState, time);
		Apply();
	}

	/// <summary>
	/// Changes how long the current tint lasts, in the given state.
	/// </summary>
	public void SetTime(float time, FadeState fadeState, bool isForce)
	{
		if (!isForce && _FadeState == FadeState.None)
		{
			return;
		}
		if (fadeState == FadeState.Keep)
		{
			_stayTime = time;
		}
		SetState(fadeState, time);
		Apply();
	}

	public void ChangeOriginalColor(Color color)
	{
		_originalColor = color;
		Apply();
	}

	public void Stop()
	{
		_FadeState = FadeState.None;
		_remainCount = 0;
		Apply();
	}

	public void ManualUpdate()
	{
		if (_FadeState == FadeState.None)
		{
			return;
		}
		_stateElapsedTime += Time.deltaTime;
		if (_stateElapsedTime >= _stateTime)
		{
			NextState();
		}
		Apply();
	}

	private void NextState()
	{
		switch (_FadeState)
		{
		case FadeState.Delay:
			SetState(FadeState.FadeIn, _fadeOutTime);
			break;
		case FadeState.FadeIn:
			SetState(FadeState.Keep, _stayTime);
			break;
		case FadeState.Keep:
			SetState(FadeState.FadeOut, _fadeOutTime);
			break;
		case FadeState.FadeOut:
			_remainCount--;
			if (_remainCount > 0)
			{
				SetState(FadeState.FadeIn, _fadeOutTime);
			}
			else
			{
				_FadeState = FadeState.None;
			}
			break;
		}
	}

	private void SetState(FadeState fadeState, float time)
	{
		_FadeState = fadeState;
		_stateTime = Mathf.Max(time, 0f);
		_stateElapsedTime = 0f;
	}

	/// <summary>
	/// How much of the tint shows now, from 0 to 1.
	/// </summary>
	public float GetTintRatio()
	{
		float progress = (_stateTime > 0f) ? Mathf.Clamp01(_stateElapsedTime / _stateTime) : 1f;
		switch (_FadeState)
		{
		case FadeState.FadeIn:
			return progress;
		case FadeState.Keep:
			return 1f;
		case FadeState.FadeOut:
			return 1f - progress;
		}
		return 0f;
	}

	private void Apply()
	{
		float ratio = GetTintRatio();
		Color color = _originalColor;
		if ((_fadeMask & FadeColor.R) != 0)
		{
			color.r += _fadeColor.r * ratio;
		}
		if ((_fadeMask & FadeColor.G) != 0)
		{
			color.g += _fadeColor.g * ratio;
		}
		if ((_fadeMask & FadeColor.B) != 0)
		{
			color.b += _fadeColor.b * ratio;
		}
		_CurrentColor = color;
		for (int i = 0; i < _materials.Count; i++)
		{
			if (_materials[i] != null && _materials[i].HasProperty(_colorProperty))
			{
				_materials[i].SetColor(_colorProperty, color);
			}
		}
	}
}
