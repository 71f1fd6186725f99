using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 웨이포인트 거리 데이터용 클래스
/// </summary>
/// 
public class WayPointInfo
{
    public WayPointInfo() 
    {
    }

    /// <summary>
    /// dist defaults to 0, so an entry created without a distance sorts as nearest.
    /// </summary>
    public void Init(int idx, Vector3 pos, float dist = 0)
    {
        _index = idx;
        _position = pos;
        _distFromUser = dist;
    }

    /// <summary>
    /// Holds squared distance when filled by the path list, so it is only meaningful for ordering,
    /// not as a length.
    /// </summary>
    public float _distFromUser;
    public int _index;
    public Vector3 _position;
}

/// <summary>
/// 거리정렬용 비교 클래스
/// </summary>
/// 
public class SortDistanceCompare : IComparer, IComparer<WayPointInfo>
{
    /// <summary>
    /// Orders ascending by _distFromUser, so after sorting index 0 is the nearest.
    /// </summary>
    public int Compare(WayPointInfo x, WayPointInfo y)
    {
        return x._distFromUser.CompareTo(y._distFromUser);
    }

    public int Compare(object x, object y)
    {
        return Compare((WayPointInfo)x, (WayPointInfo)y);
    }
}

/// <summary>
/// Holds the ordered waypoint objects for auto-play; _curWaypointIndex walks forward through them
/// and is -1 once the list is found empty.
/// </summary>
public class AutoPlayPathList : MonoBehaviour
{
    public List<GameObject> _wayPoint;

    int _curWaypointIndex;

    bool _useLastWaypoint;

    /// <summary>
    /// Must run before the other methods, which read _wayPoint.Count without their own null check.
    /// </summary>
    public void Init()
    {
        if (_wayPoint == null)
        {
            _wayPoint = new List<GameObject>();
        }

        _curWaypointIndex = 0;
        _useLastWaypoint = false;
    }

    /// <summary>
    /// 가까운 웨이포인트를 갱신
    /// </summary>
    /// <param name="userPos"></param>
    public void UpdatePath(Vector3 userPos)
    {
        int nearWaypointIndex = GetNearWayPointIndex(userPos);
        // A negative result leaves the current index unchanged rather than resetting it.
        if (nearWaypointIndex < 0)
			return;

        _curWaypointIndex = nearWaypointIndex;

    }

    /// <summary>
    /// 가가운 웨이포인트 인덱스를 반환
    /// </summary>
    /// <param name="fromPos"></param>
    /// <returns></returns>
    public int GetNearWayPointIndex(Vector3 fromPos)
    {
        // 이동가능 체크
        if (CheckMovable(fromPos))
        {
            List<WayPointInfo> tempWayPointList = new List<WayPointInfo>();

            int count = _wayPoint.Count;
            for (int i = 0; i < count; i++)
            {
                GameObject go = _wayPoint[i];
                if (go == null)
                    continue;

                Vector3 wayPointPos = go.transform.position;
                // Squared distance avoids a square root and keeps the same ordering as real
                // distance.
                float distance = (fromPos - wayPointPos).sqrMagnitude;

                // 웨이포인트 정보 저장
                WayPointInfo wayPoint = new WayPointInfo();
                // The original list index is stored so null entries skipped above do not shift the
                // returned index.
                wayPoint.Init(i, go.transform.position, distance);

                tempWayPointList.Add(wayPoint);
            }
            if (tempWayPointList.Count > 0)
            {
                tempWayPointList.Sort(new SortDistanceCompare());
                // 가까운 거리의 웨이포인트 인덱스 반환
                return tempWayPointList[0]._index;
            }
            return -1;
        }

        return -1;
    }

    /// <summary>
    /// 해당 인덱스의 웨이포인트를 반환
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="bMovable"></param>
    /// <returns></returns>
    public Vector3 GetWaypoint(int idx, ref bool bMovable)
    {
        // 유효한 인덱스가 아니면
        if (idx < 0)
        {
            bMovable = false;
            return new Vector3(0.0f, 0.0f, 0.0f);
        }

        // 유효한 인덱스가 아니면
        if (_wayPoint.Count <= idx)
        {
            bMovable = false;
            return new Vector3(0.0f, 0.0f, 0.0f);
        }

        if (_wayPoint[idx] == null)
        {
            bMovable = false;
            return new Vector3(0.0f, 0.0f, 0.0f);
        }

        bMovable = true;

        return _wayPoint[idx].transform.position;
    }

    /// <summary>
    /// 캐릭터는 현재 인덱스의 웨이포인트 위치로 이동
    /// </summary>
    /// <param name="userPos"></param>
    /// <param name="bMovable"></param>
    /// <returns></returns>
    public Vector3 GetCurrentWaypoint(Vector3 userPos, ref bool bMovable)
    {
        // 유효한 인덱스가 아니면
        if (_curWaypointIndex < 0 || _curWaypointIndex >= _wayPoint.Count || _wayPoint[_curWaypointIndex] == null)
        {
            bMovable = false;
            return userPos;
        }

        bMovable = true;

        return _wayPoint[_curWaypointIndex].transform.position;
    }

    /// <summary>
    /// 캐릭터는 다음인덱스의 웨이포인트 위치로 이동
    /// </summary>
    /// <param name="userPos"></param>
    /// <param name="bMovable"></param>
    /// <returns></returns>
    public Vector3 GetNextWaypoint(Vector3 userPos, ref bool bMovable)
    {
        // Advances first, so the returned point is the one after the current waypoint, or the last
        // one again once the end is reached.
        NextPath();

        if (_curWaypointIndex < 0)
        {
            bMovable = false;
            return userPos;
        }

        // 유효한 인덱스가 아니면
        if (_curWaypointIndex >= _wayPoint.Count)
        {
            bMovable = false;
            return userPos;
        }

        if (_wayPoint[_curWaypointIndex] == null)
        {
            bMovable = false;
            return userPos;
        }

        bMovable = true;

        return _wayPoint[_curWaypointIndex].transform.position;
    }

    /// <summary>
    /// 다음 웨이포인트 인덱스를 증가
    /// </summary>
    public void NextPath()
    {
        if (_wayPoint.Count <= 0)
        {
            _curWaypointIndex = -1;
            return;
        }

        // At the last waypoint the index stays put, so repeated calls keep returning the final
        // point.
        if ((_wayPoint.Count - 1) <= _curWaypointIndex)
        {
        }
        else
        {
            _curWaypointIndex += 1;
        }
    }

    /// <summary>
    /// 현재 찾은 웨이포인트로 부터의 타겟의 거리를 계산
    /// </summary>
    /// <param name="userPos"></param>
    /// <param name="targetPos"></param>
    /// <returns></returns>
    public float GetDistace(Vector3 userPos, Vector3 targetPos)
    {
        float dist = 0.0f;
        dist = Vector3.Distance(userPos, targetPos);
        return dist;
    }

    /// <summary>
    /// Returns 0 both when no waypoint is available, since userPos is echoed back, and when the
    /// user stands exactly on it.
    /// </summary>
    public float GetDistace(Vector3 userPos)
    {
        float dist = 0.0f;

        bool bMove = false;
        Vector3 wayPointPos = GetCurrentWaypoint(userPos, ref bMove);
        if (wayPointPos != userPos)
        {
            dist = Vector3.Distance(userPos, wayPointPos);
        }
        return dist;
    }

    /// <summary>
    /// 입력된 위치로 이동이 가능영역인지..
    /// </summary>
    /// <param name="userPos"></param>
    /// <returns></returns>
    public bool CheckMovable(Vector3 userPos)
    {
        if (_wayPoint == null)
            return false;

        if (_wayPoint.Count <= 0)
            return false;

        return true;
    }

    #region 옐로우 몹 위치찾기


    /// <summary>
    /// 가가운 웨이포인트 리스트를 반환
    /// </summary>
    /// <param name="fromPos"></param>
    /// <returns></returns>
    List<WayPointInfo> GetNearWaypointList(Vector3 fromPos)
    {
        List<WayPointInfo> tempWayPointList = new List<WayPointInfo>();

        int count = _wayPoint.Count;
        for (int i = 0; i < count; i++)
        {
            GameObject go = _wayPoint[i];
            if (go == null)
                continue;

            Vector3 wayPointPos = go.transform.position;
            // Same scan as GetNearWayPointIndex but keeps the whole sorted list for two-point
            // selection.
            float distance = (fromPos - wayPointPos).sqrMagnitude;

            // 웨이포인트 정보 저장
            WayPointInfo wayPoint = new WayPointInfo();
            wayPoint.Init(i, go.transform.position, distance);

            tempWayPointList.Add(wayPoint);
        }

        if (tempWayPointList.Count > 0)
        {
            tempWayPointList.Sort(new SortDistanceCompare());
        }

        return tempWayPointList;
    }

    /// <summary>
    /// 타겟과 유저 위치 기반의 웨이포인트 위치 찾기
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="userPos"></param>
    /// <returns></returns>
    public Vector3 GetNearWaypointByTwoPoint(Vector3 targetPos, Vector3 userPos)
    {
        // 타겟을 기준으로 웨이포인트 리스트 반환
        List<WayPointInfo> pointList = GetNearWaypointList(targetPos);
        if (pointList == null || pointList.Count == 0)
        {
            return targetPos;
        }

        Vector3 wayPointPos;
        // Of the two waypoints closest to the target, picks the one closer to the user; ties go to
        // the target's nearest. With no waypoints the target itself is returned.
        if (pointList.Count == 1)
        {
            wayPointPos = pointList[0]._position;
        }
        else
        {
            float dist = Vector3.Distance(pointList[0]._position, userPos);
            float dist2 = Vector3.Distance(pointList[1]._position, userPos);

            if (dist <= dist2)
            {
                wayPointPos = pointList[0]._position;
            }
            else
            {
                wayPointPos = pointList[1]._position;
            }
        }

        return wayPointPos;
    }

    #endregion

    /// <summary>
    /// 현재 웨이포인트가 마지막 웨이포인트인가?
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public bool IsLastWayPointIndex(int index)
    {
        // True for any index at or past the last, and also for every index when the list is empty,
        // since the bound becomes -1.
        return (_wayPoint.Count - 1) <= index ;
    }

    /// <summary>
    /// 마지막 웨폭인트 사용중인지?
    /// </summary>
    public void SetUseLastWayPoint()
    {
        _useLastWaypoint = true;
    }

    /// <summary>
    /// Returns true until SetUseLastWayPoint is called; only Init clears the flag.
    /// </summary>
    public bool UseableLastWayPoint()
    {
        return !_useLastWaypoint;
    }
}
