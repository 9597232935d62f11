// Stand-in for Simple Waypoint System's path containers (PathManager, BezierPathManager): a path is
// its child transforms in order, read at their world positions when walked.
using UnityEngine;

namespace SWS
{
    public class PathManager : MonoBehaviour
    {
        public int GetWaypointCount() => transform.childCount;

        /// <summary>Where waypoint index is now, in world space.</summary>
        internal Vector3 GetWaypoint(int index) => transform.GetChild(index).position;
    }

    /// <summary>A bezier path walked as straight lines through its children's positions.</summary>
    public class BezierPathManager : PathManager
    {
        /// <summary>Nothing to work out: the points are the children, read live.</summary>
        public void CalculatePath() { }
    }
}
