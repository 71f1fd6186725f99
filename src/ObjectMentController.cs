using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lines an object says in a speech bubble over its head: the ments added are shown one
/// after another, each for a while with a pause between, and then from the first again.
/// </summary>
public class ObjectMentController
{
	/// <summary>
	/// Seconds a bubble stays up.
	/// </summary>
	private const float _showTime = 3f;

	/// <summary>
	/// Seconds between one bubble and the next.
	/// </summary>
	private const float _intervalTime = 5f;

	private ObjectBase _owner;

	private List<int> _mentCodes = new List<int>();

	private int _nextIndex;

	private float _waitTime;

	public ObjectMentController(ObjectBase owner)
	{
		_owner = owner;
	}

	public void Init()
	{
		_nextIndex = 0;
		_waitTime = _intervalTime;
	}

	public void AddMent(int mentCode)
	{
		_mentCodes.Add(mentCode);
	}

	public void HandleUpdate()
	{
		if (_mentCodes.Count == 0 || _owner == null)
		{
			return;
		}
		_waitTime -= Time.deltaTime;
		if (_waitTime > 0f)
		{
			return;
		}
		_waitTime = _showTime + _intervalTime;
		if (_nextIndex >= _mentCodes.Count)
		{
			_nextIndex = 0;
		}
		UISpeechBubble.Create(_owner, new Vector3(0f, _owner._Height, 0f), _mentCodes[_nextIndex], _showTime);
		_nextIndex++;
	}
}
