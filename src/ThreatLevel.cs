using System.Collections.Generic;

/// <summary>
/// An actor's threat list: how much threat each enemy has built up against it. The enemy with
/// the most threat is first in order (level 1); dead or removed enemies drop off on Update.
/// </summary>
public class ThreatLevel
{
	private class ThreatInfo
	{
		public ObjectBase _object;
		public int _point;
		public int _order;
	}

	private Actor _owner;

	private List<ThreatInfo> _threats = new List<ThreatInfo>();

	private int _orderCount;

	public ThreatLevel(Actor owner)
	{
		_owner = owner;
	}

	public int Count
	{
		get { return _threats.Count; }
	}

	/// <summary>
	/// Adds threatPoint to the object's threat (or sets it when add is false); a new object joins
	/// the list with it.
	/// </summary>
	public void SetThreat(ObjectBase obj, int threatPoint, bool add)
	{
		if (obj == null)
		{
			return;
		}
		ThreatInfo info = Find(obj._UniqueCode);
		if (info == null)
		{
			_threats.Add(new ThreatInfo { _object = obj, _point = threatPoint, _order = _orderCount++ });
		}
		else
		{
			info._point = add ? info._point + threatPoint : threatPoint;
		}
		Sort();
	}

	/// <summary>
	/// The object's place in the threat order (1 = most threat); 0 when it is not on the list.
	/// </summary>
	public int GetOrderLevel(int uniqueCode)
	{
		for (int i = 0; i < _threats.Count; i++)
		{
			if (_threats[i]._object != null && _threats[i]._object._UniqueCode == uniqueCode)
			{
				return i + 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// The enemy with the most threat, or null.
	/// </summary>
	public ObjectBase GetTopThreat()
	{
		return (_threats.Count > 0) ? _threats[0]._object : null;
	}

	/// <summary>
	/// Drops enemies that were destroyed or died.
	/// </summary>
	public void Update()
	{
		_threats.RemoveAll((ThreatInfo info) => info._object == null || info._object._IsDie);
	}

	public void Clear()
	{
		_threats.Clear();
	}

	private ThreatInfo Find(int uniqueCode)
	{
		for (int i = 0; i < _threats.Count; i++)
		{
			if (_threats[i]._object != null && _threats[i]._object._UniqueCode == uniqueCode)
			{
				return _threats[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Most threat first; equal threat keeps the earlier enemy first.
	/// </summary>
	private void Sort()
	{
		_threats.Sort((ThreatInfo a, ThreatInfo b) => (a._point != b._point) ? b._point.CompareTo(a._point) : a._order.CompareTo(b._order));
	}
}
