using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows an object's floating combat numbers in order: numbers asked for in the same moment come
/// up one after another, a short gap apart, instead of on top of each other.
/// </summary>
public class CombatValueOrderController
{
	/// <summary>
	/// Seconds between two numbers.
	/// </summary>
	private const float _showGap = 0.08f;

	/// <summary>
	/// Path keys of the number views.
	/// </summary>
	private const int _normalAtkValuePathKey = 351098;

	private const int _skillAtkValuePathKey = 351101;

	private class CombatValueInfo
	{
		public UICtnCombatValueBase.UIType _uiType;
		public float _lifeTime;
		public ObjectBase _object;
		public Vector3? _offset;
		public Vector3? _spawnPosition;
		public int _value;
		public UICtnCombatValueBase.MoveType _moveType;
		public float _pixelDelta;
		public bool _scale;
		public bool _shake;
	}

	private Queue<CombatValueInfo> _waitingValues = new Queue<CombatValueInfo>();

	private float _gapTime;

	private static int _uid;

	/// <summary>
	/// A number that follows obj at offset.
	/// </summary>
	public void Create(UICtnCombatValueBase.UIType uiType, float lifeTime, ObjectBase obj, Vector3 offset, int value, UICtnCombatValueBase.MoveType moveType, float pixelDelta, bool scale, bool shake)
	{
		_waitingValues.Enqueue(new CombatValueInfo { _uiType = uiType, _lifeTime = lifeTime, _object = obj, _offset = offset, _value = value, _moveType = moveType, _pixelDelta = pixelDelta, _scale = scale, _shake = shake });
	}

	/// <summary>
	/// A number that stays where it appeared.
	/// </summary>
	public void Create(UICtnCombatValueBase.UIType uiType, float lifeTime, Vector3 spawnPosition, int value, UICtnCombatValueBase.MoveType moveType, float pixelDelta, bool scale, bool shake)
	{
		_waitingValues.Enqueue(new CombatValueInfo { _uiType = uiType, _lifeTime = lifeTime, _spawnPosition = spawnPosition, _value = value, _moveType = moveType, _pixelDelta = pixelDelta, _scale = scale, _shake = shake });
	}

	public int _WaitingCount
	{
		get { return _waitingValues.Count; }
	}

	public void ManualUpdate()
	{
		if (_gapTime > 0f)
		{
			_gapTime -= Time.deltaTime;
			return;
		}
		if (_waitingValues.Count == 0)
		{
			return;
		}
		Show(_waitingValues.Dequeue());
		_gapTime = _showGap;
	}

	private void Show(CombatValueInfo info)
	{
		UICtnCombatValueBase view;
		string name = "UICtnCombatValue" + (_uid++);
		switch (info._uiType)
		{
		case UICtnCombatValueBase.UIType.SkillAtk:
		case UICtnCombatValueBase.UIType.CriticalSkill:
			view = UIContainerBase.Create<UICtnSkillAtkValue>(name, _skillAtkValuePathKey, false, null);
			break;
		default:
			view = UIContainerBase.Create<UICtnNormalAtkValue>(name, _normalAtkValuePathKey, false, null);
			break;
		}
		if (view != null)
		{
			view.Setup(info._lifeTime, info._object, info._offset, info._spawnPosition, info._value, info._moveType, info._pixelDelta, info._scale, info._shake);
		}
	}
}
