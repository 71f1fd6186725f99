/*
 * Tracks a list of monsters and keeps one UI marker for each, refreshing the markers in
 * LateUpdate. Setup must run first: it creates the collections, adds every MonsterRootBase actor
 * marked SelfMonster, sorts the list and forces a first update. Each update removes destroyed
 * targets together with their markers, repositions the markers that need it and lets only the
 * first three list positions show. Roughly every eleven updates, the list is re-sorted by squared
 * distance from the tracker.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OffscreenEnemyTracker : MonoBehaviour
{
	/// <summary>
	/// Only targets below this index in the distance-sorted list may show their marker.
	/// </summary>
	private const int _MaxMarkerCount = 3;
	protected List<MonsterRootBase> _targets;
	protected Dictionary<MonsterRootBase, UIOffscreenEnemyMarker> _markers;
	protected bool _isVisible;
	/// <summary>
	/// Counts UpdateMarkers calls since the last re-sort. A count of 0 to 10 does nothing special,
	/// while 11 forces every marker to update, re-sorts, and resets the count to 0, which is then
	/// incremented to 1.
	/// </summary>
	protected int _lastUpdateFrameCount;
	#region Create / Init
	/// <summary>
	/// Creates a tracker GameObject under parent with zeroed local position and rotation; Setup
	/// must still be called before any marker exists.
	/// </summary>
	public static OffscreenEnemyTracker Create(Transform parent)
	{
		GameObject obj = new GameObject("offscreenEnemyTracker");
		if(obj != null)
		{
			obj.transform.parent = parent;
			obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			obj.transform.localEulerAngles = new Vector3(0f, 0f, 0f);

			OffscreenEnemyTracker comp = obj.AddComponent<OffscreenEnemyTracker>();
			return comp;
		}

		return null;
	}
	#endregion

	#region Unity Events
	void LateUpdate()
	{
		UpdateMarkers();
	}
	#endregion

	#region Method
	public void Setup()
	{
		_targets = new List<MonsterRootBase>();
		_markers = new Dictionary<MonsterRootBase, UIOffscreenEnemyMarker>();
		_isVisible = true;
		_lastUpdateFrameCount = 0;

		List<Actor> actorList = SingletonGameObjectBase<ObjectManager>.Instance.GetActorsList();
		if(actorList != null && actorList.Count > 0)
		{
			for(int i = 0, count = actorList.Count; i < count; ++i)
			{
				if(actorList[i] is MonsterRootBase)
				{
					Actor actor = actorList[i];
					if(actor != null && GameUtil.IsMarked((int)actor._ExistType, (int)Constants.ExistType.SelfMonster) == true)
					{
						AddTarget(actorList[i] as MonsterRootBase);
					}
				}
			}
		}
		_targets.Sort(new EnemyDistanceSortComparer());
		UpdateMarkers(true);
	}
	
	// 추적 대상 배열 내 enemy들은 계속 마커를 갱신해 줌(UIOffscreenEnemyMarker).
	// 배열 내 모든 대상의 화면상 위치를 갱신 후 거리 순서대로 정렬.
	private void UpdateMarkers(bool isForced = false)
	{
		if(_isVisible == false || _targets == null || _targets.Count <= 0)
			return;

		// 파괴된 enemy를 대상 배열에서 제거(마커도 제거)
		for(int i = _targets.Count - 1; i > -1; --i)
		{
			// Unity's overloaded == treats destroyed objects as null, so monsters destroyed since
			// the last update are dropped here; walking backwards keeps the indices valid after
			// RemoveAt.
			if(_targets[i] == null)
			{
				RemoveMarker(_targets[i]);
				_targets.RemoveAt(i);
				continue;
			}

			UIOffscreenEnemyMarker marker = _markers.ContainsKey(_targets[i]) ? _markers[_targets[i]] : null;
			if(marker == null)
				continue;

			// A marker updates when the update is forced, on a re-sort update, or when the marker
			// itself reports CheckUpdate.
			if(isForced == true || _lastUpdateFrameCount > 10 || marker.CheckUpdate())
			{
				marker.UpdatePosition();

				if(marker.IsVisible())
				{
					// Only markers that report themselves visible are limited here, and i is the
					// list position from before this update's re-sort.
					marker.SetVisible(i < _MaxMarkerCount);
				}
			}
		}

		// 10프레임 마다 거리 순서로 다시 정렬함
		if(_lastUpdateFrameCount > 10)
		{
			_lastUpdateFrameCount = 0;
			// The comparer reads a static target, so it is set to the tracker's position just
			// before sorting; the nearest target comes first.
			EnemyDistanceSortComparer._Target = transform.position;
			_targets.Sort(new EnemyDistanceSortComparer());
		}

		_lastUpdateFrameCount++;
	}

	/// <summary>
	/// Destroys every marker and then this component; Setup must have run, because _markers is read
	/// without a null check.
	/// </summary>
	public void Destroy()
	{
		IEnumerator e = _markers.Values.GetEnumerator();
		while(e.MoveNext())
		{
			(e.Current as UIOffscreenEnemyMarker).Destroy();
		}

		SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this, 0f);
	}

	#region Property
	// 모든 마커의 시각화 여부 갱신
	public void SetVisible(bool isVisible)
	{
		// Acts only on a change; while _isVisible is false, UpdateMarkers returns early and the
		// frame counter stops advancing.
		if(_isVisible != isVisible)
		{
			_isVisible = isVisible;

			IEnumerator e = _markers.Values.GetEnumerator();
			while(e.MoveNext())
			{
				(e.Current as UIOffscreenEnemyMarker).SetVisible(_isVisible);
			}
		}
	}

	public bool IsTargetExist(MonsterRootBase monsterBase)
	{
		return (_targets != null && _targets.Contains(monsterBase) == true);
	}
	#endregion
	// 추적 대상 몬스터(monsterBase) 제거, 마커삭제
	public void RemoveTarget(MonsterRootBase monsterBase)
	{
		if(_targets != null)
		{
			// 마커
			RemoveMarker(monsterBase);

			// 추적 대상
			_targets.Remove(monsterBase);
		}
	}

	// 추적 대상 몬스터(monsterBase) 추가, 마커생성
	public void AddTarget(MonsterRootBase monsterBase)
	{
		if(_targets != null)
		{
			// 추적 대상
			if(_targets.Contains(monsterBase) == false)
				_targets.Add(monsterBase);

			// 마커
			AddMarker(monsterBase);
		}
	}

	// 몬스터(monsterBase)에 해당하는 마커 삭제
	public void RemoveMarker(MonsterRootBase monsterBase)
	{
		if(_markers != null && _markers.ContainsKey(monsterBase) == true)
		{
			_markers[monsterBase].Destroy();
			_markers.Remove(monsterBase);
		}
	}

	// 마커 생성
	public void AddMarker(MonsterRootBase monsterBase)
	{
		if(_markers != null && _markers.ContainsKey(monsterBase) == false)
		{
			// Each monster gets exactly one marker, created under this tracker's transform.
			_markers.Add(monsterBase, UIOffscreenEnemyMarker.Create(monsterBase, transform));
		}
	}
	#endregion

	/// <summary>
	/// Compares squared distances to _Target, avoiding a square root; equal distances return 0.
	/// </summary>
	private class EnemyDistanceSortComparer : IComparer<MonsterRootBase>
	{
		public static Vector3 _Target;
		public int Compare(MonsterRootBase x, MonsterRootBase y)
		{
			Vector3 vX = x.transform.position - _Target;
			Vector3 vY = y.transform.position - _Target;

			float mag = vX.sqrMagnitude - vY.sqrMagnitude;
			if(mag > 0) return 1;
			else if(mag < 0) return -1;

			return 0;
		}
	}
}
