using UnityEngine;

/// <summary>
/// Plays the sounds an object's animations ask for (PlaySound animation events, whose key names
/// the sound's path key). A muted object plays nothing, and its sounds stop when it dies.
/// </summary>
public class ObjectAudioController
{
	private ObjectBase _owner;

	private OBTARIX.Audio _lastAudio;

	public bool _IsMute { get; private set; }

	public ObjectAudioController(ObjectBase owner)
	{
		_owner = owner;
	}

	public void SetMute(bool isMute)
	{
		_IsMute = isMute;
		if (isMute)
		{
			StopSound();
		}
	}

	public void PlaySound(AnimationEvent animationEvent)
	{
		if (_IsMute || animationEvent == null)
		{
			return;
		}
		int pathKey;
		if (!int.TryParse(animationEvent._KeyName, out pathKey) || pathKey <= 0)
		{
			return;
		}
		_lastAudio = SingletonGameObjectBase<OBTARIX.SoundManager>.Instance.Play(pathKey, 1f);
	}

	public void HandleUpdate()
	{
		if (_owner != null && _owner._IsDie)
		{
			StopSound();
		}
	}

	private void StopSound()
	{
		if (_lastAudio != null)
		{
			if (_lastAudio._audioSource != null)
			{
				_lastAudio._audioSource.Stop();
			}
			_lastAudio = null;
		}
	}
}
