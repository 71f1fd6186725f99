// Stands in for the Unity engine's navigation (NavMesh, NavMeshPath, NavMeshHit, NavMeshAgent): the
// whole ground counts as walkable, a path is the straight line, an agent walks it on the frame clock.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Models a path as a status and a corner array; NavMeshAgent keeps a path and a destination,
    /// and its Step moves the transform one frame along them.
    /// </summary>
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public sealed class NavMeshPath
    {
        internal Vector3[] _corners = new Vector3[0];

        public NavMeshPath()
        {
            status = NavMeshPathStatus.PathInvalid;
        }

        public Vector3[] corners
        {
            get { return _corners; }
        }

        public NavMeshPathStatus status { get; internal set; }

        public void ClearCorners()
        {
            _corners = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        private static readonly List<string> _layers = new List<string> { "Default", "Not Walkable", "Jump" };

        public const int AllAreas = -1;

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            path._corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        /// <summary>
        /// Always reports a hit at sourcePosition itself, whatever maxDistance is, and copies
        /// allowedMask into mask; Unity returns the nearest point on the mesh and sets mask to the
        /// area found there.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int allowedMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.distance = 0f;
            hit.mask = allowedMask;
            hit.hit = true;
            return true;
        }

        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int passableMask)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            return false;
        }

        public static int GetNavMeshLayerFromName(string layerName)
        {
            return _layers.IndexOf(layerName);
        }

        public static int GetAreaFromName(string areaName)
        {
            return GetNavMeshLayerFromName(areaName);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        private NavMeshPath _path = new NavMeshPath();
        private Vector3 _destination;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public int walkableMask { get; set; } = -1;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }

        public bool hasPath
        {
            get { return _path.status == NavMeshPathStatus.PathComplete && remainingDistance > stoppingDistance; }
        }

        /// <summary>
        /// Always false here because SetDestination builds the path at once; in Unity it stays true
        /// while a requested path is still being computed.
        /// </summary>
        public bool pathPending
        {
            get { return false; }
        }

        public bool isOnNavMesh
        {
            get { return true; }
        }

        public NavMeshPath path
        {
            get { return _path; }
            set { SetPath(value); }
        }

        public Vector3 destination
        {
            get { return _destination; }
            set { SetDestination(value); }
        }

        public Vector3 nextPosition
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Vector3 steeringTarget
        {
            get { return _destination; }
        }

        public float remainingDistance
        {
            get { return _path.status == NavMeshPathStatus.PathComplete ? Vector3.Distance(transform.position, _destination) : float.PositiveInfinity; }
        }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            isStopped = false;
            return NavMesh.CalculatePath(transform.position, target, walkableMask, _path);
        }

        public bool SetPath(NavMeshPath path)
        {
            _path = path;
            Vector3[] corners = path.corners;
            if (corners.Length > 0)
            {
                _destination = corners[corners.Length - 1];
            }
            isStopped = false;
            return true;
        }

        public void ResetPath()
        {
            _path = new NavMeshPath();
            velocity = Vector3.zero;
        }

        public void Stop()
        {
            isStopped = true;
            velocity = Vector3.zero;
        }

        public void Stop(bool stopUpdates)
        {
            Stop();
        }

        public void Resume()
        {
            isStopped = false;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        public void Move(Vector3 offset)
        {
            transform.position += offset;
        }

        /// <summary>Walks the straight path by one frame; the frame loop calls it for each enabled agent.</summary>
        internal void Step()
        {
            if (isStopped || _path.status != NavMeshPathStatus.PathComplete || !updatePosition)
            {
                return;
            }
            Vector3 position = transform.position;
            // The agent moves at full speed from the first frame and turns at once to face its
            // motion; acceleration, angularSpeed and autoBraking are never read, unlike Unity's
            // agent.
            Vector3 next = Vector3.MoveTowards(position, _destination, speed * Time.deltaTime);
            velocity = Time.deltaTime > 0f ? (next - position) / Time.deltaTime : Vector3.zero;
            transform.position = next;
            Vector3 flat = new Vector3(next.x - position.x, 0f, next.z - position.z);
            if (updateRotation && flat.sqrMagnitude > 1E-06f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
            if (Vector3.Distance(next, _destination) <= Mathf.Max(stoppingDistance, 1E-04f))
            {
                velocity = Vector3.zero;
                _path = new NavMeshPath();
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool carving { get; set; }
    }
}
